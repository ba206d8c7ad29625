/*
 * Loads per-product customization and announcements from the API into static collections that the
 * rest of the client reads. InitService runs LoadOEMData first because LoadAnnounce takes its URL
 * from the OEM entry "announcelink". LoadOEMData merges two settings sections, one for the soft ID
 * and one for the soft key, into OEM under lowercased keys. It also rebuilds AdInfoList from the
 * oemad1 and oemad2 sections and reads the enablewx switch. GetOEM lowercases the requested name
 * so lookups match regardless of case.
 */
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.ServiceAPI;
using System;
using System.Collections.Generic;

namespace PrinoVio.Service
{
    internal static class DataService
    {
        /// <summary>
        /// Prefix for the ad sections. A numeric suffix 1 or 2 is appended, giving "oemad1" and
        /// "oemad2".
        /// </summary>
        private const string _OemAdKey = "oemad";
        private const string _ModuleControlKey = "modulecontrol";
        private const string _ModuleControlKey_EnableWx = "enablewx";

        /// <summary>
        /// OEM is not cleared between loads, so entries from an earlier load stay unless a later
        /// load overwrites them.
        /// </summary>
        public static Dictionary<string, string> OEM = new Dictionary<string, string>();
        /// <summary>
        /// LoadAnnounce replaces both announcement lists with new instances, so code holding an old
        /// reference keeps the old contents.
        /// </summary>
        public static List<AnnounceItem> Announces_NoPop = new List<AnnounceItem>();
        public static List<AnnounceItem> Announces_Pop = new List<AnnounceItem>();

        public static List<AdInfo> AdInfoList = new List<AdInfo>();

        //当前系列微信推广功能是否开启
        private static bool _enableWeiXinSpread = true;

        #region 对外公共属性

        /// <summary>
        /// 本系列产品是否开启微信关注功能（true：开启；false：关闭）
        /// </summary>
        public static bool EnableWeiXinSpread
        {
            get { return DataService._enableWeiXinSpread; }
        }

        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public static void InitService(int SoftID,string OEMVersionKey,string sSoftKey)
        {
            LoadOEMData(SoftID,OEMVersionKey,sSoftKey);
            LoadAnnounce(GetOEM("announcelink"));
        }

        public static void EndService()
        {
        }

