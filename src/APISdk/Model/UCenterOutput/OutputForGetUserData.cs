/*
 * Response carrying user data as string key/value pairs in a dictionary that starts empty.
 */
using System.Collections.Generic;

namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForGetUserData : OutputBase
    {       
        /// <summary>
        /// 用户数据,一般采用dcitionary存储
        /// </summary>
        public Dictionary<string, string> UserData = new Dictionary<string, string>();
    }
}
