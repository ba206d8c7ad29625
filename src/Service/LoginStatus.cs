/*
 * Holds the fields of one login session, which LoginService keeps as a single shared instance and
 * updates after login and check calls.
 */
using System;
using PrinoVio.Enumeration;

namespace PrinoVio.Service
{
    internal class LoginStatus
    {
        public string UserName = "";
        public string Password = "";
        public EnumerationUserType UserType = EnumerationUserType.Test;
        /// <summary>
        /// MinValue until a login sets it. The expiry loop compares this value with the local clock
        /// every second.
        /// </summary>
        public DateTime ExpTime = DateTime.MinValue;
        public int SoftID = -1;
        public string SubscribeStatus = "-1";
        public string VerifyCode = "";
        public string TokenKey = "";
        public string LoginUID = "";
        public string AgentID = "0";
        public string SeriesInnerID = "";
        public string SqueezedByOtherRemark = "";
        public string LastLoginIP = "";
        public string LastLoginTime = "";
        public string PreSaleLinkInfo = "";
        public string CustomServiceLinkInfo = "";
        public string RespDeviceCode = "";
        public string RespTime = "";
        public string Description = "";
    }
}
