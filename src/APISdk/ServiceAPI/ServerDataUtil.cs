/*
 * Reads and writes per-user data on the host's SoftAttr endpoints: key/value settings for a user,
 * scene and software series, and that user's base software data. Each method validates its
 * arguments and sends one GET or POST through HttpRequestTools with its text fields URL-encoded.
 * It maps an empty reply to a client-side ExcuteCode by HTTP status and parses the JSON into its
 * output type. Scene settings travel as Base64-wrapped JSON in both directions, while
 * GetSoftData's reply is parsed as plain JSON. The methods share no state.
 */
namespace PrinoVio.APISdk.ServiceAPI
{
    using PrinoVio.APISdk.EnumData;
    using PrinoVio.APISdk.Model.UCenterOutput;
    using PrinoVio.APISdk.Utils;
    using System;
    using System.Collections.Generic;
    using System.Net;

    public class ServerDataUtil
    {
        /// <summary>
        /// Any null or empty string, or a negative series ID, returns a parameter-invalid code
        /// without a request; a series ID of 0 passes.
        /// </summary>
        public static OutputForGetUserData GetUserData(string sUserName, string sSceneName, int iSoftSeriesID, string sLoginUID)
        {
            OutputForGetUserData data = new OutputForGetUserData();
            if (string.IsNullOrEmpty(sUserName) || (string.IsNullOrEmpty(sSceneName) || ((iSoftSeriesID < 0) || string.IsNullOrEmpty(sLoginUID))))
            {
                data.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid;
                return data;
            }
            // User name, scene name and login UID are URL-encoded, so characters such as & or
            // spaces cannot split the query; the numeric ID is inserted as is.
            ResponseResult result = HttpRequestTools.SendRequestByGet(PublicConst.GetHostDomainUrlArray($"/SoftAttr/GetSceneUserData.ashx?username={EncodeUtils.UrlEncoding(sUserName)}&scenename={EncodeUtils.UrlEncoding(sSceneName)}&softid={iSoftSeriesID}&loginuid={EncodeUtils.UrlEncoding(sLoginUID)}"), 15, true);
            // An empty reply is treated as a failed request. 302, 404, 503 and 408 each get their
            // own code, and every other status, including 200 with an empty body, gets
            // RequestAPIException.
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                if (result.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
                else
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                }
                return data;
            }
            // Unlike GetSoftData, this reply is Base64-decoded every time, and the brace check
            // below runs on the decoded text.
            result.ResponseData = Base64Tool.DecodeBase64(result.ResponseData);
            // This only requires a brace somewhere, so a reply like "error{" passes here and is
            // left to the parser.
            if (result.ResponseData.IndexOf("{") < 0)
            {
                data.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return data;
            }
            try
            {
                // On success the parsed object replaces data entirely, so its ExcuteCode comes
                // from the JSON. A missing UserData becomes an empty dictionary, so callers can
                // enumerate it without a null check.
                data = JsonConvertUtil.DeserializeObject<OutputForGetUserData>(result.ResponseData);
                if (data != null && data.UserData == null)
                {
                    data.UserData = new Dictionary<string, string>();
                }
            }
            catch (Exception exception)
            {
                // When the parser throws, data is still the original empty object, so setting its
                // code here is what reports the failure.
                data.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            // A parser that returns null instead of throwing yields a fresh object with the
            // deserialize error code, so this method never returns null.
            if (data == null)
            {
                data = new OutputForGetUserData();
                data.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
            }
            return data;
        }

