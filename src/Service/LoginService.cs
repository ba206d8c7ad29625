/*
 * Keeps one process-wide login session through the APIWrapper that InitService stores for the
 * other methods to call. Login validates its input, calls the remote login, fills the shared
 * LoginStatus and starts two background loops. One loop compares ExpTime with the local clock
 * every second. The other calls Check every minute and raises LoginOut when the account is
 * rejected, squeezed out or expired, or when the network fails too often. Out stops the minute
 * loop through b_AllowRunCheckLogin, and EndService aborts the loops and sends a logout when
 * PCommService.ServerLoc is Remote.
 */
using System;
using System.Threading;
using System.Net;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Model.UCenterOutput;
using PrinoVio.APISdk.ServiceAPI;
using PrinoVio.APISdk.Utils;
using PrinoVio.Enumeration;
using PrinoVio.APISdk;

namespace PrinoVio.Service
{
    /// <summary>
    /// 登陆/验证
    /// </summary>
    internal static class LoginService
    {
        private static int _TestSeconds = 600;
        /// <summary>
        /// This single instance is never replaced. Login, Check and CheckWeiXinSubscribe results
        /// overwrite its fields, so readers of LoginStatus always see the latest session.
        /// </summary>
        private static LoginStatus _LoginStatus = new LoginStatus();

        #region 在线保持

        /// <summary>
        /// Each IsRun flag is set when its thread body starts and cleared in that body's finally
        /// block. EndService aborts a thread only while its flag is true.
        /// </summary>
        private static bool m_CheckExpTimeIsRun = false;
        private static bool m_CheckOnlineIsRun = false;
        private static bool m_CheckOnlineIsRun_L = false;
        private static Thread m_CheckExpTimeThread = null;
        private static Thread m_CheckOnlineThread = null;
        private static Thread m_CheckOnlineThread_L = null;
        /// <summary>
        /// Login sets this to true before starting the online loop, and a successful Out sets it to
        /// false. The loop sees the change only when it next wakes, up to 60 seconds later.
        /// </summary>
        private static bool b_AllowRunCheckLogin = true;
        #endregion

        //账号退出事件
        public static event LoginOutHandle LoginOut;
        public static LoginStatus LoginStatus { get { return _LoginStatus; } }
        private static APIWrapper apiWrapper = null;

        /// <summary>
        /// This is only called from the two check loops, so subscribers run on a background thread,
        /// not on the UI thread.
        /// </summary>
        private static void OnLoginOut(EnumerationOutCauses OutCode)
        {
            if (LoginOut != null)
            {
                LoginOut(OutCode);
            }
        }

        public static void InitService(int TestSeconds, APIWrapper eAPIWrapper)
        {
            _TestSeconds = TestSeconds;

            apiWrapper = eAPIWrapper;
        }

        /// <summary>
        /// The steps run in order: abort the expiry loop, abort the online loop and then send a
        /// remote logout with the stored credentials, then abort the third thread. Nothing happens
        /// unless the server location is Remote.
        /// </summary>
        public static void EndService()
        {
            if (PCommService.ServerLoc == EnumerationServerLoc.Remote)
            {
                if (m_CheckExpTimeThread != null && m_CheckExpTimeIsRun)
                {
                    m_CheckExpTimeThread.Abort();
                }
                if (m_CheckOnlineThread != null && m_CheckOnlineIsRun)
                {
                    m_CheckOnlineThread.Abort();
                    LoginService.Out(_LoginStatus.UserName, _LoginStatus.Password, 
                         _LoginStatus.SoftID, _LoginStatus.LoginUID); //发送退出远程登陆消息	
                }
                if (m_CheckOnlineThread_L != null && m_CheckOnlineIsRun_L)
                {
                    m_CheckOnlineThread_L.Abort();
                }
            }
        }

