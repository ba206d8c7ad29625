/*
 * Fetches a software announcement as JSON from the remote service. The string overload requests
 * any given URL and handles the response the same way as the account calls: an empty body is
 * classified by HTTP status, a body without "{" is a parse error, and a parsed object is returned
 * as the server sent it. The numeric overload only builds the standard announce URL from agent and
 * soft ids and delegates to the string overload.
 */
using PrinoVio.APISdk;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Model.UCenterOutput;
using PrinoVio.APISdk.Utils;
using System;
using System.Net;

namespace PrinoVio.APISdk.ServiceAPI
{
    /// <summary>
    /// 公告类
    /// </summary>
    public class AnnounceUtil
    {


        /// <summary>
        /// 获取软件公告信息
        /// </summary>
        /// <param name="sUrl">公告地址</param>
        /// <returns></returns>
        public static OutputForAnnounce GetAnnounce(string sUrl)
        {

            OutputForAnnounce output = new OutputForAnnounce();
            // The URL is used exactly as given, with no validation or escaping, so the caller must
            // supply a complete, encoded address.
            ResponseResult result = HttpRequestTools.SendRequestByGet(sUrl, 15, true);
            // Empty body: 302, 404, 503 and 408 get specific codes, and any other status gets the
            // generic request exception.
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                if (result.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return output;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return output;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return output;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return output;
                }
                else
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                    return output;
                }
            }
            // A reply with no "{" is reported as a parse error without calling the deserializer.
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }

            OutputForAnnounce outputAnnounce = null;
            try
            {
                outputAnnounce = JsonConvertUtil.DeserializeObject<OutputForAnnounce>(result.ResponseData);
            }
            catch (Exception ex)
            {
                // The failure is recorded here, and the code check below performs the return.
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            if (outputAnnounce == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            // The announcement is returned with the server's own ExcuteCode, which may indicate
            // failure.
            return outputAnnounce;
        }

        /// <summary>
        /// 获取软件公告信息
        /// </summary>
        /// <param name="iAgentID"></param>
        /// <param name="iSoftID"></param>
        /// <returns></returns>
        public static OutputForAnnounce GetAnnounce(int iAgentID, int iSoftID)
        {

            OutputForAnnounce output = new OutputForAnnounce();
            // Only the soft id is range-checked; a negative one fails, while zero passes. The
            // agent id is sent without any check.
            if (iSoftID < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            // With agent id 3 and soft id 10 this requests
            // "{host}/CommonAPI/Announce.ashx?agentid=3&softid=10", where host is whatever
            // GetHostDomainUrl returns.
            return GetAnnounce(string.Format("{0}/CommonAPI/Announce.ashx?agentid={1}&softid={2}", PublicConst.GetHostDomainUrl(), iAgentID, iSoftID));
        }
    }
}
