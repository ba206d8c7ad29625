/*
 * Validates and converts integer codes to the five LanguageType values in languageTypeArray,
 * matching each by GetHashCode, which for an int-based enum is its numeric value.
 */
namespace PrinoVio.APISdk.EnumData
{
    public class LanguageTypeUtils
    {
        private static LanguageType[] languageTypeArray=new LanguageType[] { LanguageType.CSharp_Js,LanguageType.CSharp_DES,LanguageType.CSharp,LanguageType.Vb,LanguageType.Java };

        public static bool CheckLanguage(int iLanguageType)
        {
            foreach (LanguageType langType in languageTypeArray)
            {
                if (iLanguageType == langType.GetHashCode())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Codes outside the array, including LanguageType members not listed in it, return
        /// LanguageType.NULL.
        /// </summary>
        public static LanguageType GetLanguageType(int iLanguageType)
        {
            foreach (LanguageType langType in languageTypeArray)
            {
                if (iLanguageType==langType.GetHashCode())
                {
                    return langType;
                }
            }
            return LanguageType.NULL;
        }
    }
}
