/*
 * Builds the request body for calls made after login. The plain parameter string is symmetrically
 * encrypted with a client key the caller already holds, URL-encoded, and sent as reqdata beside
 * the user name, software ID and a language code. Unlike the before-login body, no ukey is added.
 */
namespace PrinoVio.APISdk.ServerAPIV2.SSLCore
{
    /// <summary>
    /// 用户成功登录后调用接口所需数据
    /// </summary>
    internal class PostDataForApiAfterLogin
    {
        /// <summary>
        /// 提交数据
        /// </summary>
        internal string PostData = "";
        /// <summary>
        /// urlArray
        /// </summary>
        internal string[] UrlArray;
        internal static PostDataForApiAfterLogin BuildPostData(string sPostRelateUrl, string sPostParams,
            string sUserName, string sSoftID, string sClientKey)
        {
            // Returns null, which callers report as a build error; sClientKey is not among the
            // checked values, so an empty key still reaches the encryption step.
            if (string.IsNullOrEmpty(sPostParams) || string.IsNullOrEmpty(sPostRelateUrl) || string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sSoftID))
            {
                return null;
            }
            string[] arrUrlArray = null;
            string sReqData = "";
            string sPostData = "";

            arrUrlArray = PublicConst.GetHostDomainUrlArray(sPostRelateUrl);
            sReqData = SSLAPICore.SymmetricEncrypt(sPostParams, sClientKey);
            sReqData = Utils.EncodeUtils.UrlEncoding(sReqData);
            sPostData = string.Format("reqdata={0}&username={1}&softid={2}&pl={3}", sReqData, Utils.EncodeUtils.UrlEncoding(sUserName), sSoftID,SSLAPICore.GetLanguageType().GetHashCode());
            return new PostDataForApiAfterLogin() { PostData = sPostData,UrlArray=arrUrlArray};
        }
    }
}
