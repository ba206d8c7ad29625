/*
 * Client-side enums for login status, logout causes, server location and user type.
 */
namespace PrinoVio.Enumeration
{
    /// <summary>
    /// 登录状态
    /// </summary>
    public enum EnumerationLoginStatus
    {
        /// <summary>
        /// OK is the only positive value, and every error is negative.
        /// </summary>
        OK = 1,
        UserNameEmpty = -1,
        PasswordEmpty = -2,
        UserNameOrPasswordError = -3,
        Repeat = -4,
        TimeOut = -5,
        UnknownError = -6,
    }

    /// <summary>
    /// 注销原因
    /// </summary>
    public enum EnumerationOutCauses
    {
        TimeEnd = 1001,
        IsOutOfTestTime = 1107,
        UserNameOrPasswordError = 2001,
        LinkLost = 3001,
        SqueezedByOtherUser = 4001,
        DataIsError = 5001,
    }

    /// <summary>
    /// 服务器位置
    /// </summary>
    public enum EnumerationServerLoc
    {
        /// <summary>
        /// This is the only member, so an unassigned value (0) names no location.
        /// </summary>
        Remote = 2,
    }

    /// <summary>
    /// 用户类型
    /// </summary>
    public enum EnumerationUserType
    {
        Test = 255,
        User = 0,
        VIP = 1,
    }
}
