/*
 * Wraps the account endpoints of a remote HTTP service: login, box login, online check, login
 * check, logout and login serial lookup. Every public method follows the same path. It rejects bad
 * arguments locally, builds a GET URL with each text value escaped by EscapeQueryValue, and turns
 * an empty response into a failure code based on the HTTP status. Otherwise it deserializes the
 * JSON body into the method's output type. Failures come back as a fresh output object carrying
 * only an ExcuteCode, while a successful parse returns the server's own object unchanged. No state
 * is kept between calls, so the methods can be called in any order.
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
    /// 账号验证类
    /// </summary>
    public class AccountValidateUtil
    {

      
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="sUserName"></param>
        /// <param name="sPassWord"></param>
        /// <param name="iSoftID"></param>
        /// <param name="sDeviceCode"></param>
        /// <param name="sVersionID"></param>
        /// <returns></returns>
        public static OutputForUpdateAPI Login(string sUserName, string sPassWord, int iSoftID, string sDeviceCode, string sVersionID)
        {

            // Holds failure codes only; it is discarded in favour of the deserialized object when
            // parsing succeeds.
            OutputForUpdateAPI output = new OutputForUpdateAPI();
        
            // Null or empty user name or password, or a negative soft id, fails before any request
            // is sent. A soft id of 0 passes, and device code and version id may be empty because
            // EscapeQueryValue turns them into empty query values.
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            // Unlike the other methods, which format GetHostDomainUrl() with the path, Login hands
            // the relative path with its query to GetHostDomainUrlArray and passes that result to
            // the request. Each text value is percent-encoded, so a password such as "a&b" is sent
            // as "a%26b" and cannot add a query parameter.
            ResponseResult result = HttpRequestTools.SendRequestByGet(PublicConst.GetHostDomainUrlArray("/update.ashx?username=" + EscapeQueryValue(sUserName) + "&password=" + EscapeQueryValue(sPassWord) + "&softid=" + iSoftID + "&devicecode=" + EscapeQueryValue(sDeviceCode) + "&versionid=" + EscapeQueryValue(sVersionID)), 15, true);
            // Only an empty body is classified by status code. A non-empty body moves on to
            // parsing whatever its status was.
            if (string.IsNullOrEmpty(result.ResponseData))
            {
                // HTTP 302 becomes the redirect failure, 404 not found, 503 server error and 408
                // timeout.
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
                    // Any other status lands here, including a 200 response whose body was empty.
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException;
                    return output;
                }
            }
            // Quick screen before deserializing: a body with no "{" anywhere, such as a plain-text
            // error page, is reported as a deserialization error without calling the parser.
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }

            // Starts as null so the check after the try block can tell whether the parser produced
            // an object.
            OutputForUpdateAPI outputLogin = null;
            try
            {
                outputLogin = JsonConvertUtil.DeserializeObject<OutputForUpdateAPI>(result.ResponseData);
            }
            catch (Exception ex)
            {
                // When the JSON cannot be parsed, the raw body is searched for this enum member's
                // numeric value as text (an enum's GetHashCode is its underlying integer). This
                // lets a malformed reply that still carries the account or password failure code
                // be reported as such. The search is a plain substring match anywhere in the body.
                if (result.ResponseData.IndexOf(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure.GetHashCode().ToString()) > -1)
                {
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure;
                }
                else if (result.ResponseData.IndexOf(Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData.GetHashCode().ToString()) > -1)
                {
                    // Reached only when the account/password code's digits are absent, so that
                    // code wins if both appear in the body.
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData;
                }
                else
                {
                    // Neither known code appears in the text, so the failure is reported as a
                    // parse error.
                    output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                }
                // Login logs the raw body and returns inside the catch. The other methods instead
                // fall through to the code check that follows.
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
                return output;
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            // The parser returned no object without throwing, which is treated the same as a parse
            // failure.
            if (outputLogin == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            // The server's object is returned as-is, so its ExcuteCode and other fields come
            // straight from the JSON. A non-success code from the server is not rewritten here.
            return outputLogin;
        }
        public static OutputForUpdateAPI Login(string sUserName, string sPassWord, int iSoftID, string sVerionID)
        {

            // The device code is read before the callee validates user name, password and soft id,
            // so the lookup runs even when the call then fails with Fail_Params_ParamsIsError.
            string sDeviceCode = HardDeviceUtils.GetDeviceCode();
            return Login(sUserName, sPassWord, iSoftID, sDeviceCode, sVerionID);
        }

        /// <summary>
        /// 登录For盒子
        /// </summary>
        /// <param name="sUserName"></param>
        /// <param name="sPassWord"></param>
        /// <param name="iSoftID"></param>
        /// <param name="sVersionID"></param>
        /// <returns></returns>
        public static OutputForUpdateAPIForBox LoginForBox(string sUserName, string sPassWord, int iSoftID, string sVersionID)
        {

            // Same validation rules as Login: empty credentials or a negative soft id fail, while
            // zero is allowed.
            OutputForUpdateAPIForBox output = new OutputForUpdateAPIForBox();
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            // Unlike the four-argument Login, the device code is looked up only after validation
            // has passed.
            string sDeviceCode = HardDeviceUtils.GetDeviceCode();

            // The base URL is formatted directly with the path. Version id comes before device
            // code in this query, and both are escaped; an empty device code is sent as an empty
            // value.
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/updateforbox.ashx?username={1}&password={2}&softid={3}&versionid={4}&devicecode={5}", PublicConst.GetHostDomainUrl(), EscapeQueryValue(sUserName), EscapeQueryValue(sPassWord), iSoftID, EscapeQueryValue(sVersionID), EscapeQueryValue(sDeviceCode)), 15, true);
            // Empty body: the same status-to-code mapping as Login (302, 404, 503, 408, anything
            // else).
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
            // Text without any "{" is rejected as a parse error before deserializing.
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }

            OutputForUpdateAPIForBox outputLogin = null;
            try
            {
                outputLogin = JsonConvertUtil.DeserializeObject<OutputForUpdateAPIForBox>(result.ResponseData);
            }
            catch (Exception ex)
            {
                // Here the catch only records the failure and logs. The return happens at the code
                // check below, so the order of that check and the null check matters.
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            // The catch block is the only place that sets this code on output before this point,
            // so this branch returns only when deserialization threw.
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            // Covers a parse that produced no object without throwing.
            if (outputLogin == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            // The returned object carries the server's own ExcuteCode, which can itself be a
            // failure.
            return outputLogin;
        }

        /// <summary>
        /// 检测是否在线
        /// </summary>
        /// <param name="sUserName"></param>
        /// <param name="sPassWord"></param>
        /// <param name="iSoftID"></param>
        /// <returns></returns>
        public static OutputForCheckOnLine CheckUserOnLine(string sUserName, string sPassWord, int iSoftID)
        {


            OutputForCheckOnLine output = new OutputForCheckOnLine();
            // Same argument rules as the login methods; no device code or version is sent for this
            // check.
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            // CheckOnLine.ashx receives only the escaped user name, the escaped password and the
            // soft id.
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/CheckOnLine.ashx?username={1}&password={2}&softid={3}", PublicConst.GetHostDomainUrl(), EscapeQueryValue(sUserName), EscapeQueryValue(sPassWord), iSoftID), 15, true);
            // With an empty body, status 302, 404, 503 and 408 map to their specific failures and
            // everything else to the generic request exception.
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
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }

            OutputForCheckOnLine outputCheckOnLine = null;
            try
            {
                outputCheckOnLine = JsonConvertUtil.DeserializeObject<OutputForCheckOnLine>(result.ResponseData);
            }
            catch (Exception ex)
            {
                // The exception is recorded in output.ExcuteCode and handled by the check below
                // rather than returned here.
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            if (outputCheckOnLine == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            // On success the deserialized OutputForCheckOnLine is handed back with whatever code
            // the server put in it.
            return outputCheckOnLine;
        }

        /// <summary>
        /// 检测登陆
        /// </summary>
        /// <param name="sUserName"></param>
        /// <param name="sPassWord"></param>
        /// <param name="iSoftID"></param>
        /// <param name="sLoginUID"></param>
        /// <returns></returns>
        public static OutputForCheckLogin CheckLogin(string sUserName, string sPassWord, int iSoftID, string sLoginUID)
        {


            OutputForCheckLogin output = new OutputForCheckLogin();
            // The login uid is not validated. A null or empty uid is sent as an empty loginuid
            // value.
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            // pattern=1 on CheckLogin.ashx requests a check of the session identified by loginuid.
            // LoginOut calls the same endpoint with pattern=2, and that value is the only
            // difference between the two URLs.
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/CheckLogin.ashx?username={1}&password={2}&softid={3}&pattern=1&loginuid={4}", PublicConst.GetHostDomainUrl(), EscapeQueryValue(sUserName), EscapeQueryValue(sPassWord), iSoftID, EscapeQueryValue(sLoginUID)), 15, true);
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
            // A body lacking "{" skips deserialization and reports a parse error.
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }

            OutputForCheckLogin outputCheckLogin = null;
            try
            {
                outputCheckLogin = JsonConvertUtil.DeserializeObject<OutputForCheckLogin>(result.ResponseData);
            }
            catch (Exception ex)
            {
                // As in the other non-Login methods, the error code is recorded and returned by
                // the check that follows.
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            if (outputCheckLogin == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            // The server's object is returned without checking its ExcuteCode.
            return outputCheckLogin;
        }

        /// <summary>
        /// 登陆退出
        /// </summary>
        /// <param name="sUserName"></param>
        /// <param name="sPassWord"></param>
        /// <param name="iSoftID"></param>
        /// <param name="sLoginUID"></param>
        /// <returns></returns>
        public static OutputBase LoginOut(string sUserName, string sPassWord, int iSoftID, string sLoginUID)
        {


            // Logout has no payload beyond the result code, so OutputBase serves as both the
            // failure carrier and the deserialization target.
            OutputBase output = new OutputBase();
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord) || iSoftID < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            // Same endpoint and query as CheckLogin except pattern=2.
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/CheckLogin.ashx?username={1}&password={2}&softid={3}&pattern=2&loginuid={4}", PublicConst.GetHostDomainUrl(), EscapeQueryValue(sUserName), EscapeQueryValue(sPassWord), iSoftID, EscapeQueryValue(sLoginUID)), 15, true);
            // Empty responses use the same status mapping as every other call in this class.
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
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }

            OutputBase outputCheckLogin = null;
            try
            {
                // Only the base fields of the response are read; any extra JSON properties are not
                // represented in OutputBase.
                outputCheckLogin = JsonConvertUtil.DeserializeObject<OutputBase>(result.ResponseData);
            }
            catch (Exception ex)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            if (outputCheckLogin == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            // The caller tells success from failure only by the ExcuteCode inside this object.
            return outputCheckLogin;
        }

        /// <summary>
        /// 获取验证序列号
        /// </summary>
        /// <param name="sUserName"></param>
        /// <param name="sPassword"></param>
        /// <returns></returns>
        public static OutputForGetLoginSN GetLoginSN(string sUserName, string sPassword)
        {
            OutputForGetLoginSN output = new OutputForGetLoginSN();
            // Only user name and password are required. There is no soft id, so there is no
            // negative-id check here.
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassword))
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Params_ParamsIsError;
                return output;
            }
            // The fixed pattern=resetsecsn is always sent with the escaped credentials.
            ResponseResult result = HttpRequestTools.SendRequestByGet(string.Format("{0}/getloginsn.ashx?username={1}&password={2}&pattern=resetsecsn", PublicConst.GetHostDomainUrl(), EscapeQueryValue(sUserName), EscapeQueryValue(sPassword)), 15, true);
            // An empty body is mapped through the same five status outcomes as the other calls.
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
            if (result.ResponseData.IndexOf("{") < 0)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }

            OutputForGetLoginSN outputgetloginsn = null;
            try
            {
                // A parse failure here is caught, logged and recorded, then returned by the code
                // check below.
                outputgetloginsn = JsonConvertUtil.DeserializeObject<OutputForGetLoginSN>(result.ResponseData);
            }
            catch (Exception ex)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                LogTools.SaveLog(string.Format("对接口返回结果【{0}】反序列化失败", result.ResponseData));
            }
            if (output.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
            {
                return output;
            }
            if (outputgetloginsn == null)
            {
                output.ExcuteCode = Enum_ExcuteCode.Fail_Inner_DeSerializeError;
                return output;
            }
            // Returns the server's OutputForGetLoginSN with its own ExcuteCode.
            return outputgetloginsn;
        }

        /// <summary>
        /// Shared by every request builder in this class to make a value safe inside a query
        /// string.
        /// </summary>
        private static string EscapeQueryValue(string sValue)
        {
            // Null and empty both become an empty string, because Uri.EscapeDataString throws on
            // null. Anything else is percent-encoded, for example "a b=c" becomes "a%20b%3Dc".
            return string.IsNullOrEmpty(sValue) ? string.Empty : Uri.EscapeDataString(sValue);
        }
    }
}
