namespace PrinoVio.APISdk.ServiceAPI
{
    using PrinoVio.APISdk.EnumData;
    using PrinoVio.APISdk.Model.UCenterOutput;
    using PrinoVio.APISdk.Utils;
    using System;
    using System.Net;

    public static class getNewOem
    {
        public static OutputForNewOem GetNewOem(string oldoem, int iSoftID)
        {
            OutputForNewOem local = new OutputForNewOem();
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/UpdateSystem/GetNewOemKey.ashx?oldkey={1}&softid={2}", PublicConst.GetHostDomainUrl(), oldoem, iSoftID), 15, true);
            if (!string.IsNullOrEmpty(result.ResponseData))
            {
                OutputForNewOem oem2;
                if (result.ResponseData.IndexOf("{") < 0)
                {
                    local.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                    return local;
                }
                try
                {
                    oem2 = JsonConvertUtil.DeserializeObject<OutputForNewOem>(result.ResponseData);
                }
                catch (Exception exception)
                {
                    local.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                    LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
                    oem2 = null;
                }
                if (local.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
                {
                    return local;
                }
                if (oem2 == null)
                {
                    local.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                    return local;
                }
                if (oem2.ExcuteCode == Enum_ExcuteCode.Success)
                {
                    if (string.IsNullOrEmpty(oem2.NewOem))
                    {
                        oem2.NewOem = "553ef1349aa9e82922a664f5c7adfaac";
                    }
                    return oem2;
                }
                local.ExcuteCode = oem2.ExcuteCode;
                return local;
            }
            if (result.CurrHttpStatuCode == HttpStatusCode.Found)
            {
                local.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                return local;
            }
            if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
            {
                local.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                return local;
            }
            if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
            {
                local.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                return local;
            }
            if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
            {
                local.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                return local;
            }
            local.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
            if (string.IsNullOrEmpty(local.NewOem))
            {
                local.NewOem = "553ef1349aa9e82922a664f5c7adfaac";
            }
            return local;
        }
    }
}
