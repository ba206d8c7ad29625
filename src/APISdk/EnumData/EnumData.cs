/*
 * Holds the numeric codes exchanged with the service. Enum_ExcuteCode groups results in
 * thousand-wide bands: 1 for success, 1001 to 1203 for parameter, account and business failures,
 * 2xxx inner, 3xxx client, 4xxx SSL API, 5xxx outer, and 9997 to 9999 for default and unexpected
 * cases. The smaller enums name a language type, a request send method and a UKey encryption
 * method.
 */
namespace PrinoVio.APISdk.EnumData
{
    /// <summary>
    /// 执行结果代码
    /// </summary>
    public enum Enum_ExcuteCode
    {
        /// <summary>
        /// This is the only success value and every failure is 1001 or higher, so outcomes must be
        /// compared against Success; a sign or zero test does not tell them apart.
        /// </summary>
        Success = 1,
        Fail_Params_SomeParamsIsNotFound = 1001,
        Fail_Params_ParamsIsError = 1002,
        Fail_Params_ParamsObjectIsNull = 1003,
        Fail_Params_ParamsValueIsInValid = 1004,
        Fail_Account_NotFound = 1101,
        Fail_Account_ValideAccountOrPwdFailure = 1102,
        Fail_Account_LoginRepeater = 1103,
        Fail_Account_AccountIsDisabled = 1104,
        Fail_Account_OverMaxCountOfRegisterDevice = 1105,
        Fail_Account_OverMaxCountOfRegisterDeviceForDay = 1106,
        Fail_Account_VipIsOutofDate = 1107,
        Fail_Account_IsNotLogined = 1108,
        Fail_Account_SqueezedByOtherUser = 1109,
        Fail_Account_CrossVersionID = 1110,
        Fail_Account_CrossDeviceError = 1111,
        Fail_Business_DataIsNotFound = 1201,
        Fail_Business_DataCountIsOutOfRange = 1202,
        Fail_Business_DataItemIsNotDefine = 1203,
        Fail_Inner_Exception = 2101,
        Fail_Inner_ConnectDBFailure = 2102,
        Fail_Inner_ConnectDBTimeOut = 2103,
        Fail_Inner_DeSerializeError = 2201,
        Fail_Inner_NotFoundExpectedDataItemInResultData = 2202,
        Fail_Inner_SerializeError = 2203,
        Fail_Inner_SaveDBDataFailure = 2204,
        Fail_Inner_NotFoundDoNet4 = 2205,
        Fail_Inner_MsscriptError = 2206,
        Fail_Client_RequestAPIException = 3101,
        Fail_Client_RequestAPITimeOut = 3102,
        Fail_Client_APIResultItemParseError = 3103,
        Fail_Client_APIPermValidateFailure = 3104,
        Fail_Client_RequestAPIRedirect = 3301,
        Fail_Client_RequestAPINotFound = 3401,
        Fail_Client_RequestAPIIsServerError = 3500,
        Fail_SSLApi_ClientInfoIsNull = 4001,
        Fail_SSLApi_InvalideLType = 4002,
        Fail_SSLApi_DataIsOutOfTime = 4003,
        Fail_SSLApi_RespDeviceIsError = 4004,
        Fail_SSLApi_BuildPostDataError = 4005,
        Fail_SSLApi_HuDataIsError = 4006,
        Fail_Outer_RequestAPIException = 5101,
        Fail_Outer_RequestAPITimeOut = 5102,
        Fail_Outer_APIPermValidateFailure = 5103,
        Fail_Outer_RequestAPIRedirect = 5301,
        Fail_Outer_RequestAPINotFound = 5401,
        Fail_Outer_RequestAPIIsServerError = 5500,
        Fail_Outer_RequestAPIReturnNotFoundThisData = 5901,
        /// <summary>
        /// Default is 9997, not 0, so a zero-initialized Enum_ExcuteCode matches no member at all.
        /// </summary>
        Default = 9997,
        Fail_Other_UnExpectException = 9998,
        Fail_Other_UnExpectError = 9999,
    }

    /// <summary>
    /// 语言类型
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// Zero, so it is also what an unassigned LanguageType holds.
        /// </summary>
        NULL = 0,
        CSharp_Js = 98,
        CSharp_DES = 99,
        CSharp = 100,
        Vb = 101,
        Java = 102,
    }

    /// <summary>
    /// 请求发送方式
    /// </summary>
    public enum ReqSendType
    {
        /// <summary>
        /// Neither ReqSendType nor UkeyEncryptType has a zero member, so their default value 0 is
        /// unnamed.
        /// </summary>
        HttpSendV1 = 10,
        HttpSendV2 = 20,
    }

    /// <summary>
    /// UKey加密方式
    /// </summary>
    public enum UkeyEncryptType
    {
        UKeyEncryptByJS = 100,
        UkeyEncryptByCsharp = 200,
    }
}
