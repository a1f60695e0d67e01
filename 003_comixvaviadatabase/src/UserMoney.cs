using com.ixvavia.model;

namespace com.ixvavia.database
{
    /// <summary>
    /// 用户游戏币账户 (table xy_usermoney, one row per user)
    /// </summary>
    public class UserMoney : General
    {
        public xy_usermoney GetUserMoneyByuid(int uid)
        {
            string sql = "select * from xy_usermoney where [xy_UserId]=" + uid;
            XY.Cache.Delete(XY.MD5(sql));
            var list = GetDatas<xy_usermoney>(sql);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// True while the order (by row id) exists and is not yet settled (状态 not 已完结).
        /// </summary>
        public bool IsNotJZByOrder(int oid)
        {
            var order = GetOrder("[ID]=" + oid);
            return order != null && order.Staus != "已完结";
        }

        /// <summary>
        /// 初始化订单: the game currency held for the order's user goes back to 0. 1 on success, -1 when the
        /// order or the user's balance is missing or the update fails.
        /// </summary>
        public int NoGameCurrency(string orderId)
        {
            var order = GetOrder("[OrderId]='" + (orderId ?? "").Replace("'", "''") + "'");
            var money = order == null ? null : GetUserMoneyByuid(order.UserId);
            if (money == null)
                return -1;
            money.xy_Gamemonry = 0;
            return Update(money) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 结算: the order's game currency is added to its user's current and total game currency. 1 on
        /// success, -1 when the user has no balance row or the update fails.
        /// </summary>
        public int SubNoGameCurrency(xy_order order)
        {
            var money = GetUserMoneyByuid(order.UserId);
            if (money == null)
                return -1;
            money.xy_Gamemonry += order.PayGameMoney;
            money.xy_Moneyall += order.PayGameMoney;
            return Update(money) > 0 ? 1 : -1;
        }

        /// <summary>
        /// The user's current game currency, whole units; 0 without a balance row.
        /// </summary>
        public int GetCurrency(int uid)
        {
            var money = GetUserMoneyByuid(uid);
            return money == null ? 0 : (int)money.xy_Gamemonry;
        }

        private xy_order GetOrder(string where)
        {
            string sql = "select * from xy_order where " + where;
            XY.Cache.Delete(XY.MD5(sql));
            var list = GetDatas<xy_order>(sql);
            return list.Count > 0 ? list[0] : null;
        }
    }
}
