namespace PrinoVio.APISdk.ServiceAPI
{
    using PrinoVio.APISdk.EnumData;
    using PrinoVio.APISdk.Model.UCenterOutput;
    using PrinoVio.APISdk.Utils;
    using System;
    using System.Net;

    public class WeiXinAPIUtil
    {
        private static OutputForWeiXinSubcribeStatu GetDeviceWeiXinSubscribeStatus(string sDeviceCode)
        {
            OutputForWeiXinSubcribeStatu statu = new OutputForWeiXinSubcribeStatu {
                ExcuteCode = Enum_ExcuteCode.Default,
                SubScribeStatus = -1,
                VeryfyCode = ""
            };
            if (string.IsNullOrEmpty(sDeviceCode))
            {
                statu.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return statu;
            }
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/extends/GetDeviceWeiXinSubscribeStatus.ashx?devicecode={1}", PublicConst.GetHostDomainUrl(), sDeviceCode), 15, true);
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                if (result.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
                else
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                }
                return statu;
            }
            if (result.ResponseData.IndexOf("{") < 0)
            {
                statu.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return statu;
            }
            OutputForWeiXinSubcribeStatu statu2 = null;
            try
            {
                statu2 = JsonConvertUtil.DeserializeObject<OutputForWeiXinSubcribeStatu>(result.ResponseData);
            }
            catch (Exception exception)
            {
                if (result.ResponseData.IndexOf(Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData.GetHashCode().ToString()) > -1)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData;
                }
                else
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                }
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
                statu2 = null;
                return statu;
            }
            if (statu.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return statu;
            }
            if (statu2 == null)
            {
                statu.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return statu;
            }
            return statu2;
        }

        public static OutputForWeiXinSubcribeStatu GetDeviceWeiXinSubscribeStatus()
        {
            return GetDeviceWeiXinSubscribeStatus(HardDeviceUtils.GetDeviceCode());
        }

        public static OutputForWeiXinSubcribeStatu GetUserWeiXinSubscribeStatus(string sUserName)
        {
            OutputForWeiXinSubcribeStatu statu = new OutputForWeiXinSubcribeStatu {
                ExcuteCode = Enum_ExcuteCode.Default,
                SubScribeStatus = -1,
                VeryfyCode = ""
            };
            if (string.IsNullOrEmpty(sUserName))
            {
                statu.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return statu;
            }
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/extends/GetUserWeiXinSubscribeStatus.ashx?username={1}", PublicConst.GetHostDomainUrl(), EncodeUtils.UrlEncoding(sUserName)), 15, true);
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                if (result.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
                else
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                }
                return statu;
            }
            if (result.ResponseData.IndexOf("{") < 0)
            {
                statu.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return statu;
            }
            OutputForWeiXinSubcribeStatu statu2 = null;
            try
            {
                statu2 = JsonConvertUtil.DeserializeObject<OutputForWeiXinSubcribeStatu>(result.ResponseData);
            }
            catch (Exception exception)
            {
                if (result.ResponseData.IndexOf(Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData.GetHashCode().ToString()) > -1)
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData;
                }
                else
                {
                    statu.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                }
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
                statu2 = null;
                return statu;
            }
            if (statu.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return statu;
            }
            if (statu2 == null)
            {
                statu.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return statu;
            }
            return statu2;
        }
    }
}
