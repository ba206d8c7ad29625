namespace PrinoVio.APISdk.Model.UCenterOutput
{
    /// <summary>
    /// 盒子客户端权限列表记录
    /// </summary>
    public class SoftPermEntityForBox
    {
        /// <summary>
        /// 软件ID
        /// </summary>
        public string SoftID = "";

        /// <summary>
        /// 软件名称
        /// </summary>
        public string SoftName = "";

        /// <summary>
        /// 过期时间
        /// </summary>
        public string ExpiryTime = "";

        /// <summary>
        /// 版本类型
        /// </summary>
        public string ProUser = "";

        /// <summary>
        /// 是否是oem代理


        /// </summary>
        public string IsOemAgent = "1";


    }
}
