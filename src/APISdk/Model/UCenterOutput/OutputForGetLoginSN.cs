namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForGetLoginSN : OutputBase
    {     
        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName = "";

        /// <summary>
        /// 流水号
        /// </summary>
        public string LoginSN = "";

    }
}
