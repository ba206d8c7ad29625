/*
 * Fetches the OEM record for a version ID and software ID from the host's OEM endpoint, and turns
 * every outcome into an OutputForOem whose ExcuteCode says what happened. GlobalConfig flags
 * extend the request URL, and the reply may then be Base64-decoded, is screened, and is parsed as
 * JSON with a configurable encoding. On success the server's RespTime is also written into the
 * shared SSLAPICore.ServerTime, so other code reading that clock sees the time from the latest
 * successful call.
 */
namespace PrinoVio.APISdk.ServiceAPI
{
    using PrinoVio.APISdk.EnumData;
    using PrinoVio.APISdk.Model.UCenterOutput;
    using PrinoVio.APISdk.Utils;
    using PrinoVio.APISdk.ServerAPIV2.SSLCore;
    using System;
    using System.Net;
    using System.Text;

    public class OemUtil
    {
        /// <summary>
        /// A null or empty version ID or a negative software ID returns a parameter error with no
        /// request; zero is accepted. Failure paths return the fresh output with only ExcuteCode
        /// set, while success returns the object parsed from the server's JSON.
        /// </summary>
        public static OutputForOem GetOemInfo(string sVersionID, int iSoftID)
        {
            string url = "";
            string sPageEncode = "";
            string sDeserialEncode = "";
            OutputForOem output = new OutputForOem();
            if (string.IsNullOrEmpty(sVersionID) || (iSoftID < 0))
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            url = $"{PublicConst.GetHostDomainUrl()}/CommonAPI/OEM.ashx?vid={sVersionID}&softid={iSoftID}";
            sPageEncode = GlobalConfig.GetPageEncode();
            sDeserialEncode = GlobalConfig.GetDeserialEncode();
            // The same IsBase64 flag also decides the decode step below, so asking the server for
            // Base64 here and decoding the reply stay paired.
            if (GlobalConfig.IsBase64())
            {
                url = url + "&request_encode=base64";
            }
            if (!string.IsNullOrEmpty(sPageEncode))
            {
                url = url + "&request_pageencode=" + sPageEncode;
            }
            // An empty ResponseData counts as a failed request and the HTTP status picks the code:
            // for example 404 gives RequestAPINotFound, and any status other than 302, 404, 503
            // and 408 gives RequestAPIException.
            ResponseResult result = HttpRequestTools.SendRequestByGetForClient(url, 10, Encoding.UTF8, true, "{");
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                if (result.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
                else
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                }
                return output;
            }
            // A decode failure is only logged, and the raw text is still screened and parsed
            // below.
            if (GlobalConfig.IsBase64())
            {
                try
                {
                    result.ResponseData = Base64Tool.DecodeBase64(result.ResponseData);
                }
                catch (Exception exception)
                {
                    LogTools.SaveLog(string.Format("接口返回值【{0}】,base64格式错误，无法解码", result.ResponseData));
                }
            }
            // A reply that PublicConst recognises as another platform's error page is reported as
            // a generic request exception, not a parse error.
            if (PublicConst.IsOtherPlatformError(result.ResponseData))
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                LogTools.SaveLog("请求远程接口时遇到百度云加速错误");
                return output;
            }
            // This is stricter than the brace-anywhere check in the other service calls: the
            // trimmed reply must begin with "{", so a leading HTML page fails here.
            if (!result.ResponseData.Trim().StartsWith("{"))
            {
                LogTools.SaveLog(string.Format("接口返回值【{0}】,格式错误，无法反序列化", result.ResponseData));
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            OutputForOem outputOem = null;
            try
            {
                // An empty setting or exactly "utf-8" uses the default parse; any other name is
                // resolved through EncodeUtils and passed to the deserializer.
                if (string.IsNullOrEmpty(sDeserialEncode) || (sDeserialEncode == "utf-8"))
                {
                    outputOem = JsonConvertUtil.DeserializeObject<OutputForOem>(result.ResponseData);
                }
                else
                {
                    Encoding encoding = EncodeUtils.GetCurrEncoding(sDeserialEncode);
                    outputOem = JsonConvertUtil.DeserializeObject<OutputForOem>(result.ResponseData, encoding);
                }
            }
            catch (Exception ex)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败,错误消息:【{1}】,调试信息：【{2}】", result.ResponseData, ex.Message, ex.StackTrace));
                outputOem = null;
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                LogTools.SaveLog("接口返回值不为空，但反序列化失败(1)");
                return output;
            }
            if (outputOem == null)
            {
                LogTools.SaveLog("接口返回值不为空，但反序列化失败(2)");
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            // Only a non-empty RespTime that DateTime.TryParse accepts updates the shared server
            // clock; an unparsable value leaves it unchanged and does not fail the call.
            if (!string.IsNullOrEmpty(outputOem.RespTime))
            {
                DateTime dRespTime = DateTime.MinValue;
                if (DateTime.TryParse(outputOem.RespTime, out dRespTime))
                {
                    SSLAPICore.ServerTime = dRespTime;
                }
            }
            return outputOem;
        }
    }
}
