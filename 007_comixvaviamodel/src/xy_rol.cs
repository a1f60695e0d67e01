/*
 * Keeps per-user state for one user ID: verification flags and counts, first-login and login time,
 * sign-in status with its date and consecutive count, three key/value string pairs with a run
 * flag, and an email with a checked flag. All properties are pass-through, so the class never
 * updates the sign-in streak, resets the daily flag or ties the email to CheckMail. Callers must
 * change related fields together.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_rol】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：游戏用户权限<br/>
    ///		生成时间：2012-11-17 12:45:02<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_rol : IModelContext
    {
        #region	模型安全代码
        /// <summary>
        /// id and uid are separate values; both start at 0 and are set independently.
        /// </summary>
        int _id;
        int _uid;
        bool _isrealname;
        /// <summary>
        /// realCount is an int, not a bool, so it can hold more than two values while isrealname
        /// holds only true or false; the two are not kept consistent here.
        /// </summary>
        int _realCount;
        /// <summary>
        /// firstlogin is an int flag, 0 on a new instance.
        /// </summary>
        int _firstlogin;
        DateTime _logintime;
        /// <summary>
        /// SignIn, SignInDate and SignInCount are separate fields. For example, after a caller
        /// stores SignIn 1 and SignInCount 3, both stay that way on later days until a caller
        /// compares SignInDate with the current date and writes new values.
        /// </summary>
        int _signIn;
        DateTime _signInDate;
        int _signInCount;
        string _sy_Key;
        string _sy_Value;
        /// <summary>
        /// sy_Run is a bool that starts false and is not linked to whether sy_Key or sy_Value hold
        /// anything.
        /// </summary>
        bool _sy_Run;
        string _Email;
        /// <summary>
        /// CheckMail is not reset when Email changes; a caller replacing the address must clear it
        /// too if it should no longer read as checked.
        /// </summary>
        bool _CheckMail;
        /// <summary>
        /// The numbered pairs sy_Key1/sy_Value1 and sy_Key2/sy_Value2 repeat the first pair's
        /// shape; each string is independent and starts null.
        /// </summary>
        string _sy_Key1;
        string _sy_Value1;
        string _sy_Key2;
        string _sy_Value2;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_rol()
        {
        }
        /// <summary>
        /// 自增ID
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        /// <summary>
        /// 是否已完成实名认证
        /// </summary>
        public bool isrealname
        {
            get { return _isrealname; }
            set { _isrealname = value; }
        }

        /// <summary>
        /// 是否进行过实名认证
        /// </summary>
        public int realCount
        {
            get { return _realCount; }
            set { _realCount = value; }
        }

        /// <summary>
        /// 是否是首次登录
        /// </summary>
        public int firstlogin
        {
            get { return _firstlogin; }
            set { _firstlogin = value; }
        }

        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime logintime
        {
            get { return _logintime; }
            set { _logintime = value; }
        }

        /// <summary>
        /// 签到（0未签到，1已签）
        /// </summary>
        public int SignIn
        {
            get { return _signIn; }
            set { _signIn = value; }
        }

        /// <summary>
        /// 签到时间
        /// </summary>
        public DateTime SignInDate
        {
            get { return _signInDate; }
            set { _signInDate = value; }
        }

        /// <summary>
        /// 连续签到次数
        /// </summary>
        public int SignInCount
        {
            get { return _signInCount; }
            set { _signInCount = value; }
        }

        /// <summary>
        /// 玩游戏临时标识
        /// </summary>
        public string sy_Key
        {
            get { return _sy_Key; }
            set { _sy_Key = value; }
        }

        /// <summary>
        /// 玩游戏临时数据
        /// </summary>
        public string sy_Value
        {
            get { return _sy_Value; }
            set { _sy_Value = value; }
        }

        /// <summary>
        /// 临时数据启动状态
        /// </summary>
        public bool sy_Run
        {
            get { return _sy_Run; }
            set { _sy_Run = value; }
        }

        /// <summary>
        /// 用户邮箱
        /// </summary>
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        /// <summary>
        /// 用户是否验证邮箱（false/未验证，/true已验证）
        /// </summary>
        public bool CheckMail
        {
            get { return _CheckMail; }
            set { _CheckMail = value; }
        }
        /// <summary>
        /// 游戏临时标识1
        /// </summary>
        public string sy_Key1
        {
            get { return _sy_Key1; }
            set { _sy_Key1 = value; }
        }
        /// <summary>
        /// 游戏临时信息1
        /// </summary>
        public string sy_Value1
        {
            get { return _sy_Value1; }
            set { _sy_Value1 = value; }
        }
        /// <summary>
        /// 游戏临时标识2
        /// </summary>
        public string sy_Key2
        {
            get { return _sy_Key2; }
            set { _sy_Key2 = value; }
        }
        /// <summary>
        /// 游戏临时信息2
        /// </summary>
        public string sy_Value2
        {
            get { return _sy_Value2; }
            set { _sy_Value2 = value; }
        }
        #endregion
    }
}
