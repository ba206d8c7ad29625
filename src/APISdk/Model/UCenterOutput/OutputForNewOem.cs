/*
 * Response carrying a new OEM value, preset to a fixed default string.
 */
namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForNewOem : OutputBase
    {
        /// <summary>
        /// 新的版本号


        /// </summary>
        public string NewOem = "553ef1349aa9e82922a664f5c7adfaac";
    }
}
