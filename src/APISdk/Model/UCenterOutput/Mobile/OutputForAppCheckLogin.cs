namespace PrinoVio.APISdk.Model.UCenterOutput.Mobile
{
    public class OutputForAppCheckLogin : OutputBase
    {
        /// <summary>
        /// 服务器时间
        /// </summary>
        public string ServerTime = "";

        /// <summary>
        /// 备注信息
        /// </summary>
        public string Remark = "";
    }
}
