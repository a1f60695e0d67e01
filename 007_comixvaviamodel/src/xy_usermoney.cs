using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_usermoney】的类: 用户游戏币账户 (a user's game-currency balance)
    /// </summary>
    [Serializable]
    public class xy_usermoney : IModelContext
    {
        public int ID { get; set; }
        /// <summary>用户编号 (xy_users.ID)</summary>
        public int xy_UserId { get; set; }
        /// <summary>当前游戏币</summary>
        public decimal xy_Gamemonry { get; set; }
        /// <summary>已支付</summary>
        public decimal xy_Paymonry { get; set; }
        /// <summary>累计游戏币</summary>
        public decimal xy_Moneyall { get; set; }
    }
}
