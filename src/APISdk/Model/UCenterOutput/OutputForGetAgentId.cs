namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForGetAgentId : OutputBase
    {
        /// <summary>
        /// 代理ID
        /// </summary>
        public int AgentId { get; set; }

        /// <summary>
        /// 注册链接
        /// </summary>
        public string RegLink { get; set; }
    }
}
