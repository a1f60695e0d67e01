/*
 * Implements ICPSystem. The only method with real behaviour is PostOrder, which passes a paid
 * order on for commission handling. When the config file cplian.txt exists, PostOrder sends the
 * order, user, game and server details to the address read from that file. When the file is
 * missing, it records the commission in-process through CallBackScore instead. ProReg and
 * ApplyWard only hand back a new, empty AjaxJson.
 */
using System;
using System.Web;

namespace com.ixvavia.business.CPS
{
    internal class CPSystem : ICPSystem
    {
        private bool Validation(string pid,string  sign)

        {
            return true;
        }

        internal void OnError(string err, string y,string url,int sip)

        {
        }

        public void ProReg(System.Web.HttpRequest Request, out CpsApi.AjaxJson ajax)
        {
            ajax = new CpsApi.AjaxJson();
        }

        public void PostOrder(com.ixvavia.model.xy_order order)
        {
            Log.Error("CP分开始:");
            // The user, game and server are looked up by the order's ids, and their fields are
            // read below, so each lookup must return a record.
            model.xy_users User = new View.Account.Account().GetUserByAccount(order.UserId);
            model.xy_games game = new View.Games.Game().GetGameByID(order.gameid);
            model.cynelios server = new View.Games.Server().GetServer(order.serverid);
            String path = System.Web.HttpContext.Current.Request.MapPath("/config/cplian.txt");
            if (System.IO.File.Exists(path))
            {
                string url = System.IO.File.ReadAllText(path) + "tg_Rechargefen.ashx";
                // Spread_ID is sent empty. The other pairs are joined as name=value fields
                // separated by ampersands.
                string  strSend = "Spread_ID=&Userid=" + User.ID + "&R_Account=" + User.Account + "&R_Money="
                    + order.PayMoney + "&GameID=" + game.ID
                    + "&GameName=" + game.Name + "&ServerID=" + server.ID + "&ServerName=" + server.Name + "&"
                    + "dingdan=" + order.OrderId;
               String str= XY.GetUrlByWebClient(url,strSend, "utf-8");
               // Any reply other than the exact text ok counts as a failure and is logged together
               // with the full request.
               if (str != "ok")
               {
                   Log.Error("CP分返回:"+str);
                   OnError("充值完结通知错误:" + str, "注册", url+"?"+strSend, 100000);

               }
            }
            else
            {
                // With no config file, the commission is recorded locally using the same order,
                // user, amount, game and server values.
                new com.ixvavia.business.CallBack.CallBackScore().AddSpread(order.OrderId, User.ID, order.PayMoney.ToString()
                    , game.ID, server.ID);
            }
        }

        #region ICP 成员

        public void ApplyWard(HttpRequest Request, out CpsApi.AjaxJson ajax)
        {
            ajax = new CpsApi.AjaxJson();
        }

        #endregion
    }
}
