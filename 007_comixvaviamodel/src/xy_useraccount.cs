using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_useraccount】的类: 用户银行账户 (a user's bank account for withdrawals)
    /// </summary>
    [Serializable]
    public class xy_useraccount : IModelContext
    {
        public int ID { get; set; }
        /// <summary>银行账户号码</summary>
        public string Account { get; set; }
        /// <summary>账户姓名</summary>
        public string RealName { get; set; }
        /// <summary>添加时间</summary>
        public DateTime Ts { get; set; }
        /// <summary>是否可用</summary>
        public bool Enable { get; set; }
        /// <summary>银行(账户类型)</summary>
        public string UsePeople { get; set; }
        /// <summary>用户编号 (xy_users.ID)</summary>
        public int Users { get; set; }
    }
}
