/*
 * Response with no fields beyond the code, message and metadata inherited from OutputBase.
 */
namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForGetOnlineSoft : OutputBase
    {
    }
}