        /// <summary>
        /// The user name is checked before the password. A null or empty value returns
        /// SomeParamsIsNotFound, and a value over 32 characters returns ParamsIsError, both without
        /// any network call. A 33-character name, for example, fails immediately.
        /// </summary>
        public static Enum_ExcuteCode Login(string UserName, string Password, int iSoftID, string sVersionID)
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return Enum_ExcuteCode.Fail_Params_SomeParamsIsNotFound;
            }
            if (UserName.Length > 32)
            {
                return Enum_ExcuteCode.Fail_Params_ParamsIsError;
            }
            if (string.IsNullOrEmpty(Password))
            {
                return Enum_ExcuteCode.Fail_Params_SomeParamsIsNotFound;
            }
            if (Password.Length > 32)
            {
                return Enum_ExcuteCode.Fail_Params_ParamsIsError;
            }

            string errMsg = "";
            try
            {
                OutputForUpdateAPI result = apiWrapper.Login(UserName, Password, iSoftID,sVersionID);

                // On a server-side failure, the contact links and description are still copied
                // into LoginStatus, so they can be read even though the login failed.
                if (result.ExcuteCode != Enum_ExcuteCode.Success)
                {
                    _LoginStatus.PreSaleLinkInfo = result.PreSaleLinkInfo;
                    _LoginStatus.CustomServiceLinkInfo = result.CustomServiceLinkInfo;
                    _LoginStatus.Description = result.Description;
                    return result.ExcuteCode;
                }

                // SoftPerm is keyed by the soft ID as a decimal string, so an iSoftID of 12 needs
                // the key "12".
                if (result.SoftPerm == null || !result.SoftPerm.ContainsKey(iSoftID.ToString()))
                {
                    return Enum_ExcuteCode.Fail_Inner_NotFoundExpectedDataItemInResultData;
                }

                DateTime dExpiryTime;
                DateTime dWtl;
                DateTime dStrTime;
                // An unparsable expiry becomes MinValue. The user is then never VIP, and the
                // expiry loop raises TimeEnd on its first pass.
                try
                {
                    dExpiryTime = DateTime.Parse(result.SoftPerm[iSoftID.ToString()].ExpiryTime);
                }
                catch
                {
                    dExpiryTime = DateTime.MinValue;
                }

                try
                {
                    // "0" maps to MinValue, and other text is parsed as a date. A parse failure
                    // maps to MaxValue and is logged below.
                    if (result.SoftPerm[iSoftID.ToString()].WhetherLogin == "0")
                    {
                        dWtl = DateTime.MinValue;
                    }
                    else
                    {
                        dWtl = Convert.ToDateTime(result.SoftPerm[iSoftID.ToString()].WhetherLogin);
                    }
                }
                catch (Exception eee)
                {
                    LogTools.SaveLog(string.Format("获取WTL失败:{0}", eee.Message));
                    dWtl = DateTime.MaxValue;
                }

                if (dWtl == DateTime.MaxValue)
                {
                    LogTools.SaveLog(string.Format("接口获取LCTime失败，值={0}", dWtl));
                }

                try
                {
                    // If the server time cannot be parsed, the local clock is used for the VIP
                    // comparison.
                    dStrTime = Convert.ToDateTime(result.ServerTime);
                }
                catch
                {
                    dStrTime = DateTime.Now;
                    LogTools.SaveLog(string.Format("接口获取STTime失败，值={0}", dStrTime));
                }

                // The lowercased name and the raw password stored here are what Check, Out and
                // EndService send later.
                _LoginStatus.UserName = UserName.ToLower();
                _LoginStatus.Password = Password;
                _LoginStatus.SoftID = iSoftID;
                _LoginStatus.LoginUID = result.LoginUID;

                _LoginStatus.AgentID = result.AgentID;
                _LoginStatus.SeriesInnerID = result.SoftPerm[iSoftID.ToString()].SeriesInnerID;
                _LoginStatus.LastLoginIP = result.LastLoginIP;
                _LoginStatus.LastLoginTime = result.LastLoginTime;
                _LoginStatus.PreSaleLinkInfo = result.PreSaleLinkInfo;
                _LoginStatus.CustomServiceLinkInfo = result.CustomServiceLinkInfo;
                _LoginStatus.RespDeviceCode = result.RespDeviceCode;
                _LoginStatus.RespTime = result.RespTime;
                _LoginStatus.Description = result.Description;

                // Example: ProUser "1" with an expiry one day after the server time gives VIP.
                // ProUser "1" with an expiry already past, or ProUser "0", gives User. ExpTime is
                // stored in both cases.
                if (result.SoftPerm[iSoftID.ToString()].ProUser == "1" && dExpiryTime > dStrTime)
                {
                    _LoginStatus.UserType = EnumerationUserType.VIP;
                    _LoginStatus.ExpTime = dExpiryTime;
                }
                else
                {
                    _LoginStatus.ExpTime = dExpiryTime;
                    _LoginStatus.UserType = EnumerationUserType.User;
                }

                // This is reset before the loop starts, so a stop requested by an earlier Out does
                // not end the new loop at once.
                LoginService.b_AllowRunCheckLogin = true;

                // Both loops are background threads, so they do not keep the process alive.
                // TrySetApartmentState must come before Start to take effect.
                m_CheckExpTimeThread = new Thread(new ThreadStart(CheckExpTimeFunc));
                m_CheckExpTimeThread.IsBackground = true;
                m_CheckExpTimeThread.TrySetApartmentState(ApartmentState.STA);
                m_CheckExpTimeThread.Start();
                m_CheckOnlineThread = new Thread(new ThreadStart(CheckOnlineFunc));
                m_CheckOnlineThread.IsBackground = true;
                m_CheckOnlineThread.TrySetApartmentState(ApartmentState.STA);
                m_CheckOnlineThread.Start();

                // Marking the location Remote is what lets EndService stop these loops and send
                // the logout.
                PCommService.ServerLoc = EnumerationServerLoc.Remote;
                LoginService.LoginStatus.TokenKey = result.Tokenkey;

                // The WeChat lookup uses identity type 2 (account). It depends on DataService
                // having loaded its module settings; the switch defaults to on.
                if (DataService.EnableWeiXinSpread)
                {
                    OutputForWeiXinSubcribeStatu weiXinStatus = CheckWeiXinSubscribe(_LoginStatus.UserName, 2);
                    _LoginStatus.SubscribeStatus = weiXinStatus.SubScribeStatus.ToString();
                    _LoginStatus.VerifyCode = weiXinStatus.VeryfyCode;
                }

                return Enum_ExcuteCode.Success;

            }
            catch (System.Net.WebException ex)
            {
                errMsg = string.Format("login失败(1)，异常信息:{0},调试信息={1}", ex.Message, ex.StackTrace);
                LogTools.SaveLog(errMsg);
                // A timeout returns at once. Other web errors fall through to the message
                // classification below.
                if (ex.Status == WebExceptionStatus.Timeout)
                {
                    return Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
            }
            catch (Exception ex)
            {
                errMsg = string.Format("login失败(2)，异常信息:{0},调试信息={1}", ex.Message, ex.StackTrace);
                LogTools.SaveLog(errMsg);
            }

            // StringContains needs every listed word, ignoring case. A message such as "Could not
            // load file or assembly 'System.Web'" contains load, file, assembly and system, so it
            // maps to NotFoundDoNet4. Messages matching no branch return UnExpectException.
            if (!string.IsNullOrEmpty(errMsg))
            {
                if (StringUtils.StringContains(errMsg, new string[] { "load", "file", "assembly", "system" }))
                {
                    return Enum_ExcuteCode.Fail_Inner_NotFoundDoNet4;
                }
                else if (StringUtils.StringContains(errMsg, new string[] { "system.web" }))
                {
                    return Enum_ExcuteCode.Fail_Inner_NotFoundDoNet4;
                }
                else if (StringUtils.StringContains(errMsg, new string[] { "未能加载文件或程序集" }))
                {
                    return Enum_ExcuteCode.Fail_Inner_NotFoundDoNet4;
                }
                else if (StringUtils.StringContains(errMsg, new string[] { "msscriptcontrol" }))
                {
                    return Enum_ExcuteCode.Fail_Inner_MsscriptError;
                }
            }

            return Enum_ExcuteCode.Fail_Other_UnExpectException;
        }