        /// <summary>
        /// 加载定制化数据
        /// </summary>
        public static void LoadOEMData(int SoftID, string OEMVersionKey, string sSoftKey)
        {
            // The outer empty catch swallows every failure, including a second request that
            // returns null. The previous OEM values and ad list are then left as they were.
            try
            {
                APISdk.Model.UCenterOutput.OutputForOem outputForOem = null;

                try
                {
                    // If this first request throws, PublicConst.SetAPIDomin(false) is called and
                    // outputForOem stays null, which triggers the single retry below.
                    outputForOem = PrinoVio.APISdk.ServiceAPI.OemUtil.GetOemInfo(OEMVersionKey, SoftID);
                }
                catch (Exception)
                {
                    PublicConst.SetAPIDomin(false);
                }

                // A null result or a client-side failure (request exception, not found, timeout or
                // deserialization error) leads to one more request after SetAPIDomin(false).
                // Server-side failure codes are not retried.
                if (outputForOem == null
                    || outputForOem.ExcuteCode == Enum_ExcuteCode.Fail_Client_RequestAPIException
                    || outputForOem.ExcuteCode == Enum_ExcuteCode.Fail_Client_RequestAPINotFound
                    || outputForOem.ExcuteCode == Enum_ExcuteCode.Fail_Client_RequestAPITimeOut
                    || outputForOem.ExcuteCode == Enum_ExcuteCode.Fail_Inner_DeSerializeError)
                {
                    PublicConst.SetAPIDomin(false);
                    outputForOem = OemUtil.GetOemInfo(OEMVersionKey, SoftID);
                }

                if (outputForOem.ExcuteCode == Enum_ExcuteCode.Success)
                {
                    // The soft ID section is merged before the soft key section. When both hold
                    // "AnnounceLink", the key becomes "announcelink" and the soft key's value
                    // wins.
                    if (outputForOem.dictOemSetting.ContainsKey(SoftID.ToString()))
                    {
                        if (OEM == null)
                        {
                            OEM = new Dictionary<string, string>();
                        }

                        foreach (var item in outputForOem.dictOemSetting[SoftID.ToString()].Keys)
                        {
                            OEM[item.ToLower()] = outputForOem.dictOemSetting[SoftID.ToString()][item];
                        }
                    }
                    if (outputForOem.dictOemSetting.ContainsKey(sSoftKey))
                    {
                        if (OEM == null)
                        {
                            OEM = new Dictionary<string, string>();
                        }

                        foreach (var item in outputForOem.dictOemSetting[sSoftKey].Keys)
                        {
                            OEM[item.ToLower()] = outputForOem.dictOemSetting[sSoftKey][item];
                        }
                    }


                    //广告
                    AdInfoList.Clear();

                    string sOemadKey = "";
                    // Only the suffixes 1 and 2 are read. Each entry becomes an ad whose Title is
                    // the setting key, whose Url is the setting value, and whose AdLocation is "1"
                    // or "2".
                    for (int i = 1; i <= 2; i++)
                    {
                        sOemadKey = string.Format("{0}{1}", _OemAdKey, i);
                        if (outputForOem.dictOemSetting.ContainsKey(sOemadKey)
                            && outputForOem.dictOemSetting[sOemadKey] != null
                            && outputForOem.dictOemSetting[sOemadKey].Count > 0)
                        {
                            foreach (var item in outputForOem.dictOemSetting[sOemadKey].Keys)
                            {
                                AdInfoList.Add(new AdInfo { Title = item, Url = outputForOem.dictOemSetting[sOemadKey][item], AdLocation = i.ToString() });
                            }
                        }      
                    }

                    //模块控制
                    if (outputForOem.dictOemSetting.ContainsKey(_ModuleControlKey)
                        && outputForOem.dictOemSetting[_ModuleControlKey] != null
                        && outputForOem.dictOemSetting[_ModuleControlKey].Count > 0)
                    {
                        // Only the "enablewx" key has an effect. A value of "0" disables WeChat
                        // spread, and any other value, including empty, enables it.
                        foreach (var item in outputForOem.dictOemSetting[_ModuleControlKey].Keys)
                        {
                            if (item == _ModuleControlKey_EnableWx)
                            {
                                _enableWeiXinSpread = (outputForOem.dictOemSetting[_ModuleControlKey][_ModuleControlKey_EnableWx] == "0") ? false : true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 加载公告数据
        /// </summary>
        /// <param name="Url"></param>
        public static void LoadAnnounce(string Url)
        {
            // There is no try/catch here, so exceptions raised while fetching announcements reach
            // the caller of InitService. On a non-success code, the current lists are kept.
            APISdk.Model.UCenterOutput.OutputForAnnounce outputForAnnounce = AnnounceUtil.GetAnnounce(Url);
            if (outputForAnnounce.ExcuteCode == Enum_ExcuteCode.Success)
            {
                Announces_NoPop = new List<AnnounceItem>();
                Announces_Pop = new List<AnnounceItem>();
                if (outputForAnnounce.AnnounceList != null && outputForAnnounce.AnnounceList.Count > 0)
                {
                    foreach (AnnounceItem item in outputForAnnounce.AnnounceList)
                    {
                        // Only the exact string "1" marks a pop-up announcement. Any other value,
                        // null included, puts the item in Announces_NoPop.
                        if (item.isPop == "1")
                        {
                            Announces_Pop.Add(item);
                        }
                        else
                        {
                            Announces_NoPop.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Name must not be null, because it is lowercased before the lookup. A missing key returns
        /// null, not an empty string.
        /// </summary>
        public static string GetOEM(string Name)
        {
            string tempName = Name.ToLower();
            if (OEM != null && OEM.ContainsKey(tempName))
            {
                return OEM[tempName];
            }
            else
            {
                return null;
            }
        }
    }
}
