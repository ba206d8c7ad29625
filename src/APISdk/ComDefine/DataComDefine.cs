/*
 * Encrypts a short string with RSA by calling a native library. The input is size-checked, then
 * passed with the built-in hex-encoded public key to EncryptByRSA. The unmanaged ANSI result is
 * copied into a managed string before FreeBufferA releases it. Every failure path returns an empty
 * string instead of throwing.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PrinoVio.APISdk.ComDefine
{
    /// <summary>
    /// 数据项定义


    /// </summary>
    public class DataComDefine
    {
        [DllImport("DataLibrary.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr EncryptByRSA([MarshalAs(UnmanagedType.LPStr)]string strPlainText, [MarshalAs(UnmanagedType.LPWStr)]string strPublicKey); 
        
        [DllImport("DataLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FreeBufferA(IntPtr pDevice); 
        //公匙 


        const string PublicKey = "30819D300D06092A864886F70D010101050003818B0030818702818100CB44F54D5132738F005766760A790C50C47A77DACE8DB96BF979EEC2F936D6BC976A3ACA2D4274C09902DA210230E58DEC71BE03900109F1E5793822ACCDA5623E15E8855F05E784563CD464E96B8DDC584FD5776D811BBE2C204D2BE5E1E4C1EF9E1F9EC61F54C931852EB193F4BF679AE20E96035C6BC39118DA9CE028F61F020111";
        const int MaxBytsCount = 117;
        /// <summary>
        /// Empty input yields an empty string without calling native code, as does input whose
        /// UTF-8 form exceeds MaxBytsCount bytes; e.g. 40 Chinese characters take 120 UTF-8 bytes
        /// and are rejected.
        /// </summary>
        public static string GetEncryptData(string sInputData)
        {
            if (string.IsNullOrEmpty(sInputData))
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(PublicKey))
            {
                return string.Empty;
            }
            byte[] bInputData = System.Text.Encoding.UTF8.GetBytes(sInputData);
            if (bInputData == null || bInputData.Length > MaxBytsCount)
            {
                return string.Empty;
            }

            IntPtr pPoint = IntPtr.Zero;
            string sRetval = "";
            try
            {
                // Per the marshalling attributes, the text goes to native code as an ANSI string
                // and the key as a wide string.
                pPoint = EncryptByRSA(sInputData, PublicKey);
                sRetval = Marshal.PtrToStringAnsi(pPoint);
            }
            catch (Exception)
            {
                 
            }
            finally
            {
                // Freeing in finally releases the native buffer even when copying it fails; a zero
                // pointer is skipped.
                if (pPoint != IntPtr.Zero)
                {
                    FreeBufferA(pPoint);
                }
            }
            return sRetval;
        }

    }
}
