/*
 * Asks the host's time endpoint for the current server time and returns the reply text without
 * parsing it.
 */
namespace PrinoVio.APISdk.ServiceAPI
{
    using PrinoVio.APISdk.EnumData;
    using PrinoVio.APISdk.Model.UCenterOutput;
    using PrinoVio.APISdk.Utils;
    using System.Net;

    public class ServerUtil
    {
        /// <summary>
        /// Unlike the static calls beside it, this is an instance method. An empty reply maps to a
        /// client error by HTTP status (302, 404, 503 or 408, otherwise the generic code).
        /// </summary>
        public OutpuForTime GetServerDateTime()
        {
            OutpuForTime time = new OutpuForTime();
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/CommonAPI/Time.ashx", PublicConst.GetHostDomainUrl()), 15, true);
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                if (result.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    time.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    time.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    time.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    time.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
                else
                {
                    time.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                }
                return time;
            }
            // Any non-empty body is stored as-is with Success, even text that is not a time, so
            // callers must parse and check the string themselves.
            time.ServerDateTime = result.ResponseData;
            time.ExcuteCode = Enum_ExcuteCode.Success;
            return time;
        }
    }
}
