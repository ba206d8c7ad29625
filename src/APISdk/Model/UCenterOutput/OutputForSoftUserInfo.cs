/*
 * Empty class that, unlike the other response types here, does not derive from OutputBase.
 */
namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForSoftUserInfo
    {
    }
}
