/*
 * Asks the update endpoint for the key that replaces an old OEM key for a software ID. A non-empty
 * reply is parsed, then either returned whole on Success or reduced to its ExcuteCode. An empty
 * reply maps to a client error by HTTP status. When a successful parse brings no key, and on the
 * generic request-exception path, a fixed fallback key is put in NewOem so the caller still gets a
 * value.
 */
namespace PrinoVio.APISdk.ServiceAPI
{
    using PrinoVio.APISdk.EnumData;
    using PrinoVio.APISdk.Model.UCenterOutput;
    using PrinoVio.APISdk.Utils;
    using System;
    using System.Net;

    public static class getNewOem
    {
        /// <summary>
        /// Neither argument is checked before the request; both are inserted straight into the
        /// query string.
        /// </summary>
        public static OutputForNewOem GetNewOem(string oldoem, int iSoftID)
        {
            OutputForNewOem output = new OutputForNewOem();
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/UpdateSystem/GetNewOemKey.ashx?oldkey={1}&softid={2}", PublicConst.GetHostDomainUrl(), oldoem, iSoftID), 15, true);
            if (!string.IsNullOrEmpty(result.ResponseData))
            {
                OutputForNewOem outputNewOem;
                // A non-empty reply with no brace is a parse error and never reaches the parser.
                if (result.ResponseData.IndexOf("{") < 0)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                    return output;
                }
                try
                {
                    outputNewOem = JsonConvertUtil.DeserializeObject<OutputForNewOem>(result.ResponseData);
                }
                catch (Exception exception)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                    LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
                    outputNewOem = null;
                }
                if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
                {
                    return output;
                }
                if (outputNewOem == null)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                    return output;
                }
                // Only a Success reply keeps the server's object. Any other code is copied onto
                // the fresh output, so NewOem and every other field from that reply are dropped.
                if (outputNewOem.ExcuteCode == Enum_ExcuteCode.Success)
                {
                    if (string.IsNullOrEmpty(outputNewOem.NewOem))
                    {
                        // A successful reply without a key gets the fixed fallback key instead of
                        // an empty string.
                        outputNewOem.NewOem = "553ef1349aa9e82922a664f5c7adfaac";
                    }
                    return outputNewOem;
                }
                output.ExcuteCode = outputNewOem.ExcuteCode;
                return output;
            }
            if (result.CurrHttpStatuCode == HttpStatusCode.Found)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                return output;
            }
            if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                return output;
            }
            if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                return output;
            }
            if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                return output;
            }
            // Only this generic path fills in the fallback key; the 302, 404, 503 and 408 returns
            // above leave NewOem as the new OutputForNewOem set it.
            output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
            if (string.IsNullOrEmpty(output.NewOem))
            {
                output.NewOem = "553ef1349aa9e82922a664f5c7adfaac";
            }
            return output;
        }
    }
}
