/*
 * Checks the parts of the SSL API: new login SNs after an SSL login, and LoginForBox's need for a
 * device code. It also checks that a login works under each language type and under the multipart
 * send type, and that CheckAPIRespData refuses answers by their time or device. Settings-dependent
 * runs go through StandIn.RunWithSettings with a static callback that reports its codes under the
 * AppDomain data key "result".
 */
using System;
using System.Collections.Generic;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Model.UCenterOutput;
using PrinoVio.APISdk.ServerAPIV2;
using PrinoVio.APISdk.ServerAPIV2.SSLCore;
using PrinoVio.APISdk.Utils;
using Xunit;

namespace PrinoVio.Tests
{
    /// <summary>The rules that the SSL API (V2_SP) rests on.</summary>
    public class SslTests
    {
        [Fact]
        public void GetLoginSNAfterAnSslLoginGivesANewSN()
        {
            using (var host = new StandIn(APIVersion.V2_SP))
            {
                host.Com.Login("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
                // Unlike the non-SSL call, this one takes the soft id, and the answer echoes
                // UserName.
                OutputForGetLoginSN first = AccountValidateUtilForSSL.GetLoginSN("alice", "alice123", StandIn.SoftID);
                Assert.Equal(Enum_ExcuteCode.Success, first.ExcuteCode);
                Assert.Equal("alice", first.UserName);
                // Each call issues a new SN.
                Assert.NotEqual(first.LoginSN, AccountValidateUtilForSSL.GetLoginSN("alice", "alice123", StandIn.SoftID).LoginSN);
                Assert.Equal(Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure, AccountValidateUtilForSSL.GetLoginSN("alice", "wrong", StandIn.SoftID).ExcuteCode);
            }
        }

        [Fact]
        public void LoginForBoxNeedsTheMachinesDeviceCode()
        {
            // Reads StandIn.Server only for what its getter does, before the first call.
            _ = StandIn.Server;
            OutputForUpdateAPIForBox box = AccountValidateUtilForSSL.LoginForBox("alice", "alice123", StandIn.SoftID, "oem-demo-v1");
            // Mono has no System.Management, so the machine gives no device code to log in with.
            if (HardDeviceUtils.GetDeviceCode() == "")
            {
                // With no device code the post data can't be built, and LoginForBox reports
                // Fail_SSLApi_BuildPostDataError.
                Assert.Equal(Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError, box.ExcuteCode);
            }
            else
            {
                Assert.Equal(Enum_ExcuteCode.Success, box.ExcuteCode);
                // SoftPerm is keyed by the soft id as a string.
                Assert.Equal("0", box.SoftPerm[StandIn.SoftID.ToString()].ProUser);
            }
        }

        [Theory]
        [InlineData("languagetype", "98")]
        [InlineData("languagetype", "99")]
        [InlineData("languagetype", "100")]
        [InlineData("sendtype", "20")]
        public void EachLanguageTypeAndTheMultipartSendTypeReachALogin(string key, string value)
        {
            // The tested key and value are added beside apidomain, so each run changes just one
            // setting.
            var settings = new Dictionary<string, string> { { "apidomain", StandIn.Url }, { key, value } };
            // The expected text is the login code and then the check code, each written by its
            // enum name.
            Assert.Equal("Success Success", StandIn.RunWithSettings(settings, LoginAndCheckWithSettings));
        }

        static void LoginAndCheckWithSettings()
        {
            StandIn.KeepDomainConfig();
            var com = new RENSATRAComClass();
            com.Init(new string[0], StandIn.SoftID, "demo-soft-key", "oem-demo-v1", 600, APIVersion.V2_SP);
            var login = com.Login("carol", "carol789", StandIn.SoftID, "");
            // Check uses the LoginUID from this login, so it runs after Login.
            AppDomain.CurrentDomain.SetData("result", login + " " + com.Check("carol", "carol789", StandIn.SoftID, com.LoginUID));
            com.End();
        }

        [Fact]
        public void CheckAPIRespDataRefusesAStaleAnswerAndAnotherDevicesAnswer()
        {
            // The device code the SDK compares against, so the good answer matches it.
            string device = AccountValidateUtilForSSL.DeviceCode;
            // Same format as the RespTime values the check reads.
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Two days old, which CheckAPIRespData reports as Fail_SSLApi_DataIsOutOfTime.
            var stale = new OutputBase { ExcuteCode = Enum_ExcuteCode.Success, RespDeviceCode = device, RespTime = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss") };
            // Fresh time but a device code with "-other" appended, so only the device differs.
            var otherDevice = new OutputBase { ExcuteCode = Enum_ExcuteCode.Success, RespDeviceCode = device + "-other", RespTime = now };
            var good = new OutputBase { ExcuteCode = Enum_ExcuteCode.Success, RespDeviceCode = device, RespTime = now };

            Assert.Equal(Enum_ExcuteCode.Fail_SSLApi_DataIsOutOfTime, SSLAPICore.CheckAPIRespData(stale));
            Assert.Equal(Enum_ExcuteCode.Fail_SSLApi_RespDeviceIsError, SSLAPICore.CheckAPIRespData(otherDevice));
            Assert.Equal(Enum_ExcuteCode.Success, SSLAPICore.CheckAPIRespData(good));
            // IsAttackRespData returns true for the out-of-time code.
            Assert.True(SSLAPICore.IsAttackRespData(SSLAPICore.CheckAPIRespData(stale)));
        }
    }
}
