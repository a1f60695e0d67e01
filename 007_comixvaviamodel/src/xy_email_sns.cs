/*
 * Stores one email verification entry: the user ID, a send-type string, the code, the send time
 * and a used flag, each behind a plain read/write property.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_email_sns】的类
    /// </summary>
    /// <remarks>
    ///		生成时间：2012-11-29 13:34:12<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_email_sns : IModelContext
    {
        #region	模型安全代码
        int id;
        int _Uid;
        /// <summary>
        /// SendType is free text; this class does not limit it to the two documented values.
        /// </summary>
        string _SendType;
        string _code;
        /// <summary>
        /// Starts as DateTime.MinValue; any expiry check must compare it against the current time
        /// in calling code.
        /// </summary>
        DateTime _SendTime;
        /// <summary>
        /// IsUsed starts false on a new instance and changes only when a caller sets it.
        /// </summary>
        bool _IsUsed;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_email_sns()
        {
        }
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 用户ID
        /// </summary>
        public int Uid
        {
            get { return _Uid; }
            set { _Uid = value; }
        }
        /// <summary>
        /// （邮箱验证发送时为sns，忘记密码邮箱验证为findpwd）
        /// </summary>
        public string SendType
        {
            get { return _SendType; }
            set { _SendType = value; }
        }
        /// <summary>
        /// 邮箱验证码
        /// </summary>
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime SendTime
        {
            get { return _SendTime; }
            set { _SendTime = value; }
        }
        /// <summary>
        /// 发送是否已验证
        /// </summary>
        public bool IsUsed
        {
            get { return _IsUsed; }
            set { _IsUsed = value; }
        }
        #endregion
    }
}
