/*
 * Keeps a static table from Enum_ExcuteCode values to user-facing Chinese messages and looks
 * messages up by code. The static constructor fills the table once, before the first call to
 * GetExcuteTips, and nothing writes to it afterwards, so lookups only read shared state.
 * OutputBase.ErrorMsg goes through this lookup, so each response object reports the message for
 * its current code. Codes left out of InitData fall back to a fixed English placeholder rather
 * than failing.
 */
using System.Collections.Generic;

namespace PrinoVio.APISdk.EnumData
{
    /// <summary>

    /// 响应编码转换的提示信息列表

    /// </summary>
    public class ExcuteCodeTips
    {
        /// <summary>
        /// 定义字典Tips
        /// </summary>
        static Dictionary<Enum_ExcuteCode, string> dictTips = new Dictionary<Enum_ExcuteCode, string>();
        /// <summary>
        /// The runtime runs this once per application domain before first use, so the table is
        /// complete before any lookup.
        /// </summary>
        static ExcuteCodeTips()
        {
            InitData();
        }

        /// <summary>
        /// Entries are set through the indexer, so assigning the same code twice keeps the later
        /// message instead of throwing. Codes are grouped by prefix: parameter, account, business,
        /// inner, client, SSL API, outer and other failures.
        /// </summary>
        static void InitData()
        {
            // Success, followed by the parameter codes for missing, malformed, null or invalid
            // parameters.
            dictTips[Enum_ExcuteCode.Success] = "操作成功";
            dictTips[Enum_ExcuteCode.Fail_Params_SomeParamsIsNotFound] = "缺少部分参数";
            dictTips[Enum_ExcuteCode.Fail_Params_ParamsIsError] = "参数格式错误";
            dictTips[Enum_ExcuteCode.Fail_Params_ParamsObjectIsNull] = "参数对象为空";
            dictTips[Enum_ExcuteCode.Fail_Params_ParamsValueIsInValid] = "部分参数无效";

            // Account codes cover unknown accounts, wrong credentials, repeat or forced logins,
            // disabled accounts, device limits, expired paid or trial use, wrong OEM version and
            // unlicensed devices.
            dictTips[Enum_ExcuteCode.Fail_Account_NotFound] = "账号不存在";
            dictTips[Enum_ExcuteCode.Fail_Account_ValideAccountOrPwdFailure] = "账号或密码错误";
            dictTips[Enum_ExcuteCode.Fail_Account_LoginRepeater] = "重复登录";
            dictTips[Enum_ExcuteCode.Fail_Account_AccountIsDisabled] = "账号已被禁用";
            dictTips[Enum_ExcuteCode.Fail_Account_OverMaxCountOfRegisterDevice] = "账号登录的设备太多";
            dictTips[Enum_ExcuteCode.Fail_Account_OverMaxCountOfRegisterDeviceForDay] = "单日账号登录的设备太多";
            dictTips[Enum_ExcuteCode.Fail_Account_VipIsOutofDate] = "未开通付费版本或试用版已到期,请联系客服开通付费版或者延长试用";
            dictTips[Enum_ExcuteCode.Fail_Account_IsNotLogined] = "检测到一个未登录的业务请求";
            dictTips[Enum_ExcuteCode.Fail_Account_SqueezedByOtherUser] = "未在线或被其他用户挤下线";
            dictTips[Enum_ExcuteCode.Fail_Account_CrossVersionID] = "用户所属的OEM版本错误";
            dictTips[Enum_ExcuteCode.Fail_Account_CrossDeviceError] = "检测到软件在未许可的设备上运行";

            dictTips[Enum_ExcuteCode.Fail_Business_DataIsNotFound] = "业务数据不存在";
            dictTips[Enum_ExcuteCode.Fail_Business_DataCountIsOutOfRange] = "数据记录数超出范围";
            dictTips[Enum_ExcuteCode.Fail_Business_DataItemIsNotDefine] = "数据项没有定义";

            // Inner codes cover database, serialization and runtime-environment failures; some
            // messages tell the user which local setting or component to check.
            dictTips[Enum_ExcuteCode.Fail_Inner_Exception] = "内部异常";
            dictTips[Enum_ExcuteCode.Fail_Inner_ConnectDBFailure] = "连接数据库失败";
            dictTips[Enum_ExcuteCode.Fail_Inner_ConnectDBTimeOut] = "连接数据库超时";
            dictTips[Enum_ExcuteCode.Fail_Inner_DeSerializeError] = "返回对象反序列化失败：请检查计算机日期，语言环境, 软件版本,相关组件的注册..是否正确";
            dictTips[Enum_ExcuteCode.Fail_Inner_NotFoundExpectedDataItemInResultData] = "返回的结果数据中没有发现预期的数据项";

            dictTips[Enum_ExcuteCode.Fail_Inner_SerializeError] = "对象序列化失败";
            dictTips[Enum_ExcuteCode.Fail_Inner_SaveDBDataFailure] = "DBError";
            dictTips[Enum_ExcuteCode.Fail_Inner_NotFoundDoNet4] = "加载.net4.0相关的程序集失败，请检查并安装.net framework4.0";
            // The message names the Msscript.ocx component, the script host that RSAEncryptByJs
            // creates through MSScriptControl.
            dictTips[Enum_ExcuteCode.Fail_Inner_MsscriptError] = "未注册Msscript.ocx组件或js加密脚本异常";

            // Client codes describe failures of this side's own API requests: exceptions,
            // timeouts, result parsing, permission checks, redirects and server errors.
            dictTips[Enum_ExcuteCode.Fail_Client_RequestAPIException] = "客户端请求接口异常,请检查网络";
            dictTips[Enum_ExcuteCode.Fail_Client_RequestAPITimeOut] = "客户端请求接口超时";
            dictTips[Enum_ExcuteCode.Fail_Client_APIResultItemParseError] = "结果数据项转换错误";
            dictTips[Enum_ExcuteCode.Fail_Client_APIPermValidateFailure] = "客户端接口访问权限校验失败";
            dictTips[Enum_ExcuteCode.Fail_Client_RequestAPIRedirect] = "客户端请求的接口，重定向错误";
            dictTips[Enum_ExcuteCode.Fail_Client_RequestAPINotFound] = "客户端请求接口，接口401错误";
            dictTips[Enum_ExcuteCode.Fail_Client_RequestAPIIsServerError] = "客户端请求接口,服务器内部错误";

            // SSL API codes report missing client info, a bad type, expired or foreign packets,
            // post-data building and a wrong data source.
            dictTips[Enum_ExcuteCode.Fail_SSLApi_ClientInfoIsNull] = "客户信息为null";
            dictTips[Enum_ExcuteCode.Fail_SSLApi_InvalideLType] = "错误的L类型";
            dictTips[Enum_ExcuteCode.Fail_SSLApi_DataIsOutOfTime] = "数据包过期";
          
            dictTips[Enum_ExcuteCode.Fail_SSLApi_RespDeviceIsError] = "返回的数据包不是本设备的";
            dictTips[Enum_ExcuteCode.Fail_SSLApi_BuildPostDataError] = "构建post参数错误";
            dictTips[Enum_ExcuteCode.Fail_SSLApi_HuDataIsError] = "数据来源错误";

            // Outer codes mirror the client group for calls to external interfaces, plus a missing
            // or unbound user.
            dictTips[Enum_ExcuteCode.Fail_Outer_RequestAPIException] = "请求外部接口异常";
            dictTips[Enum_ExcuteCode.Fail_Outer_RequestAPITimeOut] = "请求外部接口超时";
            dictTips[Enum_ExcuteCode.Fail_Outer_APIPermValidateFailure] = "外部接口访问权限校验失败";
            dictTips[Enum_ExcuteCode.Fail_Outer_RequestAPIRedirect] = "外部接口被重定向";
            dictTips[Enum_ExcuteCode.Fail_Outer_RequestAPINotFound] = "外部接口401错误";
            dictTips[Enum_ExcuteCode.Fail_Outer_RequestAPIIsServerError] = "外部接口内部错误";
            dictTips[Enum_ExcuteCode.Fail_Outer_RequestAPIReturnNotFoundThisData] = "用户不存在或者老用户未绑定";

            // Default is the code a new OutputBase starts with, so an unset response reads as not
            // yet handled.
            dictTips[Enum_ExcuteCode.Default] = "未处理";
            dictTips[Enum_ExcuteCode.Fail_Other_UnExpectException] = "其它异常";
            dictTips[Enum_ExcuteCode.Fail_Other_UnExpectError] = "其它未知问题";
        }


        /// <summary>
        /// 获得响应枚举码的提示信息
        /// </summary>
        /// <param name="eCode"></param>
        /// <returns></returns>
        public static string GetExcuteTips(Enum_ExcuteCode eCode)
        {
            // GetExcuteTips(Enum_ExcuteCode.Success) returns the success message; a code absent
            // from the table returns "Not Register Error".
            if (dictTips.ContainsKey(eCode))
            {
                return dictTips[eCode];
            }
            return "Not Register Error";
        }
    }
}
