/*
 * Asks the remote service for an agent id, given a soft id, user name and version id. The request,
 * empty-body status mapping and JSON screening match the other service wrappers. Unlike them, it
 * returns the server's object only when its code is Success. For any other server code it copies
 * that code onto a fresh output and drops the rest of the reply. No argument validation happens
 * before the request.
 */
using PrinoVio.APISdk;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Model.UCenterOutput;
using PrinoVio.APISdk.Utils;
using System;
using System.Runtime.CompilerServices;
using System.Net;

namespace PrinoVio.APISdk.ServiceAPI
{
    /// <summary>
    /// 应用类
    /// </summary>
    public class GetAgentIdUtil
    {

        /// <summary>
        /// 获取AgentId
        /// </summary>
        /// <param name="iSoftId"></param>
        /// <param name="sUserName"></param>
        /// <param name="sVersionId"></param>
        /// <returns></returns>
        public static OutputForGetAgentId GetAgentId(int iSoftId, string sUserName, string sVersionId)
        {

            OutputForGetAgentId output = new OutputForGetAgentId();
            // Nothing is checked beforehand. A null user name or version id is sent as an empty
            // value, and a negative soft id goes through unchanged.
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/UpdateSystem/getagentid.ashx?username={1}&softid={2}&versionid={3}", PublicConst.GetHostDomainUrl(), EscapeQueryValue(sUserName), iSoftId, EscapeQueryValue(sVersionId)), 15, true);
            // An empty body is classified by status: 302 redirect, 404 not found, 503 server
            // error, 408 timeout, otherwise generic exception.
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
            // Bodies without any "{" are rejected as parse errors.
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }

            OutputForGetAgentId outputGetAgentId = null;
            try
            {
                outputGetAgentId = JsonConvertUtil.DeserializeObject<OutputForGetAgentId>(result.ResponseData);
            }
            catch (Exception ex)
            {
                // The failure is recorded rather than returned; the following check returns it.
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            if (outputGetAgentId == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            // Only a successful server result keeps the deserialized object and its fields.
            if (outputGetAgentId.ExcuteCode == Enum_ExcuteCode.Success)
            {
                return outputGetAgentId;
            }
            // For a server-side failure, only the code is passed back on a fresh output, so any
            // other fields in the reply are discarded.
            output.ExcuteCode = outputGetAgentId.ExcuteCode;
            return output;
        }

        private static string EscapeQueryValue(string sValue)
        {
            // Null or empty becomes an empty string, because Uri.EscapeDataString throws on null.
            // Other values are percent-encoded so that characters such as "&" or "=" stay inside
            // their parameter.
            return string.IsNullOrEmpty(sValue) ? string.Empty : Uri.EscapeDataString(sValue);
        }
    }
}
