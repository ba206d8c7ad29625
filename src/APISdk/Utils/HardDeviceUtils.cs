/*
 * Identifies the machine by querying WMI. GetDeviceCode returns the serial number of the first
 * physical medium that reports one. A separate routine reads the first non-null processor ID.
 * Every query failure is caught, and an empty string is returned instead.
 */
using System;
using System.Timers;
using System.Management;
using PrinoVio.APISdk.Utils;

namespace PrinoVio.APISdk.Utils
{
    /// <summary>
    /// 获取计算机的硬件编码
    /// </summary>
    public class HardDeviceUtils
    {
        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        /// <returns>成功：硬盘ID；失败：空串</returns>
        private static string GetHardDiskID()
        {
            string HDid = "";
            try
            {
                // The query lists every physical medium. The loop keeps the first entry with a
                // non-null SerialNumber and stops there.
                using (ManagementObjectSearcher Hd_Searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia"))
                {
                    ManagementObjectCollection Hd_Collection = Hd_Searcher.Get();
                    if (Hd_Collection != null)
                    {
                        foreach (ManagementObject Hd in Hd_Collection)
                        {
                            // The serial number is trimmed because WMI can pad it with spaces. If
                            // no entry has a serial, HDid stays empty.
                            if (Hd["SerialNumber"] != null)
                            {
                                HDid = Hd["SerialNumber"].ToString().Trim();
                                Hd_Searcher.Dispose();
                                Hd_Collection.Dispose();
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
                HDid = "";
            }

            return HDid;
        }


        /// <summary>
        /// 获取cpuid
        /// </summary>
        /// <returns>成功：CPU ID；失败：空串</returns>
        private static string GetCpuID()
        {
            try
            {
                using (ManagementClass mcCpu = new ManagementClass("Win32_Processor"))
                {
                    ManagementObjectCollection moc = mcCpu.GetInstances();
                    string cpuid = "";
                    if (moc != null)
                    {
                        foreach (ManagementObject mo in moc)
                        {
                            // Each level is checked in turn: the property bag, the ProcessorId
                            // property and its value. A processor without an ID is skipped instead
                            // of throwing.
                            if (mo.Properties != null
                                && mo.Properties["ProcessorId"] != null
                                && mo.Properties["ProcessorId"].Value != null)
                            {
                                cpuid = mo.Properties["ProcessorId"].Value.ToString();
                                mo.Dispose();
                                mcCpu.Dispose();
                                break;
                            }
                        }
                    }

                    return cpuid;
                }
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// The device code is exactly the disk serial number, so it is empty whenever the WMI query
        /// fails or finds no serial.
        /// </summary>
        public static string GetDeviceCode()
        {
            return GetHardDiskID();
        }
    }
}
