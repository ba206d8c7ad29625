namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForOpenValideAPI : OutputBase
    {
        /// <summary>
        /// 用户类型
        /// </summary>
        public string UserType = "";

        /// <summary>
        /// 过期时间
        /// </summary>
        public string ExpiryTime = "";
       

        /// <summary>
        /// 系列ID
        /// </summary>
        public string SeriesInnerID = "";

        
        /// <summary>
        /// 备注


        /// </summary>
        public string Remark = "";
    }
}
