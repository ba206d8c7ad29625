/*
 * Response carrying a list of announcements plus a save time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PrinoVio.Service;

namespace PrinoVio.APISdk.Model.UCenterOutput
{
    public class OutputForAnnounce : OutputBase
    {
        /// <summary>
        ///公告清单


        /// </summary>
        public List<AnnounceItem> AnnounceList = new List<AnnounceItem>();


        /// <summary>
        ///保存时间


        /// </summary>
        [DataMember(IsRequired=false)]
        public DateTime SaveTime
        {
            get { return _saveTime; }
            set { _saveTime = value; }
        }
        /// <summary>
        /// Defaults to the local time at construction; the DataMember attribute marks the value as
        /// not required.
        /// </summary>
        private DateTime _saveTime = DateTime.Now;
    }
}
