/*
 * Response carrying the current soft ID as text, empty by default.
 */
namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForGetSoftIdOfSeries : OutputBase
    {
        public string CurrSoftID = "";
    }
}
