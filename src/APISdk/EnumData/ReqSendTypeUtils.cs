/*
 * Validates and converts integer codes to the two supported ReqSendType values by comparing each
 * member's GetHashCode with the code.
 */
namespace PrinoVio.APISdk.EnumData
{
    public  class ReqSendTypeUtils
    {
        static ReqSendType[] ReqSendTypeArray = new ReqSendType[] { ReqSendType.HttpSendV1, ReqSendType.HttpSendV2 };
        public static bool Check(int iReqSendType)
        {
            foreach (ReqSendType langType in ReqSendTypeArray)
            {
                if (iReqSendType == langType.GetHashCode())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unknown codes fall back to HttpSendV1, so only Check tells an invalid code from a valid
        /// HttpSendV1 one.
        /// </summary>
        public static ReqSendType GetSendType(int iReqSendType)
        {
            foreach (ReqSendType langType in ReqSendTypeArray)
            {
                if (iReqSendType == langType.GetHashCode())
                {
                    return langType;
                }
            }
            return ReqSendType.HttpSendV1;
        }
    }
}
