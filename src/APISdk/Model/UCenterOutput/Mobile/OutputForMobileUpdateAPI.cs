namespace PrinoVio.APISdk.Model.UCenterOutput.Mobile
{
    /// <summary>
    /// 手机debug接口
    /// </summary>
    public class OutputForMobileUpdateAPI : OutputBase
    {
        /// <summary>
        /// 服务器时间


        /// </summary>
        public string ServerTime = "";

        /// <summary>
        /// 用户类型
        /// </summary>
        public string ExpiryTime = "";

        /// <summary>
        /// 版本类型


        /// </summary>
        public string ProUser = "";

        /// <summary>
        /// 是否需要登录


        /// </summary>
        public string WhetherLogin = "0";//需要登录1

        /// <summary>
        /// 系列ID
        /// </summary>
        public string SeriesInnerID = "";


     
        /// <summary>
        /// 用户ID


        /// </summary>
        public string UID = "";
    }
}
