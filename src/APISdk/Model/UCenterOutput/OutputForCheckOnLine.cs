/*
 * Response adding only a free-text remark to the OutputBase fields.
 */
namespace  PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForCheckOnLine : OutputBase
    {      
        /// <summary>
        /// 备注信息
        /// </summary>
        public string Remark = "";//备注信息
    }
}
