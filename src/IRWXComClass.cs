/*
 * Declares the COM-facing contract of the client. IRWXComClass covers start-up with a product id
 * and key, shutdown, per-user and product data calls, and login, check and logout.
 * IRWXComClassEvent lets the host learn why a session ended. Both are IDispatch interfaces with
 * fixed GUIDs, so COM callers bind by name, and the GUIDs must stay unchanged for already
 * registered callers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PrinoVio.Enumeration;
using PrinoVio.Service;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Model.UCenterOutput;

namespace PrinoVio
{
    /// <summary>
    /// Values start at 1, so default(APIVersion), which is 0, matches no member; Init takes one of
    /// these as its last argument.
    /// </summary>
    public enum APIVersion
    {
        V1_Normal = 1,
        V2_SP = 2,
        V2_SP_ItemEncrypt = 3,
    }
    
    /// <summary>
    /// LoginOut takes the same EnumerationOutCauses argument as the LoginOutHandle delegate.
    /// </summary>
    [Guid("CDAD9BC5-1902-4908-A2FD-A5022AACF69A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRWXComClassEvent //com接口
    {
        //客户程序 注销 处理
        void LoginOut(EnumerationOutCauses OutCode);
    }

    [Guid("46075078-1518-40CE-A99C-81000C7FD97E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRWXComClass //com接口
    {
        #region 初始化对象 属性
        string UserName { get; }

        string Password { get; }

        EnumerationUserType UType { get; }       

        DateTime ExpTime { get; }

        EnumerationServerLoc ServiceLoc { get; }
        #endregion

        #region  rwx版本
        /// <summary>
        ///客户机初始化。初始化RGO成功程序才可以正常使用，中间会判断是否连网
        ///启动时会到网络服务器验证软件的有效性及用户。
        /// </summary>
        void Init(string[] StartArgs,
            int SoftID, string sSoftKey, string OEMVersionKey, int TestSeconds, APIVersion vision);

        /// <summary>
        /// 终止登录，结束通讯
        /// </summary>
        void End();

        string GetOEM(string Name);

        #endregion

        #region 帐户中心（UC）操作 2.0版本增加的功能
        OutputForSetUserData SaveUserData(string sSceneName,Dictionary<string, string> dictSoftUserData);
        OutputForGetUserData GetUserData(string sSceneName);
        OutputForGetSoftData GetSoftData();
        OutputBase SaveUserSoftAnalsys(string sUserName, int iSoftSeriesID, string sAdsContent );
        #endregion

        #region 帐户中心（AC）操作 2.0版本增加的功能
        Enum_ExcuteCode Login(string UserName, string Password, int iSoftID, string sVersionID);
        Enum_ExcuteCode Check(string UserName, string Password, int iSoftID, string sLoginUID);
        bool Out(string UserName, string Password, int iSoftID, string sLoginUID);
        #endregion
    }
}
