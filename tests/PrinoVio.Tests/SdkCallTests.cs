/*
 * Calls the SDK's public static helpers directly against StandIn.Server; a session object is used
 * only where a test needs a LoginUID. Results are checked by their ExcuteCode and by the seeded
 * accounts' values, such as soft 1001's permissions for alice and agent 102 for bob.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PrinoVio.APISdk.ComDefine;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.ServiceAPI;
using PrinoVio.APISdk.Utils;
using Xunit;

namespace PrinoVio.Tests
{
    /// <summary>The SDK's public static calls against the stand-in server.</summary>
    public class SdkCallTests
    {
        public SdkCallTests()
        {
            // Reads StandIn.Server only for what its getter does. xUnit builds a new instance for
            // each test, so this runs before every test.
            _ = StandIn.Server;
        }

        [Fact]
        public void LoginForBoxAnswersTheAccountsSoftPermissions()
        {
            var box = AccountValidateUtil.LoginForBox("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
            Assert.Equal(Enum_ExcuteCode.Success, box.ExcuteCode);
            // SoftPerm is keyed by the soft id as a string, "1001".
            Assert.Equal("Demo Soft", box.SoftPerm["1001"].SoftName);
            Assert.Equal("0", box.SoftPerm["1001"].ProUser);
            Assert.Equal(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure, AccountValidateUtil.LoginForBox("alice", "wrong", StandIn.SoftID, "").ExcuteCode);
        }

        [Fact]
        public void GetLoginSNGivesANewSNForAValidAccount()
        {
            var first = AccountValidateUtil.GetLoginSN("bob", "bob456");
            Assert.Equal(Enum_ExcuteCode.Success, first.ExcuteCode);
            // Two calls in a row with the same account give different SNs, so each call issues a
            // new one.
            Assert.NotEqual(first.LoginSN, AccountValidateUtil.GetLoginSN("bob", "bob456").LoginSN);
            Assert.Equal(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure, AccountValidateUtil.GetLoginSN("bob", "wrong").ExcuteCode);
        }

        [Fact]
        public void GetServerDateTimeReadsTheServersTime()
        {
            var time = new ServerUtil().GetServerDateTime();
            Assert.Equal(Enum_ExcuteCode.Success, time.ExcuteCode);
            // ServerDateTime is a string. It must parse and lie within one minute either side of
            // the local clock.
            Assert.InRange(DateTime.Parse(time.ServerDateTime), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void SendRequestByGetForClientWithNoCheckTextReturnsTheAnswer()
        {
            // With false and null the answer is returned without a check text, so ResponseData is
            // the raw time string.
            var result = HttpRequestTools.SendRequestByGetForClient(StandIn.Url + "/CommonAPI/Time.ashx", 15, Encoding.UTF8, false, null);
            Assert.InRange(DateTime.Parse(result.ResponseData), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void AMultipartPostKeepsTheEqualsSignsOfAValue()
        {
            using (var host = new StandIn(APIVersion.V1_Normal))
            {
                host.Com.Login("carol", "carol789", StandIn.SoftID, "");
                string base64 = Base64Tool.EncodeBase64(JsonConvertUtil.SerializeObject(new Dictionary<string, string> { { "a", "1" } }));
                // The base64 ends in '=', the character the multipart post must keep within the
                // value.
                Assert.EndsWith("=", base64);
                // The form is built by hand, with the session's LoginUID and the scene name
                // "multipart".
                string form = "username=carol&scenename=multipart&softid=1001&loginuid=" + host.Com.LoginUID + "&jsondata=" + base64;
                new HttpRequestToolsV2().SendRequestByPost(new[] { StandIn.Url + "/SoftAttr/SetSceneUserData.ashx" }, 15, form, false);
                // Reading the scene back through the session shows that the JSON arrived whole.
                Assert.Equal("1", host.Com.GetUserData("multipart").UserData["a"]);
            }
        }

        [Fact]
        public void GetNewOemMapsAnOldKeyToItsNewOne()
        {
            Assert.Equal("oem-demo-v1", getNewOem.GetNewOem("oem-demo-v0", StandIn.SoftID).NewOem);
            // An unknown key fails with Fail_Business_DataIsNotFound rather than returning an
            // empty NewOem.
            Assert.Equal(Enum_ExcuteCode.Fail_Business_DataIsNotFound, getNewOem.GetNewOem("no-such-key", StandIn.SoftID).ExcuteCode);
        }

        [Fact]
        public void GetAgentIdAnswersTheAccountsAgentAndARegistrationLink()
        {
            var agent = GetAgentIdUtil.GetAgentId(StandIn.SoftID, "bob", "oem-demo-v1");
            // 102 is also the AgentID that bob's session gets at login.
            Assert.Equal(102, agent.AgentId);
            Assert.Contains("agentid=102", agent.RegLink);
            Assert.Equal(Enum_ExcuteCode.Fail_Account_NotFound, GetAgentIdUtil.GetAgentId(StandIn.SoftID, "nobody", "").ExcuteCode);
        }

        [Fact]
        public void GetAnnounceAnswersTheSoftsAnnouncements()
        {
            // Soft 1001 has three announcements. Soft 2002 answers only its own title, so the list
            // depends on the soft id.
            Assert.Equal(3, AnnounceUtil.GetAnnounce(101, StandIn.SoftID).AnnounceList.Count);
            Assert.Equal(new[] { "Other soft's news" }, AnnounceUtil.GetAnnounce(101, 2002).AnnounceList.Select(a => a.Title));
        }

        [Fact]
        public void GetEncryptDataGivesA128ByteCipherTextThatDiffersEachTime()
        {
            string first = DataComDefine.GetEncryptData("hello");
            // 128 bytes make 42 full groups of three with 2 bytes left, so base64 needs 43 groups
            // of four characters: 172.
            Assert.Equal(172, first.Length);
            Assert.Equal(128, Convert.FromBase64String(first).Length);
            // The same text gives a different cipher on each call.
            Assert.NotEqual(first, DataComDefine.GetEncryptData("hello"));
        }

        [Fact]
        public void GetEncryptDataRefusesEmptyAndOver117ByteTexts()
        {
            Assert.Equal("", DataComDefine.GetEncryptData(""));
            // 117 'a' characters still encrypt, while 118 give an empty string, as does empty
            // text.
            Assert.Equal("", DataComDefine.GetEncryptData(new string('a', 118)));
            Assert.Equal(172, DataComDefine.GetEncryptData(new string('a', 117)).Length);
        }
    }
}
