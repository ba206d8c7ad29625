using System.Net;

namespace PrinoVio.APISdk
{
    public class ResponseResult
    {
        /// <summary>
        /// API返回的类json
        /// </summary>
        public string ResponseData { get; set; }

        /// <summary>
        /// 异常信息
        /// </summary>
        public string ExceptionMsg { get; set; }

        /// <summary>
        /// HTTP返回状态码
        /// </summary>
        public HttpStatusCode CurrHttpStatuCode { get; set; }
    }
}
