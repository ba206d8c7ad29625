// Stand-in for the account centre server: answers the plain API (GET/POST, JSON) and the SSL API
// (/SSLApi/, encrypted) with the library's own Output* classes, computed from each request, data.json
// and the sessions and data it keeps in memory. Every account is answered unpaid (ProUser "0", no
// expiry time).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Model.UCenterOutput;
using PrinoVio.APISdk.Model.UCenterOutput.ChildNode;
using PrinoVio.APISdk.ServerAPIV2.SSLCore;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.implements;
using PrinoVio.APISdk.Utils;
using PrinoVio.Service;

namespace UCenterServer
{
    public class StandInServer
    {
        class Account
        {
            public string Name, Password, LastLoginIP, LastLoginTime, WeiXinVerifyCode, LoginSN = "";
            public int AgentId, WeiXinSubscribe;
        }

        class SoftAttr : SoftBaseAttribute
        {
            public string ItemExpiry;
        }

        class Soft
        {
            public int Id;
            public string Name, SeriesInnerId, PreSaleLinkInfo, CustomServiceLinkInfo;
            public List<SoftAttr> Attributes = new List<SoftAttr>();
        }

        class Announce : AnnounceItem
        {
            public int SoftId;
        }

        class Data
        {
            public List<Account> Accounts = new List<Account>();
            public List<Soft> Softs = new List<Soft>();
            public Dictionary<string, Dictionary<string, Dictionary<string, string>>> Oem;
            public Dictionary<string, string> NewOemKeys;
            public List<Announce> Announces = new List<Announce>();
            public Dictionary<string, Account> Devices;
        }

        /// <summary>A login: the newest one of an account replaces the one before.</summary>
        class Session
        {
            public string LoginUID, IP, Time;
            public bool Online;
        }

        /// <summary>The SSL keys of one SSL login of an account, kept after it logs out or is squeezed.</summary>
        class Keys
        {
            public string ClientKey, ServerKey, DeviceCode;
            public int Pl;
        }

        class Request
        {
            public NameValueCollection P;
            public string Host, IP;
            public bool Ssl;
            public Keys Keys;
        }

        readonly Data data;
        readonly RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        readonly Dictionary<string, Func<Request, OutputBase>> apis;
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        readonly Dictionary<string, List<Keys>> sslKeys = new Dictionary<string, List<Keys>>();
        readonly Dictionary<string, Dictionary<string, string>> userData = new Dictionary<string, Dictionary<string, string>>();
        readonly Dictionary<string, List<string>> analyses = new Dictionary<string, List<string>>();
        readonly object sync = new object();
        HttpListener listener;

        public StandInServer(string dataFile)
        {
            data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(dataFile));
            rsa.FromXmlString(File.ReadAllText(Path.Combine(Path.GetDirectoryName(dataFile), "rsakey.xml")));
            apis = new Dictionary<string, Func<Request, OutputBase>>(StringComparer.OrdinalIgnoreCase)
            {
                ["oem"] = GetOem,
                ["announce"] = GetAnnounce,
                ["update"] = Login,
                ["checklogin"] = CheckLogin,
                ["checkonline"] = CheckOnLine,
                ["setsceneuserdata"] = SetSceneUserData,
                ["getsceneuserdata"] = GetSceneUserData,
                ["softdata"] = GetSoftData,
                ["updateforbox"] = LoginForBox,
                ["getloginsn"] = GetLoginSN,
                ["saveusersoftanalsys"] = SaveUserSoftAnalsys,
                ["getnewoemkey"] = GetNewOemKey,
                ["getagentid"] = GetAgentId,
                ["getuserweixinsubscribestatus"] = req => WeiXinStatus(FindAccount(req.P["username"])),
                ["getdeviceweixinsubscribestatus"] = req => WeiXinStatus(data.Devices.FirstOrDefault(d => d.Key == req.P["devicecode"]).Value),
            };
        }

