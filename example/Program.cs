// The COM host's part, as short as it can be: Example.exe <api version 1|2|3> <user> <password> <scene> [key=value ...]
using System;
using System.Collections.Generic;
using System.Linq;
using PrinoVio;

class Program
{
    const int SoftID = 1001;

    static void Main(string[] args)
    {
        var com = new RENSATRAComClass();
        com.LoginOut += cause => Console.WriteLine("LoginOut: " + cause);
        // args[0] must be a number: int.Parse throws on anything else or on an empty argument
        // list. The result is cast to APIVersion without a range check. The full args array also
        // goes to Init.
        com.Init(args, SoftID, "demo-soft-key", "oem-demo-v1", 600, (APIVersion)int.Parse(args[0]));

        foreach (string name in new[] { "Title", "Hotline", "Website", "announcelink" })
            Console.WriteLine("GetOEM({0}) = {1}", name, com.GetOEM(name));
        com.Announce_Pop.ForEach(a => Console.WriteLine("Announce_Pop: {0} {1}", a.Title, a.Url));
        com.Announces_NoPop.ForEach(a => Console.WriteLine("Announces_NoPop: {0} {1}", a.Title, a.Url));
        com.AdInfoList.ForEach(a => Console.WriteLine("AdInfoList: {0} {1} {2}", a.AdLocation, a.Title, a.Url));
        Console.WriteLine("EnableWeixinYXDXSpread = " + com.EnableWeixinYXDXSpread);

        // Login reads args[1] and args[2], so at least three arguments are needed before this
        // line.
        Console.WriteLine("Login: " + com.Login(args[1], args[2], SoftID, "oem-demo-v1"));
        Console.WriteLine("UserName={0} AgentID={1} LoginUID={2} TokenKey={3} SeriesInnerID={4}", com.UserName, com.AgentID, com.LoginUID, com.TokenKey, com.SeriesInnerID);
        Console.WriteLine("LastLoginIP={0} LastLoginTime={1} UType={2} ExpTime={3} ServiceLoc={4}", com.LastLoginIP, com.LastLoginTime, com.UType, com.ExpTime, com.ServiceLoc);
        Console.WriteLine("SubscribeStatus={0} VerifyCode={1} Description={2}", com.SubscribeStatus, com.VerifyCode, com.Description);
        Console.WriteLine("PreSaleLinkInfo={0} CustomServiceLinkInfo={1}", com.PreSaleLinkInfo, com.CustomServiceLinkInfo);

        if (args.Length > 3)
        {
            // Split with a count of 2 keeps any later '=' in the value, so "a=b=c" gives key "a"
            // and value "b=c". An argument without '=' gets "". A repeated key makes ToDictionary
            // throw. With exactly four arguments the dictionary is empty.
            var pairs = args.Skip(4).Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(kv => kv[0], kv => kv.Length > 1 ? kv[1] : "");
            Console.WriteLine("SaveUserData: " + com.SaveUserData(args[3], pairs).ExcuteCode);
            var userData = com.GetUserData(args[3]);
            Console.WriteLine("GetUserData: " + userData.ExcuteCode);
            foreach (var kv in userData.UserData) Console.WriteLine("  {0}={1}", kv.Key, kv.Value);
        }
        var softData = com.GetSoftData();
        Console.WriteLine("GetSoftData: " + softData.ExcuteCode);
        // Each soft data value is printed raw and again through GetItemValue, to show both forms
        // side by side.
        foreach (var kv in softData.SoftData) Console.WriteLine("  {0}={1}  GetItemValue: {2}", kv.Key, kv.Value, com.GetItemValue(kv.Value));
        // Check, CheckUserOnline and Out reuse the UserName, Password and LoginUID the COM object
        // holds after Login, not the command-line values.
        Console.WriteLine("Check: " + com.Check(com.UserName, com.Password, SoftID, com.LoginUID));
        Console.WriteLine("CheckUserOnline: " + com.CheckUserOnline(com.UserName, com.Password, SoftID));
        Console.WriteLine("SaveUserSoftAnalsys: " + com.SaveUserSoftAnalsys(com.UserName, SoftID, "adsid=1").ExcuteCode);
        Console.WriteLine("Out: " + com.Out(com.UserName, com.Password, SoftID, com.LoginUID));
        // End runs last, after Out has already been called.
        com.End();
    }
}
