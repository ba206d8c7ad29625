/*
 * Runs each job of the SDK's main class against StandIn.Server, most of them once under each API
 * family from Versions. Each test works inside a using block, so the StandIn host is disposed when
 * the test ends. A test reads the host's Com object straight after construction, logs one of the
 * seeded accounts in, and then calls the job under test. Tests that need a second SDK state, or
 * other domain settings, pass a callback to StandIn.RunWithSettings. The callback stores its
 * outcome under the AppDomain data key "result", and the test compares the value that
 * RunWithSettings returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrinoVio.APISdk.EnumData;
using PrinoVio.Enumeration;
using Xunit;

namespace PrinoVio.Tests
{
    /// <summary>Each job of RENSATRAComClass against the stand-in server, under each API family.</summary>
    public class ComClassJobTests
    {
        /// <summary>
        /// Feeds the theories the two families V1_Normal and V2_SP. V2_SP_ItemEncrypt is not in
        /// this list; only the item-decoding fact uses it.
        /// </summary>
        public static IEnumerable<object[]> Versions()
        {
            yield return new object[] { APIVersion.V1_Normal };
            yield return new object[] { APIVersion.V2_SP };
        }

        /// <summary>
        /// OEM values, announcements and ads are checked with no Init or Login in the test, so they
        /// must already be in place once the host is constructed.
        /// </summary>
        [Theory]
        [MemberData(nameof(Versions))]
        public void InitLoadsOemSettingsAdsAndAnnouncementsSplitByIsPop(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                var com = host.Com;
                Assert.Equal("400-000-1001", com.GetOEM("Hotline"));
                Assert.Equal("http://demo.example/", com.GetOEM("WEBSITE"));
                // A name that is not in the OEM settings gives null, not an empty string and not
                // an exception.
                Assert.Null(com.GetOEM("nosuchname"));
                // Only the announcement flagged IsPop lands in Announce_Pop. Assert.Equal on
                // sequences also checks their order, so the server's order must be kept.
                Assert.Equal(new[] { "Version 2.0 is out" }, com.Announce_Pop.Select(a => a.Title));
                Assert.Equal(new[] { "Maintenance on Sunday", "New tutorials" }, com.Announces_NoPop.Select(a => a.Title));
                // Each ad is compared as its AdLocation, a space and its Title, so the location
                // and the order of the list are both fixed.
                Assert.Equal(new[] { "1 Winter sale", "2 Tutorials", "2 Forum" }, com.AdInfoList.Select(a => a.AdLocation + " " + a.Title));
                // True under the host's default OEM key. The oem-demo-nowx key used further down
                // gives false.
                Assert.True(com.EnableWeixinYXDXSpread);
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void LoginFillsTheSessionValues(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                var com = host.Com;
                // The account is typed as "Bob" but UserName reads "bob": the session keeps the
                // lower-case account name, not the typed text.
                Assert.Equal(Enum_ExcuteCode.Success, com.Login("Bob", "bob456", StandIn.SoftID, "oem-demo-v1"));
                Assert.Equal("bob", com.UserName);
                Assert.Equal("102", com.AgentID);
                Assert.Equal("S-1001", com.SeriesInnerID);
                // Only the length of LoginUID is fixed here, not its value.
                Assert.Equal(32, com.LoginUID.Length);
                Assert.NotEqual("", com.TokenKey);
                Assert.NotEqual("", com.LastLoginTime);
                Assert.Equal(EnumerationUserType.User, com.UType);
                Assert.Equal(EnumerationServerLoc.Remote, com.ServiceLoc);
                // PreSaleLinkInfo and CustomServiceLinkInfo are matched only by their prefixes.
                Assert.StartsWith("Sales:", com.PreSaleLinkInfo);
                Assert.StartsWith("Support:", com.CustomServiceLinkInfo);
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void CheckAnswersSuccessForTheCurrentLogin(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                var com = host.Com;
                com.Login("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
                // Check needs the LoginUID of the session it checks, so that value is read from
                // com after Login.
                Assert.Equal(Enum_ExcuteCode.Success, com.Check("alice", "alice123", StandIn.SoftID, com.LoginUID));
                // A password that holds the form's own separators.
                Assert.Equal(Enum_ExcuteCode.Success, com.Login("dave", "p&ss+w=rd %", StandIn.SoftID, "oem-demo-v1"));
                // Check sends the password again, so its '&', '+', '=', space and '%' must survive
                // the form encoding on this call as well.
                Assert.Equal(Enum_ExcuteCode.Success, com.Check("dave", "p&ss+w=rd %", StandIn.SoftID, com.LoginUID));
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void CheckUserOnlineAnswersSuccessWhileLoggedIn(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                var com = host.Com;
                com.Login("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
                // Unlike Check, CheckUserOnline takes no LoginUID: only the account, the password
                // and the soft id.
                Assert.Equal(Enum_ExcuteCode.Success, com.CheckUserOnline("alice", "alice123", StandIn.SoftID));
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void OutEndsTheSession(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                var com = host.Com;
                com.Login("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
                // Out with the session's LoginUID returns a bool, not an Enum_ExcuteCode.
                Assert.True(com.Out("alice", "alice123", StandIn.SoftID, com.LoginUID));
                // After Out both checks give Fail_Account_IsNotLogined. An ended session is told
                // apart from a squeezed one and from a wrong password.
                Assert.Equal(Enum_ExcuteCode.Fail_Account_IsNotLogined, com.Check("alice", "alice123", StandIn.SoftID, com.LoginUID));
                Assert.Equal(Enum_ExcuteCode.Fail_Account_IsNotLogined, com.CheckUserOnline("alice", "alice123", StandIn.SoftID));
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void SaveUserDataThenGetUserDataReadsItBack(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                var com = host.Com;
                com.Login("carol", "carol789", StandIn.SoftID, "oem-demo-v1");
                // Its base64 holds a '+'.
                var saved = new Dictionary<string, string> { { "color", "red & blue" }, { "名字", "a+b=c" }, { "note", "1>2" } };
                // The scene name carries the family, so the two runs of this theory write and read
                // separate scenes.
                Assert.Equal(Enum_ExcuteCode.Success, com.SaveUserData("layout " + version, saved).ExcuteCode);
                var read = com.GetUserData("layout " + version);
                Assert.Equal(Enum_ExcuteCode.Success, read.ExcuteCode);
                // Assert.Equal on dictionaries compares the key/value pairs. The Chinese key and
                // the '&', '=', '+' and '>' characters must all come back unchanged.
                Assert.Equal(saved, read.UserData);
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void GetSoftDataReadsTheSoftsAttributes(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                var com = host.Com;
                com.Login("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
                var softData = com.GetSoftData();
                Assert.Equal(Enum_ExcuteCode.Success, softData.ExcuteCode);
                // Soft attributes come back as strings, so maxtasks is "20", not a number.
                Assert.Equal("dark", softData.SoftData["theme"]);
                Assert.Equal("20", softData.SoftData["maxtasks"]);
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void AnUnpaidLoginRaisesLoginOutTimeEnd(APIVersion version)
        {
            using (var host = new StandIn(version))
            using (var timeEnd = new ManualResetEventSlim())
            {
                // The handler is attached before Login so that an early raise is not missed. Only
                // the TimeEnd cause sets the event; other causes are ignored.
                host.Com.LoginOut += cause => { if (cause == EnumerationOutCauses.TimeEnd) timeEnd.Set(); };
                host.Com.Login("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
                // LoginOut may be raised after Login has returned, so the test waits up to 5000 ms
                // instead of asserting at once.
                Assert.True(timeEnd.Wait(5000));
            }
        }

        [Fact]
        public void SaveUserSoftAnalsysStoresTheContentForTheAccountAndSoft()
        {
            // Runs only under V2_SP.
            using (var host = new StandIn(APIVersion.V2_SP))
            {
                var com = host.Com;
                com.Login("bob", "bob456", StandIn.SoftID, "oem-demo-v1");
                // The content keeps its '&', '=' and space. Contains checks that it arrived whole
                // among the analyses stored for bob and soft 1001.
                Assert.Equal(Enum_ExcuteCode.Success, com.SaveUserSoftAnalsys("bob", StandIn.SoftID, "adsid=7&browser=ie 11").ExcuteCode);
                Assert.Contains("adsid=7&browser=ie 11", StandIn.Server.GetAnalyses("bob", StandIn.SoftID));
            }
        }

        [Fact]
        public void GetItemValueDecodesAnItemUnderV2ItemEncryptAndRefusesAnExpiredOne()
        {
            using (var host = new StandIn(APIVersion.V2_SP_ItemEncrypt))
            {
                var com = host.Com;
                com.Login("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
                var softData = com.GetSoftData().SoftData;
                // Under this family the attribute value comes back encoded, so it differs from the
                // plain promo code.
                Assert.NotEqual("WINTER-2099", softData["promocode"]);
                Assert.Equal("WINTER-2099", com.GetItemValue(softData["promocode"]));
                // An expired item does not throw: GetItemValue returns the text "error_outof_time"
                // as its result.
                Assert.Equal("error_outof_time", com.GetItemValue(softData["oldpromo"]));
            }
        }

        [Fact]
        public void GetItemValueReturnsItsInputUnderV1()
        {
            using (var host = new StandIn(APIVersion.V1_Normal))
            {
                // Under V1_Normal GetItemValue returns its argument unchanged.
                Assert.Equal("WINTER-2099", host.Com.GetItemValue("WINTER-2099"));
            }
        }

        [Fact]
        public void LoginReadsTheAccountsWeiXinSubscriptionWhenTheSpreadIsOn()
        {
            using (var host = new StandIn(APIVersion.V1_Normal))
            {
                // An empty OEM key here, yet the subscription is read because the host's spread
                // setting is on.
                host.Com.Login("alice", "alice123", StandIn.SoftID, "");
                Assert.Equal("1", host.Com.SubscribeStatus);
                Assert.Equal("483920", host.Com.VerifyCode);
                // A second login on the same object overwrites SubscribeStatus with bob's value of
                // "0".
                host.Com.Login("bob", "bob456", StandIn.SoftID, "");
                Assert.Equal("0", host.Com.SubscribeStatus);
            }
        }

        [Fact]
        public void LoginLeavesTheWeiXinSubscriptionAloneWhenTheSpreadIsOff()
        {
            using (var spreadOn = new StandIn(APIVersion.V1_Normal))
            {
                // A login under a spread-on host comes first, so the checks below show values read
                // after a login with the spread off.
                spreadOn.Com.Login("bob", "bob456", StandIn.SoftID, "");
            }
            // oem-demo-nowx is the OEM key whose settings turn the spread off.
            using (var host = new StandIn(APIVersion.V1_Normal, "oem-demo-nowx"))
            {
                Assert.False(host.Com.EnableWeixinYXDXSpread);
                host.Com.Login("alice", "alice123", StandIn.SoftID, "");
                Assert.Equal("0", host.Com.SubscribeStatus);
                // With the spread off, Login leaves SubscribeStatus at "0" and VerifyCode empty.
                Assert.Equal("", host.Com.VerifyCode);
            }
        }

        [Fact]
        public void LoginRefusesEmptyAndOverlongNamesAndPasswords()
        {
            using (var host = new StandIn(APIVersion.V1_Normal))
            {
                var com = host.Com;
                // 33 characters, which Login refuses as too long for both the name and the
                // password.
                string longText = new string('x', 33);
                // An empty value gives Fail_Params_SomeParamsIsNotFound, while an overlong one
                // gives Fail_Params_ParamsIsError.
                Assert.Equal(Enum_ExcuteCode.Fail_Params_SomeParamsIsNotFound, com.Login("", "alice123", StandIn.SoftID, ""));
                Assert.Equal(Enum_ExcuteCode.Fail_Params_ParamsIsError, com.Login(longText, "alice123", StandIn.SoftID, ""));
                Assert.Equal(Enum_ExcuteCode.Fail_Params_SomeParamsIsNotFound, com.Login("alice", "", StandIn.SoftID, ""));
                Assert.Equal(Enum_ExcuteCode.Fail_Params_ParamsIsError, com.Login("alice", longText, StandIn.SoftID, ""));
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void LoginWithAWrongPasswordFails(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                Assert.Equal(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure, host.Com.Login("alice", "wrong", StandIn.SoftID, ""));
            }
        }

        [Fact]
        public void LoginToASoftTheAccountHasNoPermissionForFails()
        {
            using (var host = new StandIn(APIVersion.V1_Normal))
            {
                // A soft id the account has no permission for fails with
                // Fail_Inner_NotFoundExpectedDataItemInResultData, not with an account code.
                Assert.Equal(Enum_ExcuteCode.Fail_Inner_NotFoundExpectedDataItemInResultData, host.Com.Login("alice", "alice123", 9999, ""));
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void ASecondLoginSqueezesTheFirst(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                var com = host.Com;
                com.Login("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
                // Only apidomain is set, so the second SDK state talks to the same StandIn URL.
                var settings = new Dictionary<string, string> { { "apidomain", StandIn.Url } };
                // OtherMachine logs alice in again under its own SDK state, and its login code
                // comes back through RunWithSettings.
                Assert.Equal(Enum_ExcuteCode.Success, StandIn.RunWithSettings(settings, new OtherMachine { Version = version }.Login));
                // The first session learns of the squeeze only on its next Check, and
                // SqueezedByOtherRemark then holds the server's remark.
                Assert.Equal(Enum_ExcuteCode.Fail_Account_SqueezedByOtherUser, com.Check("alice", "alice123", StandIn.SoftID, com.LoginUID));
                Assert.Contains("logged in again", com.SqueezedByOtherRemark);
            }
        }

        /// <summary>A host on another machine, with its own SDK state: it logs in and stays logged in.</summary>
        [Serializable]
        class OtherMachine
        {
            /// <summary>
            /// Set by the object initialiser, so the family travels with the instance to where
            /// Login runs.
            /// </summary>
            public APIVersion Version;

            public void Login()
            {
                // Called before the new object and its Init.
                StandIn.KeepDomainConfig();
                var com = new RENSATRAComClass();
                com.Init(new string[0], StandIn.SoftID, "demo-soft-key", "oem-demo-v1", 600, Version);
                // Stores the login code under "result" in the current AppDomain's data, and the
                // test compares that value.
                AppDomain.CurrentDomain.SetData("result", com.Login("alice", "alice123", StandIn.SoftID, "oem-demo-v1"));
            }
        }

        [Theory]
        [MemberData(nameof(Versions))]
        public void UserDataCallsNeedDataAndASession(APIVersion version)
        {
            using (var host = new StandIn(version))
            {
                var com = host.Com;
                var data = new Dictionary<string, string> { { "a", "1" } };
                com.Login("alice", "alice123", StandIn.SoftID, "");
                // An empty dictionary is refused with Fail_Params_ParamsValueIsInValid even while
                // logged in.
                Assert.Equal(Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid, com.SaveUserData("prefs", new Dictionary<string, string>()).ExcuteCode);
                // A scene that was never saved gives Fail_Business_DataIsNotFound.
                Assert.Equal(Enum_ExcuteCode.Fail_Business_DataIsNotFound, com.GetUserData("never saved").ExcuteCode);
                // The parameterless Out ends the session this object holds.
                com.Out();
                // The data is no longer empty, so these failures come from the ended session
                // alone.
                Assert.Equal(Enum_ExcuteCode.Fail_Account_IsNotLogined, com.SaveUserData("prefs", data).ExcuteCode);
                Assert.Equal(Enum_ExcuteCode.Fail_Account_IsNotLogined, com.GetUserData("prefs").ExcuteCode);
            }
        }

        [Fact]
        public void InitMovesToTheBackupDomainWhenTheMainOneDoesNotAnswer()
        {
            var settings = new Dictionary<string, string> { { "apidomain", "http://127.0.0.1:1" }, { "apidomain_backup", StandIn.Url } };
            // The expected text is built from three parts. First "Demo Soft Lite", the Title of
            // the oem-demo-nowx settings. Then the host domain now in use, which must equal the
            // backup URL. Last "Success", the login code.
            Assert.Equal("Demo Soft Lite " + StandIn.Url + " Success", StandIn.RunWithSettings(settings, InitAndLoginWithSettings));
        }

        static void InitAndLoginWithSettings()
        {
            StandIn.KeepDomainConfig();
            var com = new RENSATRAComClass();
            com.Init(new string[0], StandIn.SoftID, "demo-soft-key", "oem-demo-nowx", 600, APIVersion.V1_Normal);
            var login = com.Login("alice", "alice123", StandIn.SoftID, "");
            // String concatenation turns the Enum_ExcuteCode into its name, so a good login reads
            // "Success".
            AppDomain.CurrentDomain.SetData("result", com.GetOEM("Title") + " " + PublicConst.GetHostDomainUrl() + " " + login);
            // End closes this SDK state before the callback returns.
            com.End();
        }
    }
}
