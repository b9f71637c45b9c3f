/// <summary>
/// 这是抽象化的，Robot.Status
/// </summary>
namespace Robot
{
    /// <summary>
    /// Robot.Status
    /// 这是抽象化的返回类型，在web服务里。
    /// </summary>
    public class Status
    {
        /// <summary>
        /// Defaults to the success code "0000" with no error, so a status reports success until
        /// changed.
        /// </summary>
        public Status()
        {
            statusCode = "0000";//状态码
            errMsg = "";//错误信息
        }

        /// <summary>
        /// Web服务操作时所返回的状态，如果返回成功，状态码应为0000
        /// 如果返回其它状态码，则存在错误信息，错误信息存在errMsg中
        /// </summary>
        public string statusCode
        {
            get;
            set;
        }

        /// <summary>
        /// 如果执行出现错误，则统一在errMsg属性中存储错误信息
        /// </summary>
        public string errMsg
        {
            get;
            set;
        }
    }

    /// <summary>
    /// StatusEx
    /// 这是抽象化的返回类型
    /// </summary>
    public class StatusEx
    {
        /// <summary>
        /// Same success defaults as Status, plus an empty info string.
        /// </summary>
        public StatusEx()
        {
            statusCode = "0000";//状态码
            errMsg = "";//错误信息
            info = "";//返回信息
        }

        /// <summary>
        /// Web服务操作时所返回的状态，如果返回成功，状态码应为0000
        /// 如果返回其它状态码，则存在错误信息，错误信息存在errMsg中
        /// </summary>
        public string statusCode
        {
            get;
            set;
        }

        /// <summary>
        /// 如果执行出现错误，则统一在errMsg属性中存储错误信息
        /// </summary>
        public string errMsg
        {
            get;
            set;
        }

        /// <summary>
        /// 执行完成的返回信息，有可能含有客户端所需要的标识字段等需要返回（键值对）
        /// </summary>
        public string info
        {
            get;
            set;
        }
    }

}
