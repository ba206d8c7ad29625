/*
 * Response carrying the server date-time as text, empty until set.
 */
namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutpuForTime : OutputBase
    {
        /// <summary>
        /// 服务器时间
        /// </summary>
        public string ServerDateTime = "";
    }
}
