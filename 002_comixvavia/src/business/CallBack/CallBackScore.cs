using System;
using System.Globalization;
using com.ixvavia.model;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 充值后的推广奖励: a paid order credits the player's promoter (the xy_Spread_Admin row that
    /// links the player to the promoter who brought him).
    /// </summary>
    public class CallBackScore
    {
        /// <summary>
        /// 推广业绩: one xy_Recharge row for the promoter - the order, the paid money and the
        /// promoter's commission (his xy_Recharge_Bl rate fcbl, in percent).
        /// </summary>
        public void AddSpread(string orderId, int userId, string payMoney, int gameId, int serverId)
        {
            xy_Spread_Admin relation = new View.Sociaty.SpreadAdmin().GetSpreadUserByUid(userId);
            if (relation == null)
            {
                return;
            }
            decimal money = decimal.Parse(payMoney);
            xy_Recharge_Bl rate = new View.Account.Account().GetRechargeById(relation.SpreadID);
            decimal pro = rate == null ? 0 : rate.fcbl;
            CultureInfo inv = CultureInfo.InvariantCulture;
            xy_games game = new View.Games.Game().GetGameByID(gameId);
            cynelios server = new View.Games.Server().GetServer(serverId);
            string result = new View.Sociaty.Recharge().Add(new[]
            {
                userId.ToString(), relation.SpreadID.ToString(), relation.Account, money.ToString(inv),
                gameId.ToString(), serverId.ToString(), pro.ToString(inv), (money * pro / 100).ToString(inv),
                game == null ? "" : game.Name, server == null ? "" : server.Name, orderId
            });
            Log.Info(string.Format("推广业绩 {0}: {1}", orderId, result));
        }

        /// <summary>推荐人增加积分/经验: the promoter of userId gets score and exp.</summary>
        public void AddExpScore(int userId, decimal score, decimal exp)
        {
            xy_Spread_Admin relation = new View.Sociaty.SpreadAdmin().GetSpreadUserByUid(userId);
            if (relation == null)
            {
                return;
            }
            new VIP().UserAddExp(relation.SpreadID, score, (int)exp, "推广玩家充值增加");
        }
    }
}
