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
    public class OutputForUpdateAPI : OutputBase
    {

        /// <summary>
        /// 服务器时间
        /// </summary>
        public string ServerTime = "";

        /// <summary>
        /// 用于reAPI接口时保持交换



        /// </summary>
        public string Tokenkey = "";

        /// <summary>
        /// 用户登录ID
        /// </summary>
        public string LoginUID = "";

        /// <summary>
        /// 软件权限列表


        /// </summary>
        public Dictionary<string,SoftPermEntity> SoftPerm = new Dictionary<string, SoftPermEntity>();

        /// <summary>
        /// 代理ID
        /// </summary>
        public string AgentID = "0";

       
        public string DeviceCode = "";


        /// <summary>
        /// 最后一次登录IP


        /// </summary>
        public string LastLoginIP = "";


        /// <summary>
        /// 最后登录时间


        /// </summary>
        public string LastLoginTime = "";

        /// <summary>
        /// //售前联系方式
        /// </summary>
        public string PreSaleLinkInfo = "";

        /// <summary>
        /// 售后客服联系方式
        /// </summary>
        public string CustomServiceLinkInfo= "";

        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName = "";

        /// <summary>
        /// 互动返回值


        /// </summary>
        public string HuData = "";


        /// <summary>
        /// 接口版本号


        /// </summary>
        public string VersionID = "";//Windows版:1.0; Box版:2.0

    }

    /// <summary>
    /// 权限列表记录
    /// </summary>
    public class SoftPermEntity
    {
        /// <summary>
        /// 软件系列



        /// </summary>
        public string SeriesInnerID = "";

        /// <summary>
        /// 最大客户端数量记录
        /// </summary>
        public string MaxSubObjectCount = "0";

        /// <summary>
        /// 过期时间
        /// </summary>
        public string ExpiryTime = "";

        /// <summary>
        /// 版本类型


        /// </summary>
        public string ProUser="";

        /// <summary>
        /// 是否需要登录


        /// </summary>
        public string WhetherLogin = "0";//需要登录1

       
        /// <summary>
        /// 绑定的设备码


        /// </summary>
        public string BindDiviceCode="";


        /// <summary>
        /// 业务接口列表,如果包含此接口，则调用相关的API方法。


        /// </summary>
        public string BusinessKeyList = "";


        /// <summary>
        /// 绑定的设备版本ID


        /// </summary>
        public string DeviceProductVersionID = "";
    }
}
