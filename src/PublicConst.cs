/*
 * Decides which of two configured API domains requests go to, through one static flag shared by
 * every caller in the process. Each call reads the domains from configuration again, with trailing
 * slashes trimmed. An empty backup setting falls back to the main domain, so switching to the
 * backup then changes nothing.
 */
using PrinoVio.APISdk.Utils;

namespace PrinoVio
{
    /// <summary>
    /// 接口域名:主域名取自配置apidomain,备用域名取自apidomain_backup(为空时用主域名)
    /// </summary>
    public static class PublicConst
    {
        /// <summary>
        /// Starts on the main domain; SetAPIDomin is the only writer.
        /// </summary>
        private static bool _useMainDomain = true;

        private static string GetMainDomainUrl()
        {
            return GlobalConfig.GetAppSetting("apidomain").TrimEnd('/');
        }

        private static string GetBackupDomainUrl()
        {
            string sBackup = GlobalConfig.GetAppSetting("apidomain_backup").TrimEnd('/');
            return string.IsNullOrEmpty(sBackup) ? GetMainDomainUrl() : sBackup;
        }

        /// <summary>
        /// 当前使用的接口域名
        /// </summary>
        public static string GetHostDomainUrl()
        {
            return _useMainDomain ? GetMainDomainUrl() : GetBackupDomainUrl();
        }

        /// <summary>
        /// 当前域名在前,另一个域名在后,各自加上相对地址
        /// </summary>
        public static string[] GetHostDomainUrlArray(string sRelativeUrl)
        {
            string sCurrent = GetHostDomainUrl();
            string sOther = _useMainDomain ? GetBackupDomainUrl() : GetMainDomainUrl();
            if (sOther == sCurrent)
            {
                return new string[] { sCurrent + sRelativeUrl };
            }
            return new string[] { sCurrent + sRelativeUrl, sOther + sRelativeUrl };
        }

        /// <summary>
        /// 切换接口域名:true用主域名,false用备用域名
        /// </summary>
        public static void SetAPIDomin(bool bUseMainDomain)
        {
            _useMainDomain = bUseMainDomain;
        }

        /// <summary>
        /// 返回内容是否为CDN等其他平台的错误页,而不是接口输出
        /// </summary>
        public static bool IsOtherPlatformError(string sResponseData)
        {
            // Any non-empty response that contains the marker text anywhere counts as a foreign
            // error page.
            return !string.IsNullOrEmpty(sResponseData) && sResponseData.IndexOf("云加速") > -1;
        }
    }
}
