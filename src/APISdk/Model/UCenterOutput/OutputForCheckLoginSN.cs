/*
 * Response carrying a user ID as text, defaulting to "0".
 */
namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForCheckLoginSN : OutputBase
    {       
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID = "0";
    }
}