        /// <summary>The analyses that SaveUserSoftAnalsys stored for an account and soft.</summary>
        public IList<string> GetAnalyses(string user, int softId)
        {
            lock (sync)
            {
                List<string> list;
                return analyses.TryGetValue(user + "|" + softId, out list) ? list.ToList() : new List<string>();
            }
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            int status = 200;
            string text;
            try
            {
                text = Handle(context.Request, ref status);
            }
            catch (Exception ex)
            {
                status = 500;
                text = ex.Message;
            }
            try
            {
                byte[] body = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        string Handle(HttpListenerRequest http, ref int status)
        {
            string path = http.Url.AbsolutePath;
            if (path.Equals("/CommonAPI/Time.ashx", StringComparison.OrdinalIgnoreCase))
            {
                return Now();
            }
            if (path.Equals("/res/js/rsa/RSAWrapper.js", StringComparison.OrdinalIgnoreCase))
            {
                return RSAWrapperJs();
            }
            string name = Path.GetFileNameWithoutExtension(path);
            Func<Request, OutputBase> api;
            if (!path.EndsWith(".ashx", StringComparison.OrdinalIgnoreCase) || !apis.TryGetValue(name, out api))
            {
                status = 404;
                return "";
            }
            var req = new Request { Host = http.Url.Authority, IP = http.RemoteEndPoint.Address.ToString() };
            req.Ssl = path.StartsWith("/SSLApi/", StringComparison.OrdinalIgnoreCase);
            NameValueCollection form = ReadForm(http);
            if (!req.Ssl)
            {
                req.P = form;
                string json = Json(api(req));
                // ServerDataUtil.GetUserData reads this one answer as base64.
                return name.Equals("getsceneuserdata", StringComparison.OrdinalIgnoreCase) ? Base64Tool.EncodeBase64(json) : json;
            }
            return HandleSsl(req, form, api);
        }

        static NameValueCollection ReadForm(HttpListenerRequest http)
        {
            NameValueCollection form = HttpUtility.ParseQueryString(http.Url.Query, Encoding.UTF8);
            if (!http.HasEntityBody)
            {
                return form;
            }
            string body;
            using (var reader = new StreamReader(http.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            if ((http.ContentType ?? "").StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                // HttpRequestToolsV2 writes each field as: --boundary, its Content-Disposition, a blank line, the value.
                foreach (Match field in Regex.Matches(body, "name=\"([^\"]*)\";?\r\n\r\n(.*?)\r\n"))
                {
                    form.Add(field.Groups[1].Value, HttpUtility.UrlDecode(field.Groups[2].Value, Encoding.UTF8));
                }
                return form;
            }
            form.Add(HttpUtility.ParseQueryString(body, Encoding.UTF8));
            return form;
        }

        static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        static string Json(OutputBase output)
        {
            return JsonConvert.SerializeObject(output);
        }

        static T Answer<T>(Enum_ExcuteCode code, string description = "") where T : OutputBase, new()
        {
            return new T { ExcuteCode = code, Description = description };
        }

        #region the plain API's rules, shared by the SSL API

        Account FindAccount(string name)
        {
            return data.Accounts.FirstOrDefault(a => a.Name.Equals(name ?? "", StringComparison.OrdinalIgnoreCase));
        }

        Account CheckPassword(NameValueCollection p)
        {
            Account account = FindAccount(p["username"]);
            return account != null && account.Password == p["password"] ? account : null;
        }

        Soft FindSoft(string softId)
        {
            return data.Softs.FirstOrDefault(s => s.Id.ToString() == softId);
        }

        /// <summary>The account's login while it is online, else null; callers hold sync.</summary>
        Session OnlineSession(string user)
        {
            Session session;
            return sessions.TryGetValue((user ?? "").ToLower(), out session) && session.Online ? session : null;
        }

        /// <summary>Success when loginUID is the account's current login.</summary>
        Enum_ExcuteCode CheckSession(string user, string loginUID, out string remark)
        {
            remark = "";
            Session session = OnlineSession(user);
            if (session == null)
            {
                return Enum_ExcuteCode.Fail_Account_IsNotLogined;
            }
            if (session.LoginUID != loginUID)
            {
                remark = string.Format("this account logged in again at {0} from {1}", session.Time, session.IP);
                return Enum_ExcuteCode.Fail_Account_SqueezedByOtherUser;
            }
            return Enum_ExcuteCode.Success;
        }

        OutputBase GetOem(Request req)
        {
            Dictionary<string, Dictionary<string, string>> settings;
            string softId = req.P["softid"];
            if (string.IsNullOrEmpty(req.P["vid"]) || !data.Oem.TryGetValue(req.P["vid"], out settings))
            {
                return Answer<OutputForOem>(Enum_ExcuteCode.Fail_Business_DataIsNotFound, "unknown version key");
            }
            var output = new OutputForOem { ExcuteCode = Enum_ExcuteCode.Success };
            foreach (var section in settings)
            {
                output.dictOemSetting[section.Key] = new Dictionary<string, string>(section.Value);
            }
            if (!output.dictOemSetting.ContainsKey(softId))
            {
                output.dictOemSetting[softId] = new Dictionary<string, string>();
            }
            string agentId;
            output.dictOemSetting[softId].TryGetValue("AgentId", out agentId);
            output.dictOemSetting[softId]["announcelink"] = string.Format("http://{0}/CommonAPI/Announce.ashx?agentid={1}&softid={2}", req.Host, agentId ?? "0", softId);
            return output;
        }

        OutputBase GetAnnounce(Request req)
        {
            var output = new OutputForAnnounce { ExcuteCode = Enum_ExcuteCode.Success };
            output.AnnounceList = data.Announces.Where(a => a.SoftId.ToString() == req.P["softid"])
                .Select(a => new AnnounceItem { isPop = a.isPop, Title = a.Title, Url = a.Url }).ToList();
            return output;
        }

        OutputBase Login(Request req)
        {
            var p = req.P;
            Soft soft = FindSoft(p["softid"]);
            Account account = CheckPassword(p);
            var output = account == null ? Answer<OutputForUpdateAPI>(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure) : new OutputForUpdateAPI
            {
                ExcuteCode = Enum_ExcuteCode.Success,
                ServerTime = Now(),
                LoginUID = Guid.NewGuid().ToString("N"),
                Tokenkey = Guid.NewGuid().ToString("N"),
                AgentID = account.AgentId.ToString(),
                UserName = account.Name,
                DeviceCode = p["devicecode"] ?? "",
                RespDeviceCode = p["devicecode"] ?? "",
                VersionID = p["versionid"] ?? "",
            };
            if (soft != null)
            {
                output.PreSaleLinkInfo = soft.PreSaleLinkInfo;
                output.CustomServiceLinkInfo = soft.CustomServiceLinkInfo;
                if (account != null)
                {
                    output.SoftPerm[p["softid"]] = new SoftPermEntity { SeriesInnerID = soft.SeriesInnerId, ProUser = "0", ExpiryTime = "" };
                }
            }
            if (account == null)
            {
                return output;
            }
            lock (sync)
            {
                output.LastLoginIP = account.LastLoginIP;
                output.LastLoginTime = account.LastLoginTime;
                account.LastLoginIP = req.IP;
                account.LastLoginTime = output.ServerTime;
                sessions[account.Name] = new Session { LoginUID = output.LoginUID, IP = req.IP, Time = output.ServerTime, Online = true };
            }
            return output;
        }

        OutputBase CheckLogin(Request req)
        {
            if (CheckPassword(req.P) == null)
            {
                return Answer<OutputForCheckLogin>(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure);
            }
            lock (sync)
            {
                string remark;
                Enum_ExcuteCode code = CheckSession(req.P["username"], req.P["loginuid"], out remark);
                if (req.P["pattern"] == "2" && code == Enum_ExcuteCode.Success)
                {
                    sessions[req.P["username"].ToLower()].Online = false;
                }
                return new OutputForCheckLogin { ExcuteCode = code, Remark = remark, ServerTime = Now() };
            }
        }

        OutputBase CheckOnLine(Request req)
        {
            if (CheckPassword(req.P) == null)
            {
                return Answer<OutputForCheckOnLine>(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure);
            }
            lock (sync)
            {
                bool online = OnlineSession(req.P["username"]) != null;
                return new OutputForCheckOnLine { ExcuteCode = online ? Enum_ExcuteCode.Success : Enum_ExcuteCode.Fail_Account_IsNotLogined };
            }
        }

        OutputBase SetSceneUserData(Request req)
        {
            var p = req.P;
            string remark;
            lock (sync)
            {
                Enum_ExcuteCode code = CheckSession(p["username"], p["loginuid"], out remark);
                if (code != Enum_ExcuteCode.Success)
                {
                    return Answer<OutputForSetUserData>(code, remark);
                }
                // The plain API posts base64, the SSL API the JSON itself.
                string json = req.Ssl ? p["jsondata"] : Base64Tool.DecodeBase64(p["jsondata"] ?? "");
                var dict = JsonConvertUtil.DeserializeObject<Dictionary<string, string>>(json);
                if (dict == null || dict.Count == 0)
                {
                    return Answer<OutputForSetUserData>(Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid, "jsondata");
                }
                userData[SceneKey(p)] = dict;
                return new OutputForSetUserData { ExcuteCode = Enum_ExcuteCode.Success, OutMsg = dict.Count + " items saved" };
            }
        }

        static string SceneKey(NameValueCollection p)
        {
            return string.Join("|", p["username"].ToLower(), p["softid"], p["scenename"]);
        }

        OutputBase GetSceneUserData(Request req)
        {
            string remark;
            lock (sync)
            {
                Enum_ExcuteCode code = CheckSession(req.P["username"], req.P["loginuid"], out remark);
                if (code != Enum_ExcuteCode.Success)
                {
                    return Answer<OutputForGetUserData>(code, remark);
                }
                Dictionary<string, string> dict;
                if (!userData.TryGetValue(SceneKey(req.P), out dict))
                {
                    return Answer<OutputForGetUserData>(Enum_ExcuteCode.Fail_Business_DataIsNotFound);
                }
                return new OutputForGetUserData { ExcuteCode = Enum_ExcuteCode.Success, UserData = new Dictionary<string, string>(dict) };
            }
        }

        OutputBase GetSoftData(Request req)
        {
            string remark;
            Enum_ExcuteCode code;
            lock (sync)
            {
                code = CheckSession(req.P["username"], req.P["uid"], out remark);
            }
            if (code != Enum_ExcuteCode.Success)
            {
                return Answer<OutputForSoftBaseInfo>(code, remark);
            }
            Soft soft = FindSoft(req.P["softid"]);
            if (soft == null)
            {
                return Answer<OutputForSoftBaseInfo>(Enum_ExcuteCode.Fail_Business_DataIsNotFound);
            }
            var output = new OutputForSoftBaseInfo { ExcuteCode = Enum_ExcuteCode.Success };
            // Under the SSL API the marked attributes come item-encrypted with the server key, as
            // SSLAPICore.GetItemValue reads them: sp_item_name=<value>&sp_item_value=<expiry time>.
            output.listSoftAttr = soft.Attributes.Select(a => new SoftBaseAttribute
            {
                dKey = a.dKey,
                dValue = req.Ssl && a.ItemExpiry != null
                    ? Symmetric(req.Keys.Pl).Encrypt("sp_item_name=" + a.dValue + "&sp_item_value=" + a.ItemExpiry, req.Keys.ServerKey)
                    : a.dValue,
            }).ToList();
            return output;
        }

        OutputBase LoginForBox(Request req)
        {
            Account account = CheckPassword(req.P);
            if (account == null)
            {
                return Answer<OutputForUpdateAPIForBox>(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure);
            }
            var output = new OutputForUpdateAPIForBox
            {
                ExcuteCode = Enum_ExcuteCode.Success,
                ServerTime = Now(),
                Tokenkey = Guid.NewGuid().ToString("N"),
                SubscribeStatus = account.WeiXinSubscribe.ToString(),
                VerifyCode = account.WeiXinVerifyCode,
                RespDeviceCode = req.P["devicecode"] ?? "",
            };
            foreach (Soft soft in data.Softs)
            {
                output.SoftPerm[soft.Id.ToString()] = new SoftPermEntityForBox { SoftID = soft.Id.ToString(), SoftName = soft.Name, ProUser = "0", ExpiryTime = "" };
            }
            return output;
        }

        OutputBase GetLoginSN(Request req)
        {
            Account account = CheckPassword(req.P);
            if (account == null)
            {
                return Answer<OutputForGetLoginSN>(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure);
            }
            lock (sync)
            {
                account.LoginSN = Guid.NewGuid().ToString("N");
                return new OutputForGetLoginSN { ExcuteCode = Enum_ExcuteCode.Success, UserName = account.Name, LoginSN = account.LoginSN };
            }
        }

        OutputBase SaveUserSoftAnalsys(Request req)
        {
            string user = (req.P["username"] ?? "").ToLower();
            lock (sync)
            {
                if (OnlineSession(user) == null)
                {
                    return Answer<OutputBase>(Enum_ExcuteCode.Fail_Account_IsNotLogined);
                }
                if (string.IsNullOrEmpty(req.P["adcontent"]))
                {
                    return Answer<OutputBase>(Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid, "adcontent");
                }
                string key = user + "|" + req.P["softid"];
                if (!analyses.ContainsKey(key))
                {
                    analyses[key] = new List<string>();
                }
                analyses[key].Add(req.P["adcontent"]);
                return Answer<OutputBase>(Enum_ExcuteCode.Success);
            }
        }

        OutputBase GetNewOemKey(Request req)
        {
            string newKey;
            if (req.P["oldkey"] == null || !data.NewOemKeys.TryGetValue(req.P["oldkey"], out newKey))
            {
                return Answer<OutputForNewOem>(Enum_ExcuteCode.Fail_Business_DataIsNotFound, "unknown old key");
            }
            return new OutputForNewOem { ExcuteCode = Enum_ExcuteCode.Success, NewOem = newKey };
        }

        OutputBase GetAgentId(Request req)
        {
            Account account = FindAccount(req.P["username"]);
            if (account == null)
            {
                return Answer<OutputForGetAgentId>(Enum_ExcuteCode.Fail_Account_NotFound);
            }
            return new OutputForGetAgentId
            {
                ExcuteCode = Enum_ExcuteCode.Success,
                AgentId = account.AgentId,
                RegLink = string.Format("http://{0}/reg.aspx?agentid={1}&softid={2}", req.Host, account.AgentId, req.P["softid"]),
            };
        }

        static OutputBase WeiXinStatus(Account account)
        {
            if (account == null)
            {
                return Answer<OutputForWeiXinSubcribeStatu>(Enum_ExcuteCode.Fail_Business_DataIsNotFound);
            }
            return new OutputForWeiXinSubcribeStatu { ExcuteCode = Enum_ExcuteCode.Success, SubScribeStatus = account.WeiXinSubscribe, VeryfyCode = account.WeiXinVerifyCode };
        }

        #endregion

        #region the SSL API

        /// <summary>
        /// The SSL form of an API: before login (ukey in the body) the client key comes from ukey, read
        /// with the private part of this stand-in's RSA key, and the server key is made from it; after
        /// login the keys of the account's newest SSL login whose client key reads reqdata serve. reqdata
        /// holds the parameters encrypted with the client key, the answer goes back encrypted with the
        /// server key, by the algorithm of pl.
        /// </summary>
        string HandleSsl(Request req, NameValueCollection form, Func<Request, OutputBase> api)
        {
            int pl;
            int.TryParse(form["pl"], out pl);
            bool beforeLogin = form["ukey"] != null;
            Keys keys = null;
            string plain = "";
            string user = (form["username"] ?? "").ToLower();
            if (beforeLogin && form["ut"] == UkeyEncryptType.UkeyEncryptByCsharp.GetHashCode().ToString())
            {
                return Json(Answer<OutputBase>(Enum_ExcuteCode.Fail_SSLApi_ClientInfoIsNull, "ut=200: the ukey is encrypted with its maker's RSA key, which this stand-in cannot read"));
            }
            if (beforeLogin)
            {
                keys = new Keys { ClientKey = ReadUKey(form["ukey"]), Pl = pl };
                plain = ReadReqData(form, pl, keys);
            }
            else
            {
                List<Keys> logins;
                lock (sync)
                {
                    logins = sslKeys.TryGetValue(user, out logins) ? logins.ToList() : new List<Keys>();
                }
                foreach (Keys newest in Enumerable.Reverse(logins))
                {
                    string read = ReadReqData(form, pl, newest);
                    if ((HttpUtility.ParseQueryString(read, Encoding.UTF8)["username"] ?? "").ToLower() == user)
                    {
                        keys = newest;
                        plain = read;
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(plain))
            {
                return Json(Answer<OutputBase>(Enum_ExcuteCode.Fail_SSLApi_ClientInfoIsNull, "reqdata cannot be read"));
            }
            req.P = HttpUtility.ParseQueryString(plain, Encoding.UTF8);
            if (beforeLogin)
            {
                keys.ServerKey = SSLAPICore.CreateServerKey(keys.ClientKey, req.P["username"] ?? "", req.P["softid"] ?? "", (LanguageType)pl);
                keys.DeviceCode = req.P["devicecode"] ?? "";
            }
            req.Keys = keys;
            OutputBase output = api(req);
            if (beforeLogin && output.ExcuteCode == Enum_ExcuteCode.Success)
            {
                lock (sync)
                {
                    user = req.P["username"].ToLower();
                    if (!sslKeys.ContainsKey(user))
                    {
                        sslKeys[user] = new List<Keys>();
                    }
                    sslKeys[user].Add(keys);
                }
            }
            var login = output as OutputForUpdateAPI;
            if (login != null)
            {
                login.HuData = MD5Encrypt.HashString(req.P["hodata"] + "_" + keys.ServerKey);
            }
            output.RespDeviceCode = keys.DeviceCode;
            output.RespTime = Now();
            return Symmetric(pl).Encrypt(Json(output), keys.ServerKey);
        }

        /// <summary>reqdata, decrypted with the client key of these keys; "" when they can't read it.</summary>
        static string ReadReqData(NameValueCollection form, int pl, Keys keys)
        {
            return keys.ClientKey == null ? "" : Symmetric(pl).Decrypt(form["reqdata"] ?? "", keys.ClientKey);
        }

        /// <summary>The algorithm of pl, as the client's SSLAPICore picks it for its languagetype.</summary>
        static Abs_SymmetricEncrypt Symmetric(int pl)
        {
            switch ((LanguageType)pl)
            {
                case LanguageType.CSharp_Js:
                    return new im_SymmetricForDonetAndJsForJs();
                case LanguageType.CSharp_DES:
                    return new im_SymmetricForDonetNetAndJava_ForDES();
                default:
                    return new im_SymmetricForDonetAndJava_ForAES();
            }
        }

        /// <summary>The client key, from the hex cipher text that RSAWrapper.js's RSAEncrypt made.</summary>
        string ReadUKey(string ukey)
        {
            try
            {
                byte[] cipher = Enumerable.Range(0, ukey.Length / 2).Select(i => Convert.ToByte(ukey.Substring(i * 2, 2), 16)).ToArray();
                return Encoding.UTF8.GetString(rsa.Decrypt(cipher, false));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The script that RSAEncryptByJs downloads: RSAEncrypt(s) encrypts with this stand-in's public key.</summary>
        string RSAWrapperJs()
        {
            RSAParameters key = rsa.ExportParameters(false);
            return string.Format(@"// RSAEncrypt(s): s as UTF-8, padded by PKCS#1 v1.5 and encrypted with the stand-in's public key; hex.
var rsaModulus = BigInt('0x{0}');
var rsaExponent = BigInt('0x{1}');
var rsaBytes = {2};
function RSAEncrypt(s) {{
    var text = unescape(encodeURIComponent(s));
    if (text.length > rsaBytes - 11) return '';
    var block = [0, 2];
    while (block.length < rsaBytes - text.length - 1) block.push(1 + Math.floor(Math.random() * 255));
    block.push(0);
    for (var i = 0; i < text.length; i++) block.push(text.charCodeAt(i));
    var m = BigInt(0);
    for (var j = 0; j < block.length; j++) m = m * BigInt(256) + BigInt(block[j]);
    var c = BigInt(1), b = m % rsaModulus, e = rsaExponent;
    while (e > BigInt(0)) {{
        if (e % BigInt(2) === BigInt(1)) c = c * b % rsaModulus;
        b = b * b % rsaModulus;
        e = e / BigInt(2);
    }}
    var hex = c.toString(16);
    while (hex.length < rsaBytes * 2) hex = '0' + hex;
    return hex;
}}
", BitConverter.ToString(key.Modulus).Replace("-", ""), BitConverter.ToString(key.Exponent).Replace("-", ""), key.Modulus.Length);
        }

        #endregion
    }
}
