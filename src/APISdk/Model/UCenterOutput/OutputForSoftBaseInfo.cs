/*
 * Response listing base attributes as SoftBaseAttribute key/value entries, in a list that starts
 * empty.
 */
using System.Collections.Generic;
using PrinoVio.APISdk.Model.UCenterOutput.ChildNode;

namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForSoftBaseInfo : OutputBase
    {
        /// <summary>
        /// 网站基本属性
        /// </summary>
        public List<SoftBaseAttribute> listSoftAttr = new List<SoftBaseAttribute>();
    }
}
