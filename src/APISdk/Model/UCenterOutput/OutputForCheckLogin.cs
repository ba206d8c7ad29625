namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForCheckLogin : OutputBase
    {       
        /// <summary>
        /// 服务器时间
        /// </summary>
        public string ServerTime = "";


        /// <summary>
        /// 互动返回值
        /// </summary>
        public string HUData = "";

        /// <summary>
        /// 备注信息
        /// </summary>
        public string Remark = "";//备注信息
    }
}
