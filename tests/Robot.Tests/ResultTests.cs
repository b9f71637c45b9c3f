/*
 * Checks ResultTableData's flow: it starts at -100, Success returns the same instance with 200 and
 * a success message, and Exception sets -100 with the exception text while leaving Data untouched.
 */
using System;
using Xunit;

namespace Robot.Tests
{
    public class ResultTests
    {
        [Fact]
        public void SuccessAndException()
        {
            var result = new ResultTableData<string> { Data = "rows", Total = 2 };
            Assert.Equal(-100, result.ResultCode);

            Assert.Same(result, result.Success());
            Assert.Equal(200, result.ResultCode);
            Assert.Equal("操作成功", result.ResultMessage);

            result.Exception(new InvalidOperationException("boom"));
            Assert.Equal(-100, result.ResultCode);
            Assert.Equal("出现异常，可能原因:\nboom", result.ResultMessage);
            Assert.Equal("rows", result.Data);
        }
    }
}