        /// <summary>
        /// Uses the same validation, status mapping and null handling as GetUserData but has no
        /// scene. The UID goes out as "uid" rather than "loginuid", and the reply is parsed
        /// directly with no Base64 step and no fields filled in afterwards.
        /// </summary>
        public static OutputForSoftBaseInfo GetSoftData(string sUserName, int iSoftSeriesID, string sLoginUID)
        {
            OutputForSoftBaseInfo info = new OutputForSoftBaseInfo();
            if (string.IsNullOrEmpty(sUserName) || ((iSoftSeriesID < 0) || string.IsNullOrEmpty(sLoginUID)))
            {
                info.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid;
                return info;
            }
            ResponseResult result = HttpRequestTools.SendRequestByGet(PublicConst.GetHostDomainUrlArray($"/SoftAttr/SoftData.ashx?username={EncodeUtils.UrlEncoding(sUserName)}&softid={iSoftSeriesID}&uid={EncodeUtils.UrlEncoding(sLoginUID)}"), 15, true);
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                if (result.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    info.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    info.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    info.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    info.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
                else
                {
                    info.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                }
                return info;
            }
            if (result.ResponseData.IndexOf("{") < 0)
            {
                info.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return info;
            }
            try
            {
                info = JsonConvertUtil.DeserializeObject<OutputForSoftBaseInfo>(result.ResponseData);
            }
            catch (Exception exception)
            {
                info.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            if (info == null)
            {
                info = new OutputForSoftBaseInfo();
                info.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
            }
            return info;
        }

        /// <summary>
        /// Rejects a negative series ID, any empty string, or a null or empty dictionary before
        /// doing any work, so an empty settings set cannot be saved through this method.
        /// </summary>
        public static OutputForSetUserData SaveUserData(int iSoftSeriesID, string sUserName, string sSceneName, string sLoginUID, Dictionary<string, string> dictSoftUserData)
        {
            OutputForSetUserData data = new OutputForSetUserData();
            if (((iSoftSeriesID < 0) || string.IsNullOrEmpty(sUserName)) || (string.IsNullOrEmpty(sSceneName) || ((string.IsNullOrEmpty(sLoginUID) || (dictSoftUserData == null)) || (dictSoftUserData.Count == 0))))
            {
                data.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid;
                return data;
            }
            string sJson = "";
            try
            {
                // The dictionary is turned into JSON, then Base64, and is URL-encoded into the
                // form body below. That last step matters because Base64 output can contain +, /
                // and =, which a form body would otherwise misread.
                sJson = JsonConvertUtil.SerializeObject(dictSoftUserData);
                sJson = Base64Tool.EncodeBase64(sJson);
            }
            catch (Exception exception)
            {
                LogTools.SaveLog(string.Format("序列化(username={0},SceneName={1},SoftID={2})的用户配置信息时失败,ErrorMsg={3}", sUserName, sSceneName, iSoftSeriesID, exception.Message));
            }
            // An empty sJson, for example when serialization throws before anything is assigned,
            // ends the call with a serialize error and no request.
            if (string.IsNullOrEmpty(sJson))
            {
                data.ExcuteCode = Enum_ExcuteCode.Fail_Inner_SerializeError;
                return data;
            }
            string sPostData = $"username={EncodeUtils.UrlEncoding(sUserName)}&scenename={EncodeUtils.UrlEncoding(sSceneName)}&softid={iSoftSeriesID}&loginuid={EncodeUtils.UrlEncoding(sLoginUID)}&jsondata={EncodeUtils.UrlEncoding(sJson)}";
            // The form body is sent as a POST. The reply is not Base64-decoded, and it goes
            // through the same empty-reply, brace and parse checks as the getters.
            ResponseResult result = HttpRequestTools.SendRequestByPost(PublicConst.GetHostDomainUrlArray("/SoftAttr/SetSceneUserData.ashx"), 30, sPostData, false);
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                if (result.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                }
                else if (result.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
                else
                {
                    data.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                }
                return data;
            }
            if (result.ResponseData.IndexOf("{") < 0)
            {
                data.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return data;
            }
            try
            {
                data = JsonConvertUtil.DeserializeObject<OutputForSetUserData>(result.ResponseData);
            }
            catch (Exception exception)
            {
                data.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            if (data == null)
            {
                data = new OutputForSetUserData();
                data.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
            }
            return data;
        }
    }
}
