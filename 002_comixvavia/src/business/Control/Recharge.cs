/*
 * Game-currency account operations on a user's xy_usermoney record, stored through UserMoney.
 * UseGameCurrency creates or updates the record with an amount placed in the game balance, and
 * NoGameCurrency(uid, amount) clears that balance; both add the amount to the running total. The
 * remaining methods forward straight to UserMoney. Failures return -1 and leave a short reason in
 * the shared _error field, read through GetError.
 */
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Account.Agent;



namespace com.ixvavia.business.Control
{
    /// <summary>
    /// 游戏币账户充值业务
    /// </summary>
    public class Recharge
    {
        UserMoney _um = new UserMoney();
        View.Account.Account _account = new View.Account.Account();
        Agent _agent = new Agent();

        /// <summary>
        /// Holds the reason for the most recent failure on this instance. It is not cleared on
        /// success, so read it only after a -1 return.
        /// </summary>
        string _error = "";

        public string GetError
        {
            get { return _error; }
        }



        /// <summary>
        /// 进入内存统一管理
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="gamemoney"></param>
        /// <returns></returns>
        public int UseGameCurrency(int uid, decimal gamemoney)
        {
            // A missing record is created with the amount as both game balance and total, with
            // zero paid. An existing record has its game balance replaced rather than added to
            // while the total grows, e.g. total 100 and amount 30 give game balance 30 and total
            // 130.
            xy_usermoney money = _um.GetUserMoneyByuid(uid);
            if (money == null)
            {
                money = new xy_usermoney
                {
                    xy_Gamemonry = gamemoney,
                    xy_Moneyall = gamemoney,
                    xy_Paymonry = 0,
                    xy_UserId = uid
                };
                var rs = _um.Add(money);
                // A storage result below 1 counts as failure, for both the insert here and the
                // update below.
                if (rs < 1)
                {
                    _error = "add  use error";
                    Log.Error("UseGameCurrency  调用启用游戏币错误:" + _error);
                    return -1;
                }
            }
            else
            {
                money.xy_Gamemonry = gamemoney;
                money.xy_Moneyall = money.xy_Moneyall + gamemoney;
                var rs = _um.Update(money);
                if (rs < 1)
                {
                    _error = "update use error";
                    Log.Error("UseGameCurrency  UserMoneyByuid 错误:" + _error);
                    return -1;
                }
            }
            return 1;

        }

        public bool IsNotJZByOrder(int oid)
        {

            return _um.IsNotJZByOrder(oid);
        }

        /// <summary>
        /// 取消游戏币，退回用户账户
        /// </summary>
        /// <param name="uid">用户编号</param>
        /// <param name="gamemoney">游戏币金额</param>
        /// <returns>成功1</returns>
        public int NoGameCurrency(int uid, decimal gamemoney)
        {
            // Unlike UseGameCurrency, a missing record is a failure here rather than being
            // created.
            var xy_u = _um.GetUserMoneyByuid(uid);
            if (xy_u == null)
            {
                _error = "GetUserMoneyByuid Is null";
                Log.Error("NoGameCurrency  取消游戏币" + _error);
                return -1;
            }

            // The current amount is cleared and the given amount is returned to the total.
            xy_u.xy_Gamemonry = 0;
            // E.g. total 130 and amount 30 leave game balance 0 and total 160.
            xy_u.xy_Moneyall = xy_u.xy_Moneyall + gamemoney;
            var reuslt = _um.Update(xy_u);
            if (reuslt < 1)
            {
                _error = "update use error";
                Log.Error("NoGameCurrency  取消游戏币" + _error);
                return -1;
            }
            // Returns 1 when the update succeeds; a failure is recorded in GetError.
            return 1;
        }

        /// <summary>
        /// 请初始化订单信息
        /// </summary>
        /// <param name="orderId">订单编号</param>
        /// <returns>成功1</returns>
        public int NoGameCurrency(string orderId)
        {
            return _um.NoGameCurrency(orderId);
        }


        /// <summary>
        /// 用户账户游戏币加上结算得到的游戏币
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public int SubNoGameCurrency(xy_order order)
        {
            return _um.SubNoGameCurrency(order);
        }

        public int GetCurrency(int uid)
        {
            return _um.GetCurrency(uid);
        }
        /// <summary>
        /// 充值方式记入
        /// </summary>
        /// <param name="rediser"></param>
        public void AppendMoneyRedire(xy_recharge_moneyway rediser)
        {
        }
    }
}
