using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using PrinoVio.APISdk.Utils;
using UCenterServer;

namespace PrinoVio.Tests
{
    /// <summary>
    /// The stand-in server, started once in this process on the port of this .config's apidomain,
    /// and the host program's part: a RENSATRAComClass after Init.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public const int SoftID = 1001;
        static readonly object sync = new object();
        static StandInServer server;

        /// <summary>The stand-in server; the first use starts it.</summary>
        public static StandInServer Server
        {
            get
            {
                lock (sync)
                {
                    if (server == null)
                    {
                        KeepDomainConfig();
                        server = new StandInServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
                        server.Start(new Uri(Url).Port);
                    }
                    return server;
                }
            }
        }

        /// <summary>
        /// Mono's System.Web, at its first use, puts its own configuration system in place, which reads
        /// the .config of the process's program (here the test host) instead of this domain's: the
        /// domain's own one is put back once System.Web has done so.
        /// </summary>
        public static void KeepDomainConfig()
        {
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object own = configSystem?.GetValue(null);
            System.Web.HttpUtility.UrlEncode(" ");
            configSystem?.SetValue(null, own);
        }

        public static string Url
        {
            get { return GlobalConfig.GetAppSetting("apidomain"); }
        }

        public RENSATRAComClass Com { get; } = new RENSATRAComClass();

        public StandIn(APIVersion version, string oemVersionKey = "oem-demo-v1")
        {
            _ = Server;
            Com.Init(new string[0], SoftID, "demo-soft-key", oemVersionKey, 600, version);
        }

        public void Dispose()
        {
            Com.End();
        }

        /// <summary>
        /// Runs a static method in a new application domain whose .config holds these appSettings, as a
        /// host program with that .config would; returns what the method stored with SetData("result").
        /// </summary>
        public static object RunWithSettings(Dictionary<string, string> settings, CrossAppDomainDelegate body)
        {
            _ = Server;
            var appSettings = new XElement("appSettings");
            foreach (var setting in settings)
            {
                appSettings.Add(new XElement("add", new XAttribute("key", setting.Key), new XAttribute("value", setting.Value)));
            }
            string configFile = Path.GetTempFileName();
            new XElement("configuration", appSettings).Save(configFile);
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile };
            AppDomain domain = AppDomain.CreateDomain("host with settings", null, setup);
            try
            {
                domain.DoCallBack(body);
                return domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(configFile);
            }
        }
    }
}
