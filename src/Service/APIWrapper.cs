/*
 * Sends each account and data call either to the plain utility classes or to their SSL
 * counterparts. The choice is fixed once, in the constructor, from the API version. Each method
 * passes its arguments on unchanged and returns the callee's output as is. On the SSL route, the
 * data calls also name the handler path they post to. SaveUserSoftAnalsys takes the SSL route
 * whatever the version.
 */
using System.Collections.Generic;
using PrinoVio.APISdk.Model.UCenterOutput;
using PrinoVio.APISdk.ServerAPIV2;
using PrinoVio.APISdk.ServiceAPI;

namespace PrinoVio.Service
{
    /// <summary>
    /// 按APIVersion选择接口:V1_Normal走普通接口,V2_SP和V2_SP_ItemEncrypt走SSL接口
    /// </summary>
    internal class APIWrapper
    {
        /// <summary>
        /// Set once by the constructor; it is false only for V1_Normal.
        /// </summary>
        private readonly bool bUseSSL;

        public APIWrapper(APIVersion eVersion)
        {
            // Any value other than V1_Normal selects SSL, even an integer cast to APIVersion that
            // names no member.
            bUseSSL = eVersion != APIVersion.V1_Normal;
        }

        public OutputForUpdateAPI Login(string sUserName, string sPassword, int iSoftID, string sVersionID)
        {
            return bUseSSL ? AccountValidateUtilForSSL.Login(sUserName, sPassword, iSoftID, sVersionID)
                : AccountValidateUtil.Login(sUserName, sPassword, iSoftID, sVersionID);
        }

        public OutputForCheckOnLine CheckUserOnLine(string sUserName, string sPassword, int iSoftID)
        {
            return bUseSSL ? AccountValidateUtilForSSL.CheckUserOnLine(sUserName, sPassword, iSoftID)
                : AccountValidateUtil.CheckUserOnLine(sUserName, sPassword, iSoftID);
        }

        public OutputForCheckLogin CheckLogin(string sUserName, string sPassword, int iSoftID, string sLoginUID)
        {
            return bUseSSL ? AccountValidateUtilForSSL.CheckLogin(sUserName, sPassword, iSoftID, sLoginUID)
                : AccountValidateUtil.CheckLogin(sUserName, sPassword, iSoftID, sLoginUID);
        }

        public OutputBase LoginOut(string sUserName, string sPassword, int iSoftID, string sLoginUID)
        {
            return bUseSSL ? AccountValidateUtilForSSL.LoginOut(sUserName, sPassword, iSoftID, sLoginUID)
                : AccountValidateUtil.LoginOut(sUserName, sPassword, iSoftID, sLoginUID);
        }

        /// <summary>
        /// The argument order differs between methods: SaveUserData takes the series id first,
        /// while GetUserData and GetSoftData take the user name first. Keep each call matched to
        /// its own signature.
        /// </summary>
        public OutputForSetUserData SaveUserData(int iSoftSeriesID, string sUserName, string sSceneName, string sLoginUID, Dictionary<string, string> dictSoftUserData)
        {
            return bUseSSL ? ServerDataUtilForSSL.SaveUserData("/SSLApi/SetSceneUserData.ashx", iSoftSeriesID, sUserName, sSceneName, sLoginUID, dictSoftUserData)
                : ServerDataUtil.SaveUserData(iSoftSeriesID, sUserName, sSceneName, sLoginUID, dictSoftUserData);
        }

        public OutputForGetUserData GetUserData(string sUserName, string sSceneName, int iSoftSeriesID, string sLoginUID)
        {
            return bUseSSL ? ServerDataUtilForSSL.GetUserData("/SSLApi/GetSceneUserData.ashx", sUserName, sSceneName, iSoftSeriesID, sLoginUID)
                : ServerDataUtil.GetUserData(sUserName, sSceneName, iSoftSeriesID, sLoginUID);
        }

        /// <summary>
        /// The last argument is the login UID; the SSL route posts it to SoftData.ashx.
        /// </summary>
        public OutputForSoftBaseInfo GetSoftData(string sUserName, int iSoftSeriesID, string sLoginUID)
        {
            return bUseSSL ? ServerDataUtilForSSL.GetSoftData("/SSLApi/SoftData.ashx", sUserName, iSoftSeriesID, sLoginUID)
                : ServerDataUtil.GetSoftData(sUserName, iSoftSeriesID, sLoginUID);
        }

        /// <summary>
        /// 只有SSL接口,各版本都走它
        /// </summary>
        public OutputBase SaveUserSoftAnalsys(string sUserName, int iSoftSeriesID, string sAdsContent)
        {
            return ServerDataUtilForSSL.SaveUserSoftAnalsys("/SSLApi/SaveUserSoftAnalsys.ashx", sUserName, iSoftSeriesID, sAdsContent);
        }
    }
}
