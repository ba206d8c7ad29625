/*
 * Asks the host for the WeiXin subscription status of either this device or a named user. Both
 * lookups follow one path: start from an output with the Default code, status -1 and an empty
 * verify code; validate the key; make a GET request; map an empty reply to a client error by HTTP
 * status; then parse the JSON. The public parameterless device call reads the local device code
 * from HardDeviceUtils and passes it to the private overload, while the user call URL-encodes the
 * name itself.
 */
namespace PrinoVio.APISdk.ServiceAPI
{
    using PrinoVio.APISdk.EnumData;
    using PrinoVio.APISdk.Model.UCenterOutput;
    using PrinoVio.APISdk.Utils;
    using System;
    using System.Net;

    public class WeiXinAPIUtil
    {
        /// <summary>
        /// Because this overload is private, within this class it is reached only through the
        /// parameterless overload. Every failure path returns this initial object with only
        /// ExcuteCode changed, so callers see SubScribeStatus -1 whenever the lookup did not
        /// produce a server object.
        /// </summary>
        private static OutputForWeiXinSubcribeStatu GetDeviceWeiXinSubscribeStatus(string sDeviceCode)
        {
            OutputForWeiXinSubcribeStatu output = new OutputForWeiXinSubcribeStatu {
                ExcuteCode = Enum_ExcuteCode.Default,
                SubScribeStatus = -1,
                VeryfyCode = ""
            };
            if (string.IsNullOrEmpty(sDeviceCode))
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            // The device code goes into the query as given, without the URL-encoding applied to
            // the user name in the user lookup.
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/extends/GetDeviceWeiXinSubscribeStatus.ashx?devicecode={1}", PublicConst.GetHostDomainUrl(), sDeviceCode), 15, true);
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
            // A reply with no brace at all is reported as a parse error without calling the
            // parser.
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            OutputForWeiXinSubcribeStatu outputStatu = null;
            try
            {
                outputStatu = JsonConvertUtil.DeserializeObject<OutputForWeiXinSubcribeStatu>(result.ResponseData);
            }
            catch (Exception exception)
            {
                // When parsing throws, the raw reply is searched for the GetHashCode() text of
                // Fail_Outer_RequestAPIReturnNotFoundThisData. If the server sent that code in a
                // non-JSON reply, the caller gets the not-found code instead of a generic parse
                // error. In both cases the raw reply is logged and the initial output is returned.
                if (result.ResponseData.IndexOf(Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData.GetHashCode().ToString()) > -1)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData;
                }
                else
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                }
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
                return output;
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            // A parser that returns null becomes a parse error. Otherwise the server's object is
            // returned with whatever ExcuteCode and status its JSON held.
            if (outputStatu == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            return outputStatu;
        }

        /// <summary>
        /// An empty device code from HardDeviceUtils makes the overload return the parameter error
        /// without a request.
        /// </summary>
        public static OutputForWeiXinSubcribeStatu GetDeviceWeiXinSubscribeStatus()
        {
            return GetDeviceWeiXinSubscribeStatus(HardDeviceUtils.GetDeviceCode());
        }

        /// <summary>
        /// Follows the same path as the device lookup but is keyed by user name; a null or empty
        /// name returns the parameter error with status -1.
        /// </summary>
        public static OutputForWeiXinSubcribeStatu GetUserWeiXinSubscribeStatus(string sUserName)
        {
            OutputForWeiXinSubcribeStatu output = new OutputForWeiXinSubcribeStatu {
                ExcuteCode = Enum_ExcuteCode.Default,
                SubScribeStatus = -1,
                VeryfyCode = ""
            };
            if (string.IsNullOrEmpty(sUserName))
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            // The user name is URL-encoded, so a name containing spaces or & stays a single query
            // value.
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/extends/GetUserWeiXinSubscribeStatus.ashx?username={1}", PublicConst.GetHostDomainUrl(), EncodeUtils.UrlEncoding(sUserName)), 15, true);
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
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            OutputForWeiXinSubcribeStatu outputStatu = null;
            try
            {
                outputStatu = JsonConvertUtil.DeserializeObject<OutputForWeiXinSubcribeStatu>(result.ResponseData);
            }
            catch (Exception exception)
            {
                // Uses the same not-found detection as the device lookup: the code's text anywhere
                // in an unparsable reply selects the not-found result.
                if (result.ResponseData.IndexOf(Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData.GetHashCode().ToString()) > -1)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData;
                }
                else
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                }
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
                return output;
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            if (outputStatu == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            return outputStatu;
        }
    }
}
