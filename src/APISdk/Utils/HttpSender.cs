/*
 * Chooses, once per process, which HTTP client carries POST requests. The choice comes from the
 * "sendtype" appSetting and defaults to version 1. SendRequestByPost forwards every call either to
 * a shared HttpRequestToolsV2 instance or to the static HttpRequestTools.
 */
using System.Windows.Forms;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Utils;

namespace PrinoVio.APISdk.Utils
{
    public class HttpSender
    {
        private static ReqSendType currReqSendType = ReqSendType.HttpSendV1;
        private static HttpRequestToolsV2 httpRequestV2 = null;

        public HttpSender()
        {
        }

        /// <summary>
        /// The static constructor runs once per application domain, before the first use of the
        /// class. A change to "sendtype" therefore takes effect only after a restart.
        /// </summary>
        static HttpSender()
        {
            httpRequestV2 = new HttpRequestToolsV2();
            currReqSendType = GetReqSendType();

            LogTools.SaveLog("curr_reqtype=" + currReqSendType.ToString());
        }

        private static ReqSendType GetReqSendType()
        {
            string sTypeValue = GlobalConfig.GetAppSetting("sendtype");
            if (string.IsNullOrEmpty(sTypeValue))
            {
                return ReqSendType.HttpSendV1;
            }

            int iValue = -1;
            // When parsing fails, TryParse sets iValue to 0. Text such as "abc" therefore ends up
            // as version 1 through the check below, just like "0" or "-3".
            int.TryParse(sTypeValue, out iValue);
            if (iValue < 1)
            {
                return ReqSendType.HttpSendV1;
            }

            if (!ReqSendTypeUtils.Check(iValue))
            {
                return ReqSendType.HttpSendV1;
            }

            return ReqSendTypeUtils.GetSendType(iValue);
        }

        public static ResponseResult SendRequestByPost(string[] URLArray, int Timeout, string sPostData, bool bWithCookie)
        {
            // Only HttpSendV2 takes the instance path. Every other send type uses the static
            // version 1 tools.
            if (currReqSendType == ReqSendType.HttpSendV2)
            {
                return httpRequestV2.SendRequestByPost(URLArray, Timeout, sPostData, bWithCookie);
            }
            else
            {
                return HttpRequestTools.SendRequestByPost(URLArray, Timeout, sPostData, bWithCookie);
            }
        }
    }
}
