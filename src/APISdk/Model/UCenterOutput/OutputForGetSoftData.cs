/*
 * Response holding soft data as string pairs, with a helper that renders them as text.
 */
using System.Collections.Generic;
using System.Text;

namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForGetSoftData:OutputBase
    {       
        /// <summary>
        /// 软件数据,一般采用dcitionary存储
        /// </summary>
        public Dictionary<string, string> SoftData = new Dictionary<string, string>();

        /// <summary>
        /// 获取解释说明
        /// </summary>
        /// <returns></returns>
        public string GetExplain()
        {
            // Writes one "key=value" line ending in CRLF per entry, in dictionary order; {"a":"1"}
            // yields "a=1\r\n", and a null or empty dictionary yields an empty string.
            StringBuilder sMsg = new StringBuilder("");
            if (SoftData != null && SoftData.Count > 0)
            {
                foreach (string sKey in SoftData.Keys)
                {
                    sMsg.AppendFormat("{0}={1}\r\n", sKey, SoftData[sKey]);
                }
            }

            return sMsg.ToString();

        }
    }
}