        /// <summary>
        /// The API code is passed through. A WebException is logged and mapped to
        /// Fail_Inner_Exception, and any other exception maps to Fail_Client_RequestAPIException.
        /// </summary>
        public static Enum_ExcuteCode CheckUserOnLine(string UserName, string Password, int iSoftID)
        {
            try
            {
                OutputForCheckOnLine result = apiWrapper.CheckUserOnLine(UserName, Password, iSoftID);

                return result.ExcuteCode;
            }
            catch (WebException ee)
            {
                LogTools.SaveLog(string.Format("CUO异常,异常消息={0},调试={1}", ee.Message, ee.StackTrace));
                return Enum_ExcuteCode.Fail_Inner_Exception;
            }
            catch
            {
                return Enum_ExcuteCode.Fail_Client_RequestAPIException;
            }
        }

        /// <summary>
        /// A squeezed-out result stores the server's remark, or its description when the remark is
        /// empty, for display. Exceptions map to timeout or request-exception codes, which
        /// CheckOnlineFunc counts as network trouble.
        /// </summary>
        public static Enum_ExcuteCode Check(string UserName, string Password, int iSoftID, string sLoginUID)
        {
            try
            {
                OutputForCheckLogin result = apiWrapper.CheckLogin(UserName, Password, iSoftID, sLoginUID);

                if (result.ExcuteCode == Enum_ExcuteCode.Fail_Account_SqueezedByOtherUser)
                {
                    _LoginStatus.SqueezedByOtherRemark = result.Remark;
                    if (string.IsNullOrEmpty(_LoginStatus.SqueezedByOtherRemark))
                    {
                        _LoginStatus.SqueezedByOtherRemark = result.Description;
                    }
                }

                return result.ExcuteCode;
            }
            catch (WebException ee)
            {
                LogTools.SaveLog(string.Format("CK异常,异常消息={0},调试={1}", ee.Message, ee.StackTrace));
                if (ee.Status == WebExceptionStatus.Timeout)
                {
                    return Enum_ExcuteCode.Fail_Client_RequestAPITimeOut;
                }
                return Enum_ExcuteCode.Fail_Client_RequestAPIException;
            }
            catch
            {
                return Enum_ExcuteCode.Fail_Client_RequestAPIException;
            }
        }

