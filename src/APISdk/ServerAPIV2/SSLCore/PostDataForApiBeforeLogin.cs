/*
 * Builds the login-time request body together with the key pair that later traffic uses. A fresh
 * client key is derived from the credentials, and the parameters are encrypted with it. The key
 * itself is encrypted asymmetrically and sent as ukey. The server key is derived locally from the
 * client key and the current date. The returned object carries both keys alongside PostData and
 * UrlArray.
 */
using PrinoVio.APISdk.Utils;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt.implements;


namespace PrinoVio.APISdk.ServerAPIV2.SSLCore
{
    /// <summary>
    /// 用户登录前调用接口所需数据
    /// </summary>
    internal class PostDataForApiBeforeLogin
    {
        /// <summary>
        /// 提交数据
        /// </summary>
        internal string PostData = "";
        /// <summary>
        /// 用户侧数据序列化和反序列化的秘钥
        /// </summary>
        internal string ClientKey = "";
        /// <summary>
        /// 服务器侧数据序列化和反序列化的秘钥
        /// </summary>
        internal string ServerKey = "";
        /// <summary>
        /// urlArray
        /// </summary>
        internal string[] UrlArray;
        internal static PostDataForApiBeforeLogin BuildPostData(string sPostRelateUrl, string sPostParams,
            string sUserName, string sPassWord, string sSoftID, string sDeviceCode)
        {
            if (string.IsNullOrEmpty(sPostParams) || string.IsNullOrEmpty(sPostRelateUrl) || string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassWord)
                || string.IsNullOrEmpty(sSoftID) || string.IsNullOrEmpty(sDeviceCode))
            {
                return null;
            }
            string[] arrUrlArray = null;
            string sReqData = "";
            string sUKeyData = "";
            string sReqDataBase = "";
            string sClientKey = "";
            string sServerKey = "";

            LanguageType eLangType = SSLAPICore.GetLanguageType();
            UkeyEncryptType eUkeyType = SSLAPICore.GetUkeyEncryptType();
            arrUrlArray = PublicConst.GetHostDomainUrlArray(sPostRelateUrl);
            // Order matters: the server key is built from this client key. Because the client key
            // mixes in the current time and a random number, each call yields a new pair.
            sClientKey = SSLAPICore.CreateClientKey(sUserName, sPassWord, sSoftID);
            sServerKey = SSLAPICore.CreateServerKey(sClientKey, sUserName, sSoftID, eLangType);
            sReqData = SSLAPICore.SymmetricEncrypt(sPostParams, sClientKey);
            sReqData = EncodeUtils.UrlEncoding(sReqData);

            sUKeyData = SSLAPICore.AsymmetricEncrypt(sClientKey);
            sUKeyData = EncodeUtils.UrlEncoding(sUKeyData);
            // pl and ut carry numeric codes taken from GetHashCode of the language and ukey enums,
            // naming which symmetric and asymmetric algorithms produced reqdata and ukey.
            sReqDataBase = string.Format("reqdata={0}&ukey={1}&pl={2}&ut={3}", sReqData, sUKeyData, SSLAPICore.GetLanguageType().GetHashCode(),
                eUkeyType.GetHashCode());
            return new PostDataForApiBeforeLogin() { ClientKey = sClientKey, ServerKey = sServerKey, PostData = sReqDataBase,UrlArray = arrUrlArray};
        }
    }
}
