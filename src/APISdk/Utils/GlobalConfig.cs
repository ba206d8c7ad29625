/*
 * Reads values from the application's appSettings section. Missing keys and empty key names both
 * come back as string.Empty rather than null. Small helpers expose the request encoding settings.
 */
using System;
using System.Configuration;

namespace PrinoVio.APISdk.Utils
{
    /// <summary>
    /// 读取客户端系统参数配置
    /// </summary>
    public class GlobalConfig
    {
        /// <summary>
        /// 读取系统配置信息
        /// </summary>
        /// <param name="sKey">系统配置KEY，为空时，返回string.Empty</param>
        /// <returns></returns>
        public static string GetAppSetting(string sKey) 
        {
            // An empty key returns early, before the configuration lookup runs.
            if (string.IsNullOrEmpty(sKey))
            {
                return string.Empty;
            }

            // The null check means callers never receive null. An absent key and an empty value
            // both look like string.Empty.
            if (ConfigurationManager.AppSettings[sKey] == null)
            {
                return string.Empty;
            }

            string sValue = string.Empty;
         
            try
            {
                sValue = ConfigurationManager.AppSettings[sKey];
                
            }
            catch (Exception)
            {
            }

            return sValue;
        }

        #region 公共常用方法

        /// <summary>
        /// 是否启用base64编码
        /// </summary>
        /// <returns></returns>
        public static bool IsBase64()
        {
            // The comparison is exact and case-sensitive, so "Base64" in the configuration does
            // not turn Base64 on.
            if (GlobalConfig.GetAppSetting("request_encode") == "base64")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取页面和返回页面的编码方式
        /// </summary>
        /// <returns></returns>
        public static string GetPageEncode()
        {
            return GlobalConfig.GetAppSetting("request_pageencode");
        }

        public static string GetDeserialEncode()
        {
            return GlobalConfig.GetAppSetting("request_deserializecode");
        }

        #endregion
    }
}
