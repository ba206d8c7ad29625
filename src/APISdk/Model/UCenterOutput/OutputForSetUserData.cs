/*
 * Response adding an output message string, empty by default, to OutputBase.
 */
namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForSetUserData : OutputBase
    {
        //输出消息

        public string OutMsg = "";
    }
}
