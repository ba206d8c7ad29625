/*
 * Response holding OEM settings as named groups of string pairs, starting with an empty outer
 * dictionary.
 */
using System.Collections.Generic;

namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForOem : OutputBase
    {
       
        public Dictionary<string, Dictionary<string, string>> dictOemSetting = new Dictionary<string, Dictionary<string, string>>();
    }
}
