namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt
{
    /// <summary>
    /// 对称加密的抽象类
    /// </summary>
    public abstract class Abs_SymmetricEncrypt
    {
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="sInput">输入</param>
        /// <param name="sSN">动态秘钥</param>
        /// <returns></returns>
        public abstract string Encrypt(string sInput, string sSN);

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="sInput">输入</param>
        /// <param name="sSN">动态秘钥</param>
        /// <returns></returns>
        public abstract string Decrypt(string sInput, string sSN);
    }
}
