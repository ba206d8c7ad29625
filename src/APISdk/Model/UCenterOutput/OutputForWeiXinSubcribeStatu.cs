/*
 * Response carrying a verification code and a subscription status, exposed as properties over
 * private fields.
 */
namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForWeiXinSubcribeStatu : OutputBase
    {
        /// <summary>
        /// 验证码


        /// </summary>
        private string _veryfyCode = "";
        public string VeryfyCode
        {
            get { return _veryfyCode; }
            set { _veryfyCode = value; }
        }

        /// <summary>
        /// 订阅状态.0为未订阅;1是订阅状态

        /// </summary>
        private int _subScribeStatus = 0;
        /// <summary>
        /// Stored as an int, unlike the string SubscribeStatus in OutputForUpdateAPIForBox, and
        /// starts at 0.
        /// </summary>
        public int SubScribeStatus
        {
            get { return _subScribeStatus; }
            set { _subScribeStatus = value; }
        }
    }
}
