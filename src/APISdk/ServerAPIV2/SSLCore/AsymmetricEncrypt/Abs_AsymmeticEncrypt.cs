namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt
{
    /// <summary>
    /// 'SSLCore.SSLAPICore'依赖的UKey加密模块需要实现的非对称加密接口
    /// 允许C#、Java、JS技术栈各自实现
    /// </summary>
    public abstract class Abs_AsymmeticEncrypt
    {
        /// <summary>
        /// 为了上传用户侧登录秘钥，而做的非对称加密
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public abstract string AsymmeticEncrypt(string sInput);
    }
}
