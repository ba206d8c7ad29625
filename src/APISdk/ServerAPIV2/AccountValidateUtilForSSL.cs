/*
 * Wraps a set of account endpoints. Each public method checks its arguments, builds a request
 * through PostDataForApiBeforeLogin or PostDataForApiAfterLogin, and posts it with HttpSender. It
 * then turns the reply into a typed output whose ExcuteCode reports success or the stage that
 * failed. The two login methods save the client key, server key and device code from request
 * building in static fields, and every other call reads ClientKey from there, so a login has to
 * build its request first. An empty reply is mapped from its HTTP status, an undecodable reply
 * becomes Fail_Inner_DeSerializeError, and a decoded reply goes through SSLAPICore checks before
 * it is returned.
 */
namespace PrinoVio.APISdk.ServerAPIV2
{
    using PrinoVio.APISdk.EnumData;
    using PrinoVio.APISdk.Model.UCenterOutput;
    using PrinoVio.APISdk.Utils;
    using PrinoVio.APISdk.ServerAPIV2.SSLCore;
    using System;
    using System.Net;
    using System.Security.Cryptography;

    /// <summary>
    /// Static-only holder of per-process login state; all calls share these fields, so each later
    /// login replaces the keys that every following call uses.
    /// </summary>
    public class AccountValidateUtilForSSL
    {
        /// <summary>
        /// Client key from the last login's built post data; every after-login call passes it to
        /// PostDataForApiAfterLogin.
        /// </summary>
        private static string _clientKey = "";
        /// <summary>
        /// Server key from the same built post data; the normal login joins it with HoData to check
        /// the reply's HuData.
        /// </summary>
        private static string _serverKey = "";
        /// <summary>
        /// Device code sent in the last login request, exposed publicly through DeviceCode.
        /// </summary>
        private static string _deviceCode = "";
        /// <summary>
        /// Seven-digit random value that the normal login sends as hodata and expects back, hashed,
        /// in HuData; LoginForBox does not change it.
        /// </summary>
        private static string _hodata = "";

        internal static string ClientKey { get { return _clientKey; } }
        internal static string ServerKey { get { return _serverKey; } }


        /// <summary>
        /// Holds the code from the most recent Login or LoginForBox that got past request building,
        /// whatever the server then answered.
        /// </summary>
        public static string DeviceCode { get { return _deviceCode; } }


        internal static string HoData { get { return _hodata; } }

