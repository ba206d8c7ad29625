/*
 * Base for the response objects: it holds the result code, derives the user-facing message from
 * it, and stamps the local response time and a device code.
 */
using System;
using PrinoVio.APISdk.EnumData;

namespace PrinoVio.APISdk.Model.UCenterOutput
{
    /// <summary>
    /// 输出对象的基类
    /// </summary>
    public class OutputBase
    {
        /// <summary>
        /// 响应编码
        /// </summary>
        public Enum_ExcuteCode ExcuteCode
        {
            get { return _excuteCode; }
            set { _excuteCode = value; }
        }
        private Enum_ExcuteCode _excuteCode = Enum_ExcuteCode.Default;

        /// <summary>
        /// 响应编码的提示信息
        /// </summary>
        public string ErrorMsg
        {
            // Computed on each read from the current code via ExcuteCodeTips, so it follows every
            // change to ExcuteCode.
            get { return ExcuteCodeTips.GetExcuteTips(_excuteCode); }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description = "";

        /// <summary>
        /// 响应时间
        /// </summary>
        public string RespTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// 响应的设备码
        /// </summary>
        public string RespDeviceCode = "";
    }
}
