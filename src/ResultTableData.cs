/*
 * Result carriers for service operations, built as a chain: ResultWithoutData holds a code and
 * message, ResultData<T> adds a payload, and ResultTableData<T> adds a total for paged lists. A
 * new instance starts as failure (-100, empty message) until Success or Exception overwrites both
 * values.
 */
using System;
using System.Linq.Expressions;

namespace Robot
{
    /// <summary>
    ///  用于查询分页的返回列表类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ResultTableData<T> : ResultData<T>
    {
        /// <summary>
        /// Total count for paging, separate from how many items Data holds; it defaults to 0.
        /// </summary>
        public int Total;
    }

    /// <summary>
    /// 用于带返回数据操作的结果类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ResultData<T> : ResultWithoutData
    {
        public T Data;
    }

    /// <summary>
    /// Description: ResultWithoutData
    ///     用于不带返回数据操作的结果类
    /// </summary>
    public class ResultWithoutData
    {
        public ResultWithoutData Success()
        {
            ResultCode = 200;
            ResultMessage = "操作成功";
            return this;
        }

        /// <summary>
        /// A null ex throws a NullReferenceException when Message is read.
        /// </summary>
        public ResultWithoutData Exception(Exception ex)
        {
            ResultCode = -100;
            ResultMessage = "出现异常，可能原因:\n" + ex.Message;
            return this;
        }

        public ResultWithoutData()
        {
            ResultCode = -100;
            ResultMessage = "";
        }

        /// <summary>
        /// 返回码，200为成功，-100为失败
        /// </summary>
        public int ResultCode
        {
            get;
            set;
        }

        /// <summary>
        /// 如果失败，返回失败消息
        /// </summary>
        public string ResultMessage
        {
            get;
            set;
        }

    }
}
