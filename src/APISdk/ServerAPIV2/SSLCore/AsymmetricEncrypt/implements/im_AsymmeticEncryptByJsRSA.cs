/*
 * Adapts RSAEncryptByJs to the Abs_AsymmeticEncrypt contract.
 */
using PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt.AsymmetricEncrypts;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt.implements
{
    /// <summary>
    /// 使用js方式来实现rsa加密
    /// </summary>
    public class im_AsymmeticEncryptByJsRSA:Abs_AsymmeticEncrypt
    {
        /// <summary>
        /// Created with this object, so constructing it loads or downloads the RSA script at once.
        /// </summary>
        RSAEncryptByJs currJsRSA = new RSAEncryptByJs();

        /// <summary>
        /// rsa非对称加密
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public override string AsymmeticEncrypt(string sInput)
        {
            return currJsRSA.RSAEncrypt(sInput);
        }
    }
}
