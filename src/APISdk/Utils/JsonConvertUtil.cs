/*
 * Converts between JSON text and objects. Deserialization picks its path from the IsRunAtServer
 * setting. On the server it uses DataContractJsonSerializer alone and lets exceptions propagate.
 * Otherwise it runs a fallback chain: Json.NET on the raw text, then Json.NET on text reshaped by
 * JsonConvertUtil2.ConvertRuntimeSerialization2NewtonJson, then DataContractJsonSerializer,
 * returning the first non-null result. Serialization always uses DataContractJsonSerializer and
 * decodes its output as UTF-8.
 */
namespace PrinoVio.APISdk.Utils
{
    using System;
    using System.IO;
    using System.Runtime.Serialization.Json;
    using System.Text;

    public class JsonConvertUtil
    {
        /// <summary>
        /// An empty value means the setting has not been read yet; after the first read it holds
        /// the configured text or "false".
        /// </summary>
        private static string _isRunAtServer = "";

        /// <summary>
        /// 用来标志当前是否运行在服务端直接进行json的转换
        /// </summary>
        public static bool IsRunAtServer
        {
            get
            {
                // Read once and cached. A missing setting is logged once and cached as "false", so
                // it is not looked up again. Only the exact lowercase "true" enables the server
                // path; "True" does not.
                if (string.IsNullOrEmpty(_isRunAtServer))
                {
                    _isRunAtServer = GlobalConfig.GetAppSetting("IsRunAtServer");
                    if (string.IsNullOrEmpty(_isRunAtServer))
                    {
                        LogTools.SaveLog(string.Format("没有读取到：{0}的配置", "IsRunAtServer"));
                        _isRunAtServer = "false";
                    }
                    else
                    {
                        LogTools.SaveLog(string.Format("读取到：{0}的配置值={1}", "IsRunAtServer", _isRunAtServer));
                    }
                }
                return (_isRunAtServer == "true");
            }
        }

        /// <summary>
        /// 反序列化json数据为对象,Ext的写法，与后台的JS不一样
        /// </summary>
        /// <typeparam name="T">data对象的类型</typeparam>
        /// <param name="sJsonString">json string</param>
        /// <returns></returns>
        public static T DeserializeObject<T>(string sJsonString,bool bConvertRuntimeSerialization2NewtonJson)
        {

            // The UTF-8 encoding is used only by the final DataContractJsonSerializer fallback.
            return DeserializeObject<T>(sJsonString, bConvertRuntimeSerialization2NewtonJson, Encoding.UTF8);
        }
        /// <summary>
        /// 反序列化json数据为对象,Ext的写法，与后台的JS不一样
        /// </summary>
        /// <typeparam name="T">data对象的类型</typeparam>
        /// <param name="sJsonString">json string</param>
        /// <param name="eCodeding">字符串的编码</param>
        /// <returns></returns>
        public static T DeserializeObject<T>(string sJsonString, bool bConvertRuntimeSerialization2NewtonJson, Encoding eCodeding)
        {
            // Null or empty input returns default(T) without trying any parser.
            if (string.IsNullOrEmpty(sJsonString))
            {
                return default(T);
            }
            bool _canParseFlag = true;
            T objData = default(T);
            try
            {
                // An exception and a null result are treated alike; both fall through to the next
                // attempt.
                objData = JsonConvertUtil2.DeserializeObject<T>(sJsonString);
                if (objData != null)
                {
                    return objData;
                }
                else
                {
                    _canParseFlag = false;
                }
            }
            catch (Exception)
            {
                _canParseFlag = false;
            }
            // When reshaping is disabled, the chain goes straight from plain Json.NET to
            // DataContractJsonSerializer.
            if (bConvertRuntimeSerialization2NewtonJson)
            {
                try
                {
                    objData = JsonConvertUtil2.DeserializeObject<T>(JsonConvertUtil2.ConvertRuntimeSerialization2NewtonJson(sJsonString));
                    if (objData != null)
                    {
                        return objData;
                    }
                    else
                    {
                        _canParseFlag = false;
                    }
                }
                catch (Exception)
                {
                    _canParseFlag = false;
                }
            }

            // The flag is always false by this point, because the first attempt either returned or
            // cleared it. This fallback therefore runs whenever the earlier attempts did not
            // return.
            if (!_canParseFlag)//如果还没有获取正确对象，继续强制走通信地服务器转化来转化
            {
                try
                {
                    DataContractJsonSerializer SerObj = new DataContractJsonSerializer(typeof(T));
                    Stream stream = null;
                    if (eCodeding != null)
                    {
                        // The encoding only turns the string into bytes for the serializer; null
                        // falls back to UTF-8.
                        stream = new MemoryStream(eCodeding.GetBytes(sJsonString));
                    }
                    else
                    {
                        stream = new MemoryStream(Encoding.UTF8.GetBytes(sJsonString));

                    }
                    objData = (T)SerObj.ReadObject(stream);
                    if (objData != null)
                    {
                        return objData;
                    }
                    else
                    {
                        _canParseFlag = false;
                    }
                }
                catch (Exception)
                {
                    _canParseFlag = false;
                }
            }


            // Reached only when every attempt threw or produced null; the result is then null or
            // default(T).
            return objData;
        }
        /// <summary>
        /// No fallback is tried here: malformed JSON throws straight to the caller.
        /// </summary>
        public static T DeserializeObjectForServer<T>(string sJsonString)
        {
            if (string.IsNullOrEmpty(sJsonString))
            {
                return default(T);
            }
            DataContractJsonSerializer SerObj = new DataContractJsonSerializer(typeof(T));
            Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(sJsonString));
            return (T)SerObj.ReadObject(stream);
        }

