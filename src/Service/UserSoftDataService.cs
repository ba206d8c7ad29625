/*
 * Forwards user-data, software-data and analytics calls to the APIWrapper given to InitService.
 * InitService must run first, because every method dereferences apiWrapper. The stored soft ID is
 * only exposed through SoftID and is not passed to these calls.
 */
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Model.UCenterOutput;
using PrinoVio.APISdk.Utils;
using System.Collections.Generic;

namespace PrinoVio.Service
{
    internal static class UserSoftDataService
    {
        private static APIWrapper apiWrapper = null;
        private static int _softID=-1;

        public static int SoftID
        {
            get { return UserSoftDataService._softID; }
        }

        public static void InitService(int iSoftID, APIWrapper eWrapper)
        {
            _softID = iSoftID;
            apiWrapper = eWrapper;
        }

        public static OutputForSetUserData SetUserData(int iSoftSeriesID, string sUserName, string sSceneName, string sLoginUID, Dictionary<string, string> dictSoftUserData)
        {
            return apiWrapper.SaveUserData(iSoftSeriesID, sUserName, sSceneName, sLoginUID, dictSoftUserData);
        }

        public static OutputForGetUserData GetUserData(string sUserName, string sSceneName, int iSoftSeriesID, string sLoginUID)
        {
            return apiWrapper.GetUserData(sUserName,sSceneName,iSoftSeriesID,sLoginUID);
        }

        public static OutputForSoftBaseInfo GetSoftData(string sUserName,string sLoginUID, int iSoftSeriesID)
        {
            // The wrapper takes the series ID before the login UID, so the arguments are reordered
            // here relative to this method's own parameters.
            return apiWrapper.GetSoftData(sUserName, iSoftSeriesID,  sLoginUID);
        }

        public static OutputBase SaveUserSoftAnalsys(string sUserName, int iSoftSeriesID, string sAdsContent)
        {
            return apiWrapper.SaveUserSoftAnalsys(sUserName, iSoftSeriesID, sAdsContent);
        }
    }
}
