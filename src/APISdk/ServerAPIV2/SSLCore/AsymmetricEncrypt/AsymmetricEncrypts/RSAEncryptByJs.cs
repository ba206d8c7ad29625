/*
 * Encrypts text with RSA by running a JavaScript RSAEncrypt function through the MSScriptControl
 * script host. The constructor loads the script once from Res\Js\RSAWrapper.js under the
 * application base folder, downloading and caching it when the file is missing or empty. Each
 * RSAEncrypt call then compiles that text in a fresh script control. If the script could not be
 * obtained, each call logs and returns an empty string.
 */
using System;
using System.Text;
using PrinoVio.APISdk.Utils;
using System.IO;
using PrinoVio.APISdk.ComDefine;
using System.Net;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt.AsymmetricEncrypts
{
    public class RSAEncryptByJs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public RSAEncryptByJs()
        {
            // Field initializers run before this body, so RSAJsUrl is already set when InitJs
            // needs it.
            InitJs();
        }

        /// <summary>
        /// rsa加密
        /// </summary>
        /// <param name="sInput"></param>
        public string RSAEncrypt(string sInput)
        {
            if (string.IsNullOrEmpty(RSAJsDefine))
            {
                LogTools.SaveLog(string.Format("未找到{0}文件", GetRSAJsFileName()));
                return string.Empty;
            }
            // Creating the control and adding the code happen outside the try block, so failures
            // there reach the caller instead of being logged.
            MSScriptControl.ScriptControlClass scriptControl = new MSScriptControl.ScriptControlClass();
            scriptControl.Language = "javascript";
            scriptControl.AddCode(RSAJsDefine);
            string sRet = "";
            object objScr = null;
            try
            {
                object[] runArgs = new object[] { sInput };
                // The single array element becomes the script function's one argument; a null
                // result leaves the return value empty.
                objScr = scriptControl.Run("RSAEncrypt", ref runArgs);
                if (objScr != null)
                {
                    sRet = objScr.ToString();
                }
            }
            catch (Exception ex)
            {
                LogTools.SaveLog(string.Format("异常消息={0},异常调试信息={1}", ex.Message, ex.StackTrace));
            }
            return sRet;
        }

        /// <summary>
        /// 获得rsaJs存放目录
        /// </summary>
        /// <returns></returns>
        string GetRSAJsPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Res", "Js");
        }

        /// <summary>
        /// Js文件名
        /// </summary>
        /// <returns></returns>
        string GetRSAJsFileName()
        {
            string sPath = GetRSAJsPath();
            // Joined with a backslash, so the path is in Windows form.
            return string.Format(@"{0}\{1}", sPath, "RSAWrapper.js");
        }

        /// <summary>
        /// 初始化JS;


        /// </summary>
        void InitJs()
        {
            string sPath = GetRSAJsPath();
            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }
            string sFile = GetRSAJsFileName();
            if (File.Exists(sFile))
            {
                RSAJsDefine = TxtUtils.ReadAll(sFile, Encoding.UTF8);
            }

            if (string.IsNullOrEmpty(RSAJsDefine))
            {
                // The relative RSAJsUrl is expanded by PublicConst.GetHostDomainUrlArray; only an
                // HTTP 200 response is kept and written over the local file, so later instances
                // read it from disk.
                ResponseResult httpResult = HttpRequestTools.SendRequestByGet(PublicConst.GetHostDomainUrlArray(RSAJsUrl), 15, false);
                if (httpResult.CurrHttpStatuCode == HttpStatusCode.OK)
                {
                    RSAJsDefine = httpResult.ResponseData;
                    TxtUtils.WriteDataByOverite(sFile, httpResult.ResponseData);
                }
            }
        }




        string RSAJsUrl = "/res/js/rsa/RSAWrapper.js";

        //RSA的js脚本定义


        string RSAJsDefine = "";
    }
}
