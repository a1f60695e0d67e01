/*
 * Stores one SMS verification-code entry: user, phone number, code, a send count and the last send
 * time, each kept in a private field and exposed through a pass-through property. No logic lives
 * here, so counting sends or expiring codes must be done by the code that reads and writes these
 * properties.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【sms_phonelog】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理发送短信验证码记录<br/>
    ///		生成时间：2012-11-17 12:45:04<br/>
    /// </remarks>
    [System.Serializable]
    public class sms_phonelog : IModelContext
    {
        #region	模型安全代码
        int _ID;
        int _uID;
        /// <summary>
        /// Starts at 0 and is never incremented or reset by this class; a caller must read it,
        /// change it and write it back.
        /// </summary>
        int _SendCount;
        string _Phone;
        string _SendCode;
        /// <summary>
        /// Defaults to DateTime.MinValue, which compares earlier than any real send time.
        /// </summary>
        DateTime _LastSendTime;
        /// <summary>
        /// 构造函数
        /// </summary>
        public sms_phonelog()
        {
        }
        /// <summary>
        /// 编号
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int Uid
        {
            get { return _uID; }
            set { _uID = value; }
        }

        /// <summary>
        /// 当日发送短信验证次数
        /// </summary>
        public int SendCount
        {
            get { return _SendCount; }
            set { _SendCount = value; }
        }

        /// <summary>
        /// 发送的手机号码
        /// </summary>
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }

        /// <summary>
        /// 短信验证码
        /// </summary>
        public string SendCode
        {
            get { return _SendCode; }
            set { _SendCode = value; }
        }

        /// <summary>
        /// 最后发送日期
        /// </summary>
        public DateTime LastSendTime
        {
            get { return _LastSendTime; }
            set { _LastSendTime = value; }
        }
        #endregion
    }
}