        /// <summary>
        /// 反序列化json数据为对象,Ext的写法，与后台的JS不一样
        /// </summary>
        /// <typeparam name="T">data对象的类型</typeparam>
        /// <param name="sJsonString">json string</param>
        /// <returns></returns>
        public static T DeserializeObject<T>(string sJsonString)
        {
            // Calls without an encoding use the UTF-8 chain with reshaping enabled.
            if (IsRunAtServer)
            {
                return DeserializeObjectForServer<T>(sJsonString);
            }
            else
            {
                return DeserializeObject<T>(sJsonString, true);
            }
        }
        /// <summary>
        /// 反序列化json数据为对象,Ext的写法，与后台的JS不一样
        /// </summary>
        /// <typeparam name="T">data对象的类型</typeparam>
        /// <param name="sJsonString">json string</param>
        /// <param name="eCoding">字符串的编码</param>
        /// <returns></returns>
        public static T DeserializeObject<T>(string sJsonString,Encoding eCoding)
        {
            // On the server path eCoding is not used, because DeserializeObjectForServer always
            // reads UTF-8 bytes.
            if (IsRunAtServer)
            {
                return DeserializeObjectForServer<T>(sJsonString);
            }
            else
            {
                return DeserializeObject<T>(sJsonString, true, eCoding);
            }
        }

        /// <summary>
        /// 序列化对象为json字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="eData"></param>
        /// <returns></returns>
        public static string SerializeObject<T>(T eData)
        {
            DataContractJsonSerializer SerObj = new DataContractJsonSerializer(typeof(T));
            Stream stream = new MemoryStream();
            SerObj.WriteObject(stream, eData);
            byte[] b = new byte[stream.Length];
            stream.Position = 0;
            // Rewinds the memory stream and copies all of it into b, which is then decoded as
            // UTF-8.
            stream.Read(b, 0, (int)stream.Length);
            return Encoding.UTF8.GetString(b);
        }
        public static string SerializeObject<T>(T eData,Encoding eEncoding)
        {
            // DataContractJsonSerializer writes UTF-8 bytes, whatever eEncoding is.
            return SerializeObject(eData);
        }
    }
}
