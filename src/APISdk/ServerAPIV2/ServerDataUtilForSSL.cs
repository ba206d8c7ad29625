/*
 * Performs after-login calls that save and read per-user settings, read software data and upload a
 * compatibility result. Each public method follows the same path: validate arguments, build a
 * URL-encoded parameter string, and have PostDataForApiAfterLogin encrypt it with
 * AccountValidateUtilForSSL.ClientKey. It then POSTs the body and maps an empty reply to a
 * status-based code. Next, SSLAPICore.GetRspsResult decrypts and deserializes the reply, and
 * SSLAPICore.CheckAPIRespData checks it. Failures are reported through ExcuteCode on a returned
 * object rather than by null. The methods read ClientKey, ServerKey and DeviceCode from
 * AccountValidateUtilForSSL, so those must hold the current session's values.
 */
using System;
using System.Collections.Generic;
using PrinoVio.APISdk.ServerAPIV2.SSLCore;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Utils;
using PrinoVio.APISdk.Model.UCenterOutput;

namespace PrinoVio.APISdk.ServerAPIV2
{
    public class ServerDataUtilForSSL
    {
        /// <summary>
        /// 把用户配置信息上传到服务器
        /// </summary>
        /// <param name="sRelateUrl">接口相对URL</param>
        /// <param name="iSoftSeriesID">用户正在登录的软件ID</param>
        /// <param name="sUserName">登录账户</param>
        /// <param name="sSceneName">用户场景名称</param>
        /// <param name="sLoginUID">用户Token值</param>
        /// <param name="dictSoftUserData">用户配置信息</param>
        /// <returns></returns>
        public static OutputForSetUserData SaveUserData(string sRelateUrl,int iSoftSeriesID,
            string sUserName, string sSceneName, string sLoginUID, Dictionary<string, string> dictSoftUserData)
        {           
            string sPostParams = "";
            // Created up front so every early return and the catch below have an object to set
            // ExcuteCode on.
            OutputForSetUserData result = new OutputForSetUserData();
            // A software ID of 0 passes and only negatives are rejected; an empty dictionary
            // counts as invalid.
            if (iSoftSeriesID < 0 || string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sSceneName) || string.IsNullOrEmpty(sLoginUID)
                || dictSoftUserData == null || dictSoftUserData.Count == 0)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid;
                return result;
            }
            string jsonDataForSet = "";
            try
            {
                // The JSON is URL-encoded before going into the parameter string, so its '&' and
                // '=' characters cannot split the key=value pairs.
                jsonDataForSet = JsonConvertUtil.SerializeObject<Dictionary<string,string>>(dictSoftUserData);
                jsonDataForSet = EncodeUtils.UrlEncoding(jsonDataForSet);
            }
            catch(Exception ex)
            {
                LogTools.SaveLog(string.Format("序列化(username={0},SceneName={1},SoftID={2})的用户配置信息时失败,ErrorMsg={3}"
                    ,sUserName,sSceneName,iSoftSeriesID,ex.Message));
            }
            // Reached with an empty string when serialization threw, since the catch only logs.
            if (string.IsNullOrEmpty(jsonDataForSet))
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_SerializeError;
                return result;
            }
            // Every text field is URL-encoded here; BuildPostData then encrypts the whole string
            // and URL-encodes the result again.
            sPostParams = string.Format("username={0}&scenename={1}&softid={2}&loginuid={3}&jsondata={4}",
                EncodeUtils.UrlEncoding(sUserName), EncodeUtils.UrlEncoding(sSceneName),iSoftSeriesID, EncodeUtils.UrlEncoding(sLoginUID),jsonDataForSet);
            // User name and params are already known to be non-empty and the ID string always has
            // digits, so a null here comes from an empty sRelateUrl.
            PostDataForApiAfterLogin objPostData = PostDataForApiAfterLogin.BuildPostData(sRelateUrl,
                sPostParams, sUserName, iSoftSeriesID.ToString(), AccountValidateUtilForSSL.ClientKey);
            if (objPostData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }

            // The 15 and false are handed to HttpSender unchanged, with the URL array built from
            // sRelateUrl.
            ResponseResult httpResult = HttpSender.SendRequestByPost(objPostData.UrlArray, 15, objPostData.PostData, false);
            // An empty body gives no usable answer. The status picks a specific client code; for
            // example, 404 gives Fail_Client_RequestAPINotFound, and any other status falls to the
            // generic exception code.
            if (string.IsNullOrEmpty(httpResult.ResponseData))
            {
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }

            string sRealRespData = "";
            try
            {
                result = SSLAPICore.GetRspsResult<OutputForSetUserData>(httpResult, ref sRealRespData);
            }
            catch (Exception)
            {
                // If GetRspsResult throws, result still refers to the object created at the top,
                // so ExcuteCode can be set without a null check; the logged text may be empty if
                // the failure came before decryption.
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", sRealRespData));
            }
            // A null from GetRspsResult, for example when the decrypted text has no '{', becomes a
            // fresh object with the deserialize error code.
            if (result == null)
            {
                result = new OutputForSetUserData();
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
            }
            // CheckAPIRespData returns the existing code when it is not Success, and Success when
            // every check passes. The only values that differ from result.ExcuteCode are therefore
            // the two attack codes, so overwriting only those loses nothing.
            Enum_ExcuteCode eRespCheckResult = SSLAPICore.CheckAPIRespData(result);
            if (SSLAPICore.IsAttackRespData(eRespCheckResult))
            {
                result.ExcuteCode = eRespCheckResult;
                return result;
            }
            return result;
        }

        /// <summary>
        /// 查询某个用户的配置信息
        /// </summary>
        /// <param name="sRelateUrl">接口相对URL</param>
        /// <param name="sUserName">登录账户</param>
        /// <param name="sSceneName">用户场景名称</param>
        /// <param name="iSoftSeriesID">用户正在登录的软件ID</param>
        /// <param name="sLoginUID">用户Token值</param>
        /// <returns></returns>
        public static OutputForGetUserData GetUserData(string sRelateUrl,string sUserName,string sSceneName,
            int iSoftSeriesID,string sLoginUID)
        {            
            string sPostParams = "";
            OutputForGetUserData result = new OutputForGetUserData();
            // Same checks as SaveUserData without the dictionary; a software ID of 0 is accepted.
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sSceneName) || iSoftSeriesID < 0 || string.IsNullOrEmpty(sLoginUID))
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid;
                return result;
            }
            sPostParams = string.Format("username={0}&scenename={1}&softid={2}&loginuid={3}", EncodeUtils.UrlEncoding(sUserName), EncodeUtils.UrlEncoding(sSceneName), iSoftSeriesID, EncodeUtils.UrlEncoding(sLoginUID));
            PostDataForApiAfterLogin objPostData = PostDataForApiAfterLogin.BuildPostData(sRelateUrl,
                sPostParams, sUserName, iSoftSeriesID.ToString(), AccountValidateUtilForSSL.ClientKey);
            if (objPostData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }

            ResponseResult httpResult = HttpSender.SendRequestByPost(objPostData.UrlArray, 15, objPostData.PostData, false);
            if (string.IsNullOrEmpty(httpResult.ResponseData))
            {
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }
            string sRealRespData = "";
            try
            {
                // The response must have been encrypted with the key now in
                // AccountValidateUtilForSSL.ServerKey; a mismatch that yields text without '{'
                // ends as a null result.
                result = SSLAPICore.GetRspsResult<OutputForGetUserData>(httpResult, ref sRealRespData);
                // A response without UserData gets an empty dictionary, so after a successful
                // deserialize UserData is never null.
                if (result != null && result.UserData == null)
                {
                    result.UserData = new Dictionary<string, string>();
                }
            }
            catch (Exception)
            {
                // Runs when GetRspsResult throws; result then still refers to the initial object,
                // whose UserData is not filled in here.
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", sRealRespData));
            }
            if (result == null)
            {
                result = new OutputForGetUserData();
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
            }
            // An expired or foreign-device response keeps its deserialized fields but has its code
            // replaced, so callers must check ExcuteCode before using UserData.
            Enum_ExcuteCode eRespCheckResult = SSLAPICore.CheckAPIRespData(result);
            if (SSLAPICore.IsAttackRespData(eRespCheckResult))
            {
                result.ExcuteCode = eRespCheckResult;
                return result;
            }
            return result;
        }

        /// <summary>
        /// 获取某个软件ID下的配置数据
        /// </summary>
        /// <param name="sRelateUrl">接口相对URL</param>
        /// <param name="sUserName">登录账户</param>
        /// <param name="iSoftSeriesID">用户正在登录的软件ID</param>
        /// <param name="sLoginUID">用户Token值</param>
        /// <returns></returns>
        public static OutputForSoftBaseInfo GetSoftData(string sRelateUrl, string sUserName, int iSoftSeriesID, string sLoginUID)
        {            
            string sPostParams = "";
            OutputForSoftBaseInfo result = new OutputForSoftBaseInfo();
            // Only user name, software ID and login token are checked; a software ID of 0 is
            // accepted.
            if (string.IsNullOrEmpty(sUserName)  || iSoftSeriesID < 0 || string.IsNullOrEmpty(sLoginUID))
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid;
                return result;
            }
            // The login token goes under the key uid here, while the user-data calls send it as
            // loginuid.
            sPostParams = string.Format("username={0}&softid={1}&uid={2}", EncodeUtils.UrlEncoding(sUserName), iSoftSeriesID, EncodeUtils.UrlEncoding(sLoginUID));
            PostDataForApiAfterLogin objPostData = PostDataForApiAfterLogin.BuildPostData(sRelateUrl,
                sPostParams, sUserName, iSoftSeriesID.ToString(), AccountValidateUtilForSSL.ClientKey);
            if (objPostData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }

            ResponseResult httpResult = HttpSender.SendRequestByPost(objPostData.UrlArray, 15, objPostData.PostData, false);
            if (string.IsNullOrEmpty(httpResult.ResponseData))
            {
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }
            // sRealRespData stays empty unless the body was decrypted, so the failure log may show
            // an empty value.
            string sRealRespData = "";
            try
            {
                // The software info is returned as deserialized; unlike UserData in GetUserData,
                // no defaults are filled in.
                result = SSLAPICore.GetRspsResult<OutputForSoftBaseInfo>(httpResult, ref sRealRespData);
            }
            catch (Exception)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", sRealRespData));
            }
            if (result == null)
            {
                result = new OutputForSoftBaseInfo();
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
            }
            // As in SaveUserData, only the two attack codes replace the returned code.
            Enum_ExcuteCode eRespCheckResult = SSLAPICore.CheckAPIRespData(result);
            if (SSLAPICore.IsAttackRespData(eRespCheckResult))
            {
                result.ExcuteCode = eRespCheckResult;
                return result;
            }
            return result;
        }

        /// <summary>
        /// 保存某个软件和浏览器兼容性数据
        /// </summary>
        /// <param name="sRelateUrl">接口相对URL</param>
        /// <param name="sUserName">登录账户</param>
        /// <param name="iSoftSeriesID">用户正在登录的软件ID</param>
        /// <param name="sAdsContent">浏览器兼容性测试结果</param>
        /// <returns></returns>
        public static OutputBase SaveUserSoftAnalsys(string sRelateUrl, string sUserName, int iSoftSeriesID, string sAdsContent)
        {
            string sPostParams = "";
            // Typed as the base OutputBase, so only shared fields such as ExcuteCode, RespTime and
            // RespDeviceCode come from the response.
            OutputBase result = new OutputBase();
            // Unlike the other calls, no login token is required; a software ID of 0 is accepted.
            if (iSoftSeriesID < 0 || string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sAdsContent))
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid;
                return result;
            }
            // The content is URL-encoded once before going into the parameter string;
            // BuildPostData encodes the encrypted whole again.
            string sAdsContentForPost = EncodeUtils.UrlEncoding(sAdsContent);
            sPostParams = string.Format("username={0}&softid={1}&adcontent={2}", EncodeUtils.UrlEncoding(sUserName), iSoftSeriesID, sAdsContentForPost);
            // sAdsContent was checked non-empty, so the params are never empty and BuildPostData
            // can fail only on an empty sRelateUrl.
            PostDataForApiAfterLogin objPostData = PostDataForApiAfterLogin.BuildPostData(sRelateUrl,
                sPostParams, sUserName, iSoftSeriesID.ToString(), AccountValidateUtilForSSL.ClientKey);
            if (objPostData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }

            ResponseResult httpResult = HttpSender.SendRequestByPost(objPostData.UrlArray, 15, objPostData.PostData, false);
            // 302, 404, 503 and 408 each get their own code; any other status, including 200 with
            // an empty body, becomes Fail_Client_RequestAPIException.
            if (string.IsNullOrEmpty(httpResult.ResponseData))
            {
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (httpResult.CurrHttpStatuCode == System.Net.HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }
            string sRealRespData = "";
            try
            {
                result = SSLAPICore.GetRspsResult<OutputBase>(httpResult, ref sRealRespData);
            }
            catch (Exception)
            {
                // Reached when decryption or deserialization throws; result is still the initial
                // OutputBase and only gets the deserialize error code.
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", sRealRespData));
            }
            if (result == null)
            {
                result = new OutputBase();
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
            }
            // A response more than 86400 seconds from the local clock in either direction, or
            // carrying another device code, ends with the matching attack code.
            Enum_ExcuteCode eRespCheckResult = SSLAPICore.CheckAPIRespData(result);
            if (SSLAPICore.IsAttackRespData(eRespCheckResult))
            {
                result.ExcuteCode = eRespCheckResult;
                return result;
            }
            return result;
        }
    }
}
