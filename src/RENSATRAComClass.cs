/*
 * Exposes one COM object that fronts several static services: LoginService holds the session,
 * PCommService the server link, DataService the announcements, ads and OEM lookups, and
 * UserSoftDataService the per-user scene and software data. Init must run before anything else. It
 * records the SoftID and API version, builds the single APIWrapper shared by the login and
 * user-data services, starts every service and hooks LoginService's logout so it can be re-raised
 * to COM clients. Session properties read LoginService.LoginStatus and fall back to fixed values
 * when there is none. Login calls lowercase the user name, while the parameterless Out and the
 * user-data calls reuse the current session's name and LoginUID.
 */
using System.Collections.Generic;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Model;
using PrinoVio.APISdk.Model.UCenterOutput;
using PrinoVio.APISdk.Utils;
using PrinoVio.Enumeration;
using PrinoVio.Service;
using System;

using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrinoVio
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach members only through IRWXComClass, and
    /// ComSourceInterfaces publishes the LoginOut event to COM sinks through IRWXComClassEvent.
    /// </summary>
    [Guid("21208D46-A736-45F9-ACA0-099308F47A66")]
    [ProgId("RENSATRAComClass")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IRWXComClassEvent))]
    public class RENSATRAComClass : IRWXComClass
    {

        /// <summary>
        /// Null until Init runs; the same instance is handed to both UserSoftDataService and
        /// LoginService, so they talk to the server through one wrapper.
        /// </summary>
        private APIWrapper apiWrapper;

        /// <summary>
        /// Kept only so the parameterless Out can log out without the caller passing the soft ID
        /// again.
        /// </summary>
        int initSoftID;

        #region 客户端初始化设置


        /// <summary>
        /// 初始化API组件 
        /// </summary>
        public void Init(string[] StartArgs, int SoftID, string sSoftKey, string OEMVersionKey, int TestSeconds, APIVersion aVersion)
        {
            LogTools.SaveLog(string.Format("已启动PrinoVio V{0}", "20180209v1-sp"));

            initSoftID = SoftID;
            // Stored before the services start; GetItemValue reads it later to decide whether item
            // values must be decoded.
            apiVersion = aVersion;
            apiWrapper = new APIWrapper(aVersion);
            // These calls need the wrapper built on the line above, so they must stay after it.
            UserSoftDataService.InitService(SoftID, apiWrapper);
            PCommService.InitService(StartArgs, TestSeconds);
            LoginService.InitService(TestSeconds, apiWrapper);
            // Re-raises LoginService's logout through this object's LoginOut event; End removes
            // the same handler.
            LoginService.LoginOut += LoginService_LoginOut;
            DataService.InitService(SoftID, OEMVersionKey, sSoftKey);
        }

        /// <summary>
        /// Removes the logout handler before LoginService.EndService. Any logout that service
        /// reports while stopping therefore never reaches COM clients.
        /// </summary>
        public void End()
        {
            DataService.EndService();
            LoginService.LoginOut -= LoginService_LoginOut;
            LoginService.EndService();
            PCommService.EndService();
        }

        #endregion 客户端初始化设置

        #region 属性

        /// <summary>
        /// Defaults to V1_Normal, so GetItemValue returns its input unchanged if it is called
        /// before Init.
        /// </summary>
        APIVersion apiVersion = APIVersion.V1_Normal;






        /// <summary>
        /// Like the session properties after it, returns an empty string while
        /// LoginService.LoginStatus is null, which is the case before any successful login.
        /// </summary>
        public string UserName
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.UserName;
                else
                    return "";
            }

        }
        public string Password
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.Password;
                else
                    return "";
            }

        }


        public string AgentID
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.AgentID;
                else
                    return "";
            }

        }




        /// <summary>
        /// 软件状态: 0表示未订购 1表示已订购
        /// </summary>
        public string SubscribeStatus
        {
            get
            {
                // With no login status the result is "-1", a third value beside the documented 0
                // and 1, so callers can tell "unknown" from "not subscribed".
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.SubscribeStatus;
                else
                    return "-1";
            }

        }

        public string LoginUID
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.LoginUID;
                else
                    return "";
            }
        }


        public string SqueezedByOtherRemark
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.SqueezedByOtherRemark;
                else
                    return "";
            }
        }

        public string VerifyCode
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.VerifyCode;
                else
                    return "";
            }
        }

        public string TokenKey
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.TokenKey;
                else
                    return "";
            }
        }

        /// <summary>
        /// 序列ID
        /// </summary>
        public string SeriesInnerID
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.SeriesInnerID;
                else
                    return "";
            }
        }

        /// <summary>
        /// 上次登录IP
        /// </summary>
        public string LastLoginIP
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.LastLoginIP;
                else
                    return "";
            }
        }


        /// <summary>
        /// 上次登录时间
        /// </summary>
        public string LastLoginTime
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.LastLoginTime;
                else
                    return "";
            }
        }

        public string PreSaleLinkInfo
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.PreSaleLinkInfo;
                else
                    return "";
            }
        }

        public string CustomServiceLinkInfo
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.CustomServiceLinkInfo;
                else
                    return "";
            }
        }

        /// <summary>
        ///获取 本轮调用UCenter服务端 返回的设备码
        /// </summary>
        public string RspDeviceCode
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.RespDeviceCode;
                else
                    return "";
            }
        }

        /// <summary>
        /// 获取 本轮调用UCenter服务端 返回指令的时间
        /// </summary>
        public string RespTime
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.RespTime;
                else
                    return "";
            }
        }


        public string Description
        {
            get
            {
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.Description;
                else
                    return "";
            }
        }


        public EnumerationUserType UType
        {
            get
            {
                // With no session the user is reported as Test rather than as an error.
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.UserType;
                else
                    return EnumerationUserType.Test;
            }
        }

        public DateTime ExpTime
        {
            get
            {
                // With no session a fixed fallback timestamp is built on every read, so callers
                // should compare against it rather than treat it as a real expiry.
                if (LoginService.LoginStatus != null)
                    return LoginService.LoginStatus.ExpTime;
                else
                    return new DateTime(1970, 01, 01, 8, 0, 0);
            }
        }

        public EnumerationServerLoc ServiceLoc
        {
            get
            {
                // PCommService.ServerLoc is reported only while logged in; otherwise Remote is
                // returned whatever PCommService holds.
                if (LoginService.LoginStatus != null)
                    return PCommService.ServerLoc;
                else
                    return EnumerationServerLoc.Remote;
            }
        }

        /// <summary>
        /// 获取首页需要弹出的公告列表
        /// </summary>
        public List<AnnounceItem> Announce_Pop
        {
            get
            {
                // The announcement and ad properties skip the login check and read DataService
                // directly, so their contents depend only on DataService having been started by
                // Init.
                return DataService.Announces_Pop;
            }
        }

        /// <summary>
        /// 获取首页不需要弹出的公告列表
        /// </summary>
        public List<AnnounceItem> Announces_NoPop
        {
            get
            {
                return DataService.Announces_NoPop;
            }
        }

        /// <summary>
        /// 获取广告数据列表
        /// </summary>
        public List<AdInfo> AdInfoList
        {
            get
            {
                return DataService.AdInfoList;
            }
        }

        public bool EnableWeixinYXDXSpread
        {
            get
            {
                // The property name EnableWeixinYXDXSpread maps onto DataService's
                // EnableWeiXinSpread flag.
                return DataService.EnableWeiXinSpread;
            }
        }
        #endregion 属性

        #region 事件

        /// <summary>
        /// Raised only from LoginService_LoginOut, carrying the cause LoginService reported.
        /// </summary>
        public event LoginOutHandle LoginOut;

        #endregion 事件

        #region 登录相关

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="Password">密码</param>
        /// <param name="iSoftID">软件ID</param>
        /// <param name="sVersionID">软件版本ID</param>
        public Enum_ExcuteCode Login(string UserName, string Password, int iSoftID, string sVersionID)
        {
            // The name is lowercased so that, for example, "Alice" and "alice" reach LoginService
            // as the same user; the password is passed unchanged. A null user name throws here
            // before any service call.
            return LoginService.Login(UserName.ToLower(), Password, iSoftID, sVersionID);
        }

        /// <summary>
        /// 验证用户是否处于登录状态
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="Password">密码</param>
        /// <param name="iSoftID">软件ID</param>
        /// <param name="sLoginUID">登录UID</param>
        /// <returns>区分 服务器调用不成功/被他处登录/未登录/登录有效</returns>
        public Enum_ExcuteCode Check(string UserName, string Password, int iSoftID, string sLoginUID)
        {
            // Uses the same lowercasing as Login, so a check matches the session created by a
            // login with any letter case.
            return LoginService.Check(UserName.ToLower(), Password, iSoftID, sLoginUID);
        }


        public Enum_ExcuteCode CheckUserOnline(string UserName, string Password, int iSoftID)
        {
            // Unlike Check, this needs no LoginUID and asks only whether the user is online.
            return LoginService.CheckUserOnLine(UserName.ToLower(), Password, iSoftID);

        }

        /// <summary>
        /// 退出
        /// </summary>
        public bool Out(string UserName, string Password, int iSoftID, string sLoginUID)
        {
            // Lowercases the name like Login and returns LoginService's success flag.
            return LoginService.Out(UserName.ToLower(), Password, iSoftID, sLoginUID);
        }

        public void Out()
        {
            // Uses the current session's values and the SoftID given to Init. Before any login
            // these are empty strings, and LoginService's result is discarded.
            LoginService.Out(UserName, Password, initSoftID, LoginUID);
        }
        /// <summary>
        /// 获取邀请人
        /// </summary>
        public string GetOEM(string Name)
        {
            // Pure pass-through to DataService, which Init configured with the SoftID, OEM key and
            // soft key.
            return DataService.GetOEM(Name);
        }

        public string GetItemValue(string sItemValue)
        {

            // Only V2_SP_ItemEncrypt decodes through SSLAPICore. Under V1_Normal an input such as
            // "abc" is returned as "abc".
            if (apiVersion == APIVersion.V2_SP_ItemEncrypt)
            {
                return PrinoVio.APISdk.ServerAPIV2.SSLCore.SSLAPICore.GetItemValue(sItemValue);
            }
            return sItemValue;
        }

        #endregion 登录相关

        #region 私有方法
        private void LoginService_LoginOut(EnumerationOutCauses OutCauses)
        {
            // The null check skips raising when no handler has subscribed to LoginOut.
            if (LoginOut != null)
                LoginOut(OutCauses);
        }


        #endregion 私有方法

        #region 用户软件数据

        /// <summary>
        /// 用户软件扩展数据保存
        /// </summary>
        /// <param name="sSceneName">场景名</param>
        /// <param name="dictSoftUserData">待存储的数据</param>
        public OutputForSetUserData SaveUserData(string sSceneName, Dictionary<string, string> dictSoftUserData)
        {
            // Takes the soft ID from UserSoftDataService, which Init set, and the user name and
            // LoginUID from the session, which are empty when nobody is logged in. Note the
            // argument order differs from GetUserData.
            return UserSoftDataService.SetUserData(UserSoftDataService.SoftID, UserName, sSceneName, LoginUID, dictSoftUserData);
        }

        /// <summary>
        /// 用户软件扩展数据获取
        /// </summary>
        /// <param name="sSceneName">场景名</param>
        public OutputForGetUserData GetUserData(string sSceneName)
        {
            // Arguments run user name, scene, soft ID, then LoginUID, unlike SetUserData's soft ID
            // first.
            return UserSoftDataService.GetUserData(UserName, sSceneName, UserSoftDataService.SoftID, LoginUID);
        }

        /// <summary>
        /// 获取软件参数数据
        /// </summary>
        public OutputForGetSoftData GetSoftData()
        {
            // Converts the service's attribute list into a key/value dictionary, reporting a
            // distinct ExcuteCode for each way that can fail.
            OutputForSoftBaseInfo rtv = UserSoftDataService.GetSoftData(UserName, LoginUID, UserSoftDataService.SoftID);

            OutputForGetSoftData otpt = new OutputForGetSoftData();
            // A null reply is reported as Fail_Inner_Exception with a fixed description, since
            // there is no service code to pass on.
            if (rtv == null)
            {
                otpt.Description = "get data failure";
                otpt.ExcuteCode = Enum_ExcuteCode.Fail_Inner_Exception;
                return otpt;
            }

            // A service failure code is copied as is, and Description is left unset.
            if (rtv.ExcuteCode != Enum_ExcuteCode.Success)
            {
                otpt.ExcuteCode = rtv.ExcuteCode;
                return otpt;
            }

            // A successful reply with no attributes still counts as a failure,
            // Fail_Business_DataIsNotFound, so callers never get Success with an empty dictionary.
            if (rtv.listSoftAttr == null || rtv.listSoftAttr.Count == 0)
            {
                otpt.ExcuteCode = Enum_ExcuteCode.Fail_Business_DataIsNotFound;
                return otpt;
            }

            for (int i = 0; i < rtv.listSoftAttr.Count; i++)
            {
                // Indexer assignment means a repeated key keeps the last value; the pairs
                // ("a","1") then ("a","2") leave "a" mapped to "2".
                otpt.SoftData[rtv.listSoftAttr[i].dKey] = rtv.listSoftAttr[i].dValue;
            }
            otpt.ExcuteCode = Enum_ExcuteCode.Success;
            return otpt;
        }



        /// <param name="sUserName">软件用户名</param>
        /// <param name="iSoftSeriesID">软件序列ID，当获取指定软件版本的时候需要传进来；如果想获取当前软件最新版本需传入默认值0</param>
        /// <param name="sAdsContent">写入内容.首先登录客户端在需要终端变量adsid.需要记录的活动ID</param>
        public OutputBase SaveUserSoftAnalsys(string sUserName, int iSoftSeriesID, string sAdsContent)
        {
            // Sends the logged-in session's UserName, together with the series ID and content, to
            // UserSoftDataService.
            return UserSoftDataService.SaveUserSoftAnalsys(UserName, iSoftSeriesID, sAdsContent);
        }
        #endregion 用户软件数据结束


    }
}