        /// <summary>
        /// Success stops the online loop and returns true. A server error is logged and returns
        /// false. A WebException returns true, and any other exception returns false.
        /// </summary>
        public static bool Out(string UserName, string Password, int iSoftID, string sLoginUID)
        {
            try
            {
                OutputBase result = apiWrapper.LoginOut(UserName, Password, iSoftID, sLoginUID);

                if (result.ExcuteCode == Enum_ExcuteCode.Success)
                {
                    LoginService.b_AllowRunCheckLogin = false;
                    return true;
                }

                LogTools.SaveLog(string.Format("LO异常,错误码={0}", result.ExcuteCode));
                return false;
            }
            catch (WebException)
            {
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static OutputForWeiXinSubcribeStatu CheckWeiXinSubscribe(string sUserName, int iIdentityType)
        {
            // This default, with status -1, an empty code and RequestAPIException, is returned for
            // an empty user name, for identity types other than 1 or 2, and on any exception.
            OutputForWeiXinSubcribeStatu api_Result = new OutputForWeiXinSubcribeStatu { VeryfyCode = "", SubScribeStatus = -1, ExcuteCode = Enum_ExcuteCode.Fail_Client_RequestAPIException };

            try
            {
                if (string.IsNullOrEmpty(sUserName))
                {
                    return api_Result;
                }

                if (iIdentityType == 1)
                {
                    //设备
                    api_Result = PrinoVio.APISdk.ServiceAPI.WeiXinAPIUtil.GetDeviceWeiXinSubscribeStatus();
                }
                else if (iIdentityType == 2)
                {
                    //账号
                    api_Result = PrinoVio.APISdk.ServiceAPI.WeiXinAPIUtil.GetUserWeiXinSubscribeStatus(sUserName);
                }

                return api_Result;
            }
            catch (WebException ee)
            {
                LogTools.SaveLog(string.Format("CWSS异常,异常消息={0},调试={1}", ee.Message, ee.StackTrace));
                return api_Result;
            }
            catch
            {
                return api_Result;
            }
        }

        #region 周期检测线程

        /// <summary>
        /// The local clock is compared with ExpTime once per second. The loop keeps going after
        /// raising TimeEnd, so subscribers get the event every second while the time stays past
        /// ExpTime. It ends only when the thread is aborted.
        /// </summary>
        private static void CheckExpTimeFunc()
        {
            try
            {
                m_CheckExpTimeIsRun = true;
                while (true)
                {
                    if (DateTime.Now > LoginService._LoginStatus.ExpTime)
                    {
                        LoginService.OnLoginOut(EnumerationOutCauses.TimeEnd);
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                return;
            }
            finally
            {
                m_CheckExpTimeIsRun = false;
            }
        }

        /// <summary>
        /// The first check runs as soon as Login starts the thread. After that, one check runs
        /// every 60 seconds until a logout cause is found or b_AllowRunCheckLogin becomes false.
        /// </summary>
        private static void CheckOnlineFunc()
        {
            int dangeCount = 0;	        //一种危险(网络不正常或其它意想不到的),客户端连续出现了多次情况，则判为退出
            try
            {
                dangeCount = 0;
                m_CheckOnlineIsRun = true;
                while (true)
                {
                    if (!b_AllowRunCheckLogin)
                    {
                        break;
                    }
                    Enum_ExcuteCode result = LoginService.Check(_LoginStatus.UserName, _LoginStatus.Password, _LoginStatus.SoftID, _LoginStatus.LoginUID);
                    // Only Success resets the counter. Results outside the listed cases neither
                    // reset nor increase it.
                    if (result == Enum_ExcuteCode.Success)
                    {
                        dangeCount = 0;
                    }
                    if (result == Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure)
                    {
                        LoginService.OnLoginOut(EnumerationOutCauses.UserNameOrPasswordError);
                        break;
                    }
                    if (result == Enum_ExcuteCode.Fail_Account_SqueezedByOtherUser)
                    {
                        LoginService.OnLoginOut(EnumerationOutCauses.SqueezedByOtherUser);
                        break;
                    }
                    if (result == Enum_ExcuteCode.Fail_Account_VipIsOutofDate)
                    {
                        LoginService.OnLoginOut(EnumerationOutCauses.IsOutOfTestTime);
                        break;
                    }
                    if (result == Enum_ExcuteCode.Fail_Inner_DeSerializeError
                        || result == Enum_ExcuteCode.Fail_Client_RequestAPIException
                        || result == Enum_ExcuteCode.Fail_Client_RequestAPITimeOut
                        || result == Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError)
                    {
                        // The counter is tested before it is incremented. Seven network failures
                        // without a success raise it to 7, and the eighth raises DataIsError,
                        // about seven minutes after the first failure.
                        if (dangeCount > 6) //发生危险多次，则判其为退出
                        {
                            LoginService.OnLoginOut(EnumerationOutCauses.DataIsError);
                            break;
                        }
                        dangeCount++;

                    }
                    Thread.Sleep(60000);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                return;
            }
            finally
            {
                m_CheckOnlineIsRun = false;
            }
        }
        #endregion
    }
}
