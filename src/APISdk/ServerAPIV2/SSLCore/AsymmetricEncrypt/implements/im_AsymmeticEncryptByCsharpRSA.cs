/*
 * Chooses the C# RSA route for encrypting the client key: AsymmeticEncrypt passes its input
 * unchanged to RSAEncryptByCsharp.RSAEncrypt and returns that result.
 */
using PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt.AsymmetricEncrypts;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt.implements
{
    /// <summary>
    /// 客户端以C#非对称RSA实现UKey加密
    /// </summary>
    public class im_AsymmeticEncryptByCsharpRSA : Abs_AsymmeticEncrypt
    {
        public override string AsymmeticEncrypt(string sInput)
        {
            return RSAEncryptByCsharp.RSAEncrypt(sInput);
        }
    }

}
