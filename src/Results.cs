/// <summary>
/// 这是抽象化的，Robot.Results
/// </summary>
namespace Robot
{
    /// <summary>
    /// Robot.Results 
    /// 这是抽象化的返回类型，在web服务里。
    /// </summary>
    public class Results<T>
    {
        /// <summary>
        /// A new result reads as success, because Status starts with statusCode "0000" and an empty
        /// errMsg, unlike ResultWithoutData, which starts at -100; callers must set say on failure.
        /// </summary>
        public Results()
        {
            say = new Status();
            // getMe starts as an empty list rather than null, so callers can add rows or iterate
            // it without a null check.
            getMe = new System.Collections.Generic.List<T>();
            jsonData = "";
            // Both paging values start at 0, so a non-paged result carries zeros rather than unset
            // values.
            this.currentPageIndex = 0;
            this.totalRcdNum = 0;
        }

        /// <summary>
        /// Web服务操作时所返回的状态，如果返回成功，状态码应为0000
        /// 如果返回其它状态码，则存在错误信息，错误信息存在errMsg中
        /// </summary>
        public Status say
        {
            get;
            set;
        }

        /// <summary>
        /// Web服务操作所得返回数据
        /// 限于web服务返回数据类型，该属性类似于泛型，可以为其它任何返回类型
        /// </summary>
        public System.Collections.Generic.List<T> getMe
        {
            get;
            set;
        }

        /// <summary>
        /// Web服务操作所得返回datatable数据的json串，客户端可通过工具类直接解析为dataset
        /// </summary>
        public string jsonData
        {
            get;
            set;
        }

        /// <summary>
        /// 当操作为分页查询时，该属性用于存储当前页面索引
        /// </summary>
        public int currentPageIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 当操作为分页查询时，该属性用于存储记录总数
        /// </summary>
        public int totalRcdNum
        {
            get;
            set;
        }
    }

    #region web服务可执行所有SQL操作
    /// <summary>
    /// 这是抽象化的返回类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ResultsEx<T>
    {
        /// <summary>
        /// Same defaults as Results&lt;T&gt;, minus jsonData: StatusEx also starts at "0000" with
        /// empty errMsg and info, and getMe starts empty.
        /// </summary>
        public ResultsEx()
        {
            say = new StatusEx();
            getMe = new System.Collections.Generic.List<T>();
            this.currentPageIndex = 0;
            this.totalRcdNum = 0;
            // Starts empty, so a result with no query columns serializes an empty list instead of
            // null.
            columName = new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Web服务操作时所返回的状态，如果返回成功，状态码应为0000
        /// 如果返回其它状态码，则存在错误信息，错误信息存在errMsg中
        /// </summary>
        public StatusEx say
        {
            get;
            set;
        }

        /// <summary>
        /// Web服务操作所得返回数据
        /// 限于web服务返回数据类型，该属性类似于泛型，可以为其它任何返回类型
        /// </summary>
        public System.Collections.Generic.List<T> getMe
        {
            get;
            set;
        }

        /// <summary>
        /// 当操作为分页查询时，该属性用于存储当前页面索引
        /// </summary>
        public int currentPageIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 当操作为分页查询时，该属性用于存储记录总数
        /// </summary>
        public int totalRcdNum
        {
            get;
            set;
        }

        /// <summary>
        /// 当进行数据库查询操作时，用该属性存储查询得到的字段名，顺序依次为字段0、字段1、字段2……
        /// </summary>
        public System.Collections.Generic.List<string> columName
        {
            get;
            set;
        }
    }
    #endregion

}
