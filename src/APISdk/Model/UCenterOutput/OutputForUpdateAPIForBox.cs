using System.Collections.Generic;
using System.Security.Cryptography;
using PrinoVio.APISdk.ComDefine;
using PrinoVio.APISdk.Utils;

namespace PrinoVio.APISdk.Model.UCenterOutput
{
    /// <summary>
    /// 输出公式:
    ///服务器时间：Mid(128)+ LID(11)+MD5（前3个字符）最后5个采用服务器时间的后5位+用户名（用于外部采用安全登录时用得到）+(服务器时间+isNewLoginIDProing)
    /// </summary>
    public class OutputForUpdateAPIForBox : OutputBase
    {

        /// <summary>
        /// 服务器时间
        /// </summary>
        public string ServerTime = "";
        
        /// <summary>
        /// 1是已订阅.默认0


        /// </summary>
        public string SubscribeStatus = "";

        /// <summary>
        /// 验证码


        /// </summary>
        public string VerifyCode = "";

      
        /// <summary>
        /// 用于reAPI接口时保持交换


        /// </summary>
        public string Tokenkey = "";

        /// <summary>
        /// 软件权限列表


        /// </summary>
        public Dictionary<string, SoftPermEntityForBox> SoftPerm = new Dictionary<string, SoftPermEntityForBox>();


    }
}