        /// <summary>
        /// Core of the normal login: validates input, picks a fresh hodata, builds and posts the
        /// request, classifies failures, and accepts the reply only if its HuData matches. On
        /// failure it returns a new OutputForUpdateAPI carrying just the error code, and on success
        /// it returns the decoded reply itself.
        /// </summary>
        private static OutputForUpdateAPI Login(string sUserName, string sPassWord, int iSoftID, string sDeviceCode, string sVersionID)
        {
            String controlerName = "";
            String pData = "";
            OutputForUpdateAPI result = new OutputForUpdateAPI();
            // A negative soft ID or any empty string fails before any state changes. Description
            // is "dcempty" only when the device code is the empty value; otherwise it is "other".
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0 || string.IsNullOrEmpty(sDeviceCode))
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                result.Description = string.IsNullOrEmpty(sDeviceCode) ? "dcempty" : "other";
                return result;
            }
            // Four bytes from a cryptographic generator give one random 32-bit unsigned value for
            // hodata.
            byte[] randomBytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            // The value modulo 8999999 lies in 0..8999998, so adding 1000000 gives
            // 1000000..9999998, always seven digits. For example, a random value of 9000000 leaves
            // remainder 1 and gives hodata 1000001. The remainder fits in an int, so the cast
            // cannot overflow.
            _hodata = (1000000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 8999999u)).ToString();

            controlerName = "/SSLApi/update.ashx";
            // Username and password are URL-encoded; softid, device code, version and hodata are
            // inserted as they are.
            pData = string.Format("username={0}&password={1}&softid={2}&devicecode={3}&versionid={4}&hodata={5}", EncodeUtils.UrlEncoding(sUserName), EncodeUtils.UrlEncoding(sPassWord), iSoftID, sDeviceCode, sVersionID, _hodata);
            // A null result means the request could not be built; in that case the static keys and
            // device code are left unchanged.
            var postData = PostDataForApiBeforeLogin.BuildPostData(controlerName, pData, sUserName, sPassWord, iSoftID.ToString(), sDeviceCode);
            if (postData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }
            // Keys and device code are stored before the request is sent, so they are replaced
            // even when the HTTP call or a reply check fails later.
            _clientKey = postData.ClientKey;
            _serverKey = postData.ServerKey;
            _deviceCode = sDeviceCode;
            var resp = HttpSender.SendRequestByPost(postData.UrlArray, 15, postData.PostData, false);
            // An empty body is classified by HTTP status alone. 302, 404, 503 and 408 each map to
            // their own code, and every other status, including 200 with no body, maps to
            // Fail_Client_RequestAPIException.
            if (string.IsNullOrEmpty(resp.ResponseData))
            {
                if (resp.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }
            string data = "";
            OutputForUpdateAPI output = null;
            try
            {
                // GetRspsResult decodes the reply into the typed output; data is passed by ref so
                // that the text it obtains can be logged if decoding fails.
                output = SSLAPICore.GetRspsResult<OutputForUpdateAPI>(resp, ref data);

            }
            catch (Exception e)
            {
                // When decoding throws, the raw text is searched for the GetHashCode strings of
                // two known failure codes, so that a wrong account or password, or a not-found
                // reply, is reported as such. The account failure is tested first. Anything else
                // counts as a deserialization failure, and every case is logged with the
                // exception.
                if (data.IndexOf(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure.GetHashCode().ToString()) > -1)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure;
                }
                else if (data.IndexOf(Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData.GetHashCode().ToString()) > -1)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData;
                }
                else
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                }
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败,异常信息={1}", data, e.StackTrace + e.Message));
                return result;
            }
            // A null decoded output is logged with the raw text and reported as a deserialization
            // failure; the description and error message are added to the log only when an output
            // exists.
            if (result.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError || output == null)
            {
                string errorInfo = output == null ? "" : string.Format("des={0},err={1}", output.Description, output.ErrorMsg);
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败, 错误描述={1}", data, errorInfo));
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return result;
            }
            // CheckAPIRespData turns the decoded reply into a code. That code is returned only
            // when IsAttackRespData flags it; otherwise processing continues.
            var checkResp = SSLAPICore.CheckAPIRespData(output);
            if (SSLAPICore.IsAttackRespData(checkResp))
            {
                result.ExcuteCode = checkResp;
                return result;
            }
            // HuData must equal MD5Encrypt.HashString of hodata and the server key joined by an
            // underscore. For example, hodata 1000001 and server key "k" hash the text
            // "1000001_k". A mismatch rejects the reply even though it decoded and passed the
            // check above.
            if (MD5Encrypt.HashString(string.Format("{0}_{1}", HoData, ServerKey)) != output.HuData)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_HuDataIsError;
                return result;
            }
            return output;
        }

        /// <summary>
        ///  登录验证-普通账户调用
        /// </summary>
        /// <param name="sUserName">用户</param>
        /// <param name="sPassWord">密码</param>
        /// <param name="iSoftID">软件ID</param>
        /// <param name="sVerionID">软件版本Id</param>
        /// <returns>OutputForUpdateAPI </returns>
        public static OutputForUpdateAPI Login(string sUserName, string sPassWord, int iSoftID, string sVerionID)
        {
            // Uses the hardware device code and falls back to the username when none is found. The
            // core's device-code check therefore fails only when the username is empty too, and
            // that case is already rejected as a bad parameter.
            string sDeviceCode = HardDeviceUtils.GetDeviceCode();
            if (string.IsNullOrEmpty(sDeviceCode))
            {
                sDeviceCode = sUserName;
            }
            return Login(sUserName, sPassWord, iSoftID, sDeviceCode, sVerionID);
        }

        /// <summary>
        /// 通过盒子机器码登陆
        /// </summary>
        /// <param name="sUserName">用户名</param>
        /// <param name="sPassWord">用户密码</param>
        /// <param name="iSoftID">软件ID</param>
        /// <param name="sVersionID">软件版本Id</param>
        /// <returns>OutputForUpdateAPIForBox</returns>
        public static OutputForUpdateAPIForBox LoginForBox(string sUserName, string sPassWord, int iSoftID, string sVersionID)
        {
            // Same request and failure flow as the normal login, but against updateforbox.ashx,
            // without a hodata value and without the HuData check.
            String controlerName = "/SSLApi/updateforbox.ashx";
            String pData = "";
            OutputForUpdateAPIForBox result = new OutputForUpdateAPIForBox();
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return result;
            }
            // The device code comes straight from the hardware lookup; there is no emptiness test
            // and no fallback to the username as in Login.
            string sDeviceCode = HardDeviceUtils.GetDeviceCode();
            pData = string.Format("username={0}&password={1}&softid={2}&versionid={3}&devicecode={4}", EncodeUtils.UrlEncoding(sUserName), EncodeUtils.UrlEncoding(sPassWord), iSoftID, sVersionID, sDeviceCode);
            var postData = PostDataForApiBeforeLogin.BuildPostData(controlerName, pData, sUserName, sPassWord, iSoftID.ToString(), sDeviceCode);
            if (postData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }
            // As in Login, the keys and device code are saved before the request is sent.
            _clientKey = postData.ClientKey;
            _serverKey = postData.ServerKey;
            _deviceCode = sDeviceCode;
            var resp = HttpSender.SendRequestByPost(postData.UrlArray, 15, postData.PostData, false);
            // Empty replies use the same status-to-code mapping as Login.
            if (string.IsNullOrEmpty(resp.ResponseData))
            {
                if (resp.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }
            OutputForUpdateAPIForBox output = null;
            string data = "";
            try
            {
                // A decoding exception is caught and recorded on result instead of returning
                // inside the catch; the check below then returns result.
                output = SSLAPICore.GetRspsResult<OutputForUpdateAPIForBox>(resp, ref data);

            }
            catch (Exception)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", data));
            }
            // Only the catch block sets this code on result, so this branch returns exactly when
            // decoding threw.
            if (result.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return result;
            }
            // A decoded null also counts as a deserialization failure, but it is not logged.
            if (output == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return result;
            }
            // The reply is returned only if SSLAPICore does not flag it; there is no HuData
            // comparison for box logins.
            var checkResp = SSLAPICore.CheckAPIRespData(output);
            if (SSLAPICore.IsAttackRespData(checkResp))
            {
                result.ExcuteCode = checkResp;
                return result;
            }
            return output;
        }

        /// <summary>
        /// 查询在线状态
        /// </summary>
        /// <param name="sUserName">用户名</param>
        /// <param name="sPassWord">密码</param>
        /// <param name="iSoftID">软件ID</param>
        /// <returns>OutputForCheckOnLine</returns>
        public static OutputForCheckOnLine CheckUserOnLine(string sUserName, string sPassWord, int iSoftID)
        {
            // Uses after-login request building with the stored ClientKey, so it depends on an
            // earlier login having saved that key. The reply goes through the same status mapping,
            // decoding and response check as the logins.
            String controlerName = "/SSLApi/CheckOnLine.ashx";
            String pData = "";
            OutputForCheckOnLine result = new OutputForCheckOnLine();
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return result;
            }
            // Only username, password and softid are sent; no device code or login UID.
            pData = string.Format("username={0}&password={1}&softid={2}", EncodeUtils.UrlEncoding(sUserName), EncodeUtils.UrlEncoding(sPassWord), iSoftID);
            var postData = PostDataForApiAfterLogin.BuildPostData(controlerName, pData, sUserName, iSoftID.ToString(), ClientKey);
            if (postData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }
            // Posts to the URL list from the builder, with the same timeout argument of 15 used by
            // every call here.
            var resp = HttpSender.SendRequestByPost(postData.UrlArray, 15, postData.PostData, false);
            if (string.IsNullOrEmpty(resp.ResponseData))
            {
                if (resp.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }
            OutputForCheckOnLine output = null;
            string data = "";
            try
            {
                output = SSLAPICore.GetRspsResult<OutputForCheckOnLine>(resp, ref data);

            }
            catch (Exception)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", data));
            }
            // Returns early only when the catch block ran; a successful decode leaves result's
            // code untouched.
            if (result.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return result;
            }
            if (output == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return result;
            }
            // A reply that is not flagged is returned as decoded, and the caller reads the online
            // state from it.
            var checkResp = SSLAPICore.CheckAPIRespData(output);
            if (SSLAPICore.IsAttackRespData(checkResp))
            {
                result.ExcuteCode = checkResp;
                return result;
            }
            return output;
        }

        /// <summary>
        /// 登录记录更新
        /// </summary>
        /// <param name="sUserName">用户名</param>
        /// <param name="sPassWord">密码</param>
        /// <param name="iSoftID">软件ID</param>
        /// <param name="sLoginUID">登录账户Id</param>
        /// <returns>OutputForCheckLogin</returns>
        public static OutputForCheckLogin CheckLogin(string sUserName, string sPassWord, int iSoftID, string sLoginUID)
        {
            // Posts pattern=1 with the login UID and a timestamp to CheckLogin.ashx. LoginOut
            // posts to the same handler with pattern=2.
            String controlerName = "/SSLApi/CheckLogin.ashx";
            String pData = "";
            OutputForCheckLogin result = new OutputForCheckLogin();
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return result;
            }
            // timespan is local time formatted as yyyyMMddHHmmssfff, 17 digits; a time of
            // 09:05:03.007 ends in 090503007. sLoginUID is inserted without URL encoding.
            pData = string.Format("username={0}&password={1}&softid={2}&pattern=1&loginuid={3}&timespan={4}", EncodeUtils.UrlEncoding(sUserName), EncodeUtils.UrlEncoding(sPassWord), iSoftID, sLoginUID, DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            var postData = PostDataForApiAfterLogin.BuildPostData(controlerName, pData, sUserName, iSoftID.ToString(), ClientKey);
            if (postData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }
            var resp = HttpSender.SendRequestByPost(postData.UrlArray, 15, postData.PostData, false);
            if (string.IsNullOrEmpty(resp.ResponseData))
            {
                if (resp.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                // Logs the response data before reporting the generic request failure; this is the
                // only method that logs on this path.
                LogTools.SaveLog(string.Format("checklogin.result={0}", resp.ResponseData));
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }
            OutputForCheckLogin output = null;
            string data = "";
            try
            {
                output = SSLAPICore.GetRspsResult<OutputForCheckLogin>(resp, ref data);

            }
            catch (Exception e)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败,异常消息={1}", data, e.StackTrace + e.Message));
            }
            // A decode that threw and a null output both end here with a log line. After an
            // exception the raw text is logged twice, once with the exception details.
            if (output == null || result.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", data));
                return result;
            }
            var checkResp = SSLAPICore.CheckAPIRespData(output);
            if (SSLAPICore.IsAttackRespData(checkResp))
            {
                result.ExcuteCode = checkResp;
                return result;
            }
            return output;
        }

        /// <summary>
        /// 登出记时验证的账户
        /// </summary>
        public static OutputBase LoginOut(string sUserName, string sPassWord, int iSoftID, string sLoginUID)
        {
            // Uses the same handler as CheckLogin, with pattern=2 and no timestamp. The reply is
            // read only as OutputBase, so callers get just its base fields.
            String controlerName = "/SSLApi/CheckLogin.ashx";
            String pData = "";
            OutputBase result = new OutputBase();
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return result;
            }
            // As in CheckLogin, the login UID is sent unencoded, so it should be the UID value the
            // server issued for this session.
            pData = string.Format("username={0}&password={1}&softid={2}&pattern=2&loginuid={3}", EncodeUtils.UrlEncoding(sUserName), EncodeUtils.UrlEncoding(sPassWord), iSoftID, sLoginUID);

            var postData = PostDataForApiAfterLogin.BuildPostData(controlerName, pData, sUserName, iSoftID.ToString(), ClientKey);
            if (postData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }
            // Empty replies map to error codes exactly as in the other calls.
            var resp = HttpSender.SendRequestByPost(postData.UrlArray, 15, postData.PostData, false);
            if (string.IsNullOrEmpty(resp.ResponseData))
            {
                if (resp.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }
            OutputBase output = null;
            string data = "";
            try
            {
                // Decodes into OutputBase only, so any extra fields the server returns are not
                // exposed.
                output = SSLAPICore.GetRspsResult<OutputBase>(resp, ref data);

            }
            catch (Exception)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", data));
            }
            // An exception in decoding has already been logged; the caller gets only the error
            // code.
            if (result.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return result;
            }
            if (output == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return result;
            }
            var checkResp = SSLAPICore.CheckAPIRespData(output);
            if (SSLAPICore.IsAttackRespData(checkResp))
            {
                result.ExcuteCode = checkResp;
                return result;
            }
            return output;
        }


        /// <summary>
        /// 获取LoginSN
        /// </summary>
        public static OutputForGetLoginSN GetLoginSN(string sUserName, string sPassword, int iSoftID)
        {
            // Sends username, password and pattern=resetsecsn. iSoftID is not in the form data and
            // is used only for request building, and unlike the other calls it is not
            // range-checked.
            String controlerName = "/SSLApi/getloginsn.ashx";
            String pData = "";
            OutputForGetLoginSN result = new OutputForGetLoginSN();
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassword))
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return result;
            }
            pData = string.Format("username={0}&password={1}&pattern=resetsecsn", EncodeUtils.UrlEncoding(sUserName), EncodeUtils.UrlEncoding(sPassword));

            // Like the other after-login calls, this relies on ClientKey from a previous login.
            var postData = PostDataForApiAfterLogin.BuildPostData(controlerName, pData, sUserName, iSoftID.ToString(), ClientKey);
            if (postData == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError;
                return result;
            }
            var resp = HttpSender.SendRequestByPost(postData.UrlArray, 15, postData.PostData, false);
            if (string.IsNullOrEmpty(resp.ResponseData))
            {
                if (resp.CurrHttpStatuCode == HttpStatusCode.Found)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIRedirect;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.NotFound)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPINotFound;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.ServiceUnavailable)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError;
                    return result;
                }
                if (resp.CurrHttpStatuCode == HttpStatusCode.RequestTimeout)
                {
                    result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                    return result;
                }
                result.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                return result;
            }
            OutputForGetLoginSN output = null;
            string data = "";
            try
            {
                output = SSLAPICore.GetRspsResult<OutputForGetLoginSN>(resp, ref data);

            }
            catch (Exception)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", data));
            }
            // The null output is tested before the exception code; both paths give
            // Fail_Inner_DeSerializeError, so the order does not change the result.
            if (output == null)
            {
                result.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return result;
            }
            if (result.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return result;
            }
            // As elsewhere, only a code flagged by IsAttackRespData stops the reply from being
            // returned to the caller.
            var checkResp = SSLAPICore.CheckAPIRespData(output);
            if (SSLAPICore.IsAttackRespData(checkResp))
            {
                result.ExcuteCode = checkResp;
                return result;
            }
            return output;
        }

    }
}
