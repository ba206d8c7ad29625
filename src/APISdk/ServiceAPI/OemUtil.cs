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
        public static OutputForOem GetOemInfo(string sVersionID, int iSoftID)
        {
            string url = "";
            string sPageEncode = "";
            string sDeserialEncode = "";
            OutputForOem oem = new OutputForOem();
            if (string.IsNullOrEmpty(sVersionID) || (iSoftID < 0))
            {
                oem.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return oem;
            }
            url = $"{PublicConst.GetHostDomainUrl()}/CommonAPI/OEM.ashx?vid={sVersionID}&softid={iSoftID}";
            sPageEncode = GlobalConfig.GetPageEncode();
            sDeserialEncode = GlobalConfig.GetDeserialEncode();
            if (GlobalConfig.IsBase64())
            {
                url = url + "&request_encode=base64";
            }
            if (!string.IsNullOrEmpty(sPageEncode))
            {
                url = url + "&request_pageencode=" + sPageEncode;
            }
            ResponseResult result = HttpRequestTools.SendRequestByGetForClient(url, 10, Encoding.UTF8, true, "{");
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                if (result.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    oem.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    oem.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    oem.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    oem.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
                else
                {
                    oem.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                }
                return oem;
            }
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
            if (PublicConst.IsOtherPlatformError(result.ResponseData))
            {
                oem.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                LogTools.SaveLog("请求远程接口时遇到百度云加速错误");
                return oem;
            }
            if (!result.ResponseData.Trim().StartsWith("{"))
            {
                LogTools.SaveLog(string.Format("接口返回值【{0}】,格式错误，无法反序列化", result.ResponseData));
                oem.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return oem;
            }
            OutputForOem oem2 = null;
            try
            {
                if (string.IsNullOrEmpty(sDeserialEncode) || (sDeserialEncode == "utf-8"))
                {
                    oem2 = JsonConvertUtil.DeserializeObject<OutputForOem>(result.ResponseData);
                }
                else
                {
                    Encoding encoding = EncodeUtils.GetCurrEncoding(sDeserialEncode);
                    oem2 = JsonConvertUtil.DeserializeObject<OutputForOem>(result.ResponseData, encoding);
                }
            }
            catch (Exception exception2)
            {
                oem.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败,错误消息:【{1}】,调试信息：【{2}】", new object[] { result.ResponseData, exception2.Message, exception2.StackTrace }));
                oem2 = null;
            }
            if (oem.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                LogTools.SaveLog("接口返回值不为空，但反序列化失败(1)");
                return oem;
            }
            if (oem2 == null)
            {
                LogTools.SaveLog("接口返回值不为空，但反序列化失败(2)");
                oem.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return oem;
            }
            if (!string.IsNullOrEmpty(oem2.RespTime))
            {
                DateTime minValue = DateTime.MinValue;
                if (DateTime.TryParse(oem2.RespTime, out minValue))
                {
                    SSLAPICore.ServerTime = minValue;
                }
            }
            return oem2;
        }
    }
}
