/*
 * Creates a manual make-up order for a game from admin form input. It first checks account, game,
 * server and amount, then creates a local order. Next it posts a signed request to the game's
 * endpoint and maps the returned code to a message. Every outcome, including validation failures,
 * comes back as display text. The game's port record supplies the agent id (Unid), the signing key
 * (Info4) and the endpoint address (Info5).
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.database;
using com.ixvavia.engine;
using com.ixvavia.model;

namespace com.ixvavia.business.View.Order
{
    /// <summary>
    /// Shape of the endpoint's JSON reply. Only code is read.
    /// </summary>
    class G265_json
    {
        public string code;
    }

    public class G265Pay
    {
        private OrderServer os = new OrderServer();

        public string Compensation265G(HttpContext context)
        {
            NameValueCollection Form = sdk.Form(context.Request.Params);
            string compname = Form["compname"];
            string compgame = Form["compgame"];
            string compserver = Form["compserver"];
            int compmoney = XY.ToInt(Form["compmoney"]);

            // The port and the user are looked up before any validation runs, from the raw
            // compgame and compname values.
            xy_ports port = new Port().GetPortByGameId(XY.ToInt(compgame));
            xy_users userInfo = new Account.Account().GetUserByAccount(compname);
            string orderID = "";
            string productname = "265G后台补单";
            common.Enums.OrderType orderType = common.Enums.OrderType.人工补单;

            xy_order od = new OrderManage().GetOrder(orderID);
            OrderManage order = new OrderManage();
            string rxCode = "";
            if (string.IsNullOrEmpty(compname))
            {
                return "充值账号不能为空";
            }
            else if (compgame == "-1")
            {
                return "请选择游戏";
            }
            else if (compserver == "-1")
            {
                return "请选择服务器";
            }
            else if (compmoney < 1)
            {
                return "请输入补单金额";
            }
            else
            {
                // The cap is read on every call, so a changed setting applies to the next request.
                // An amount equal to the cap is allowed.
                int maxComp = XY.ToInt(app.Setting("order_max_comp"));
                if (compmoney > maxComp)
                {
                    return "金额超过设置最大值：" + maxComp;
                }
                if (userInfo == null)
                {
                    return "充值账号不存在";
                }
                // Order creates the record and hands its id back through orderID. Only the code
                // "200" counts as created, and only then is the remote endpoint called.
                rxCode = order.Order(Convert.ToDecimal(compmoney), orderType, Convert.ToInt32(compgame), Convert.ToInt32(compserver), Convert.ToDecimal(compmoney), userInfo.ID, productname, out orderID);
                if (rxCode == "200")
                {
                    string msg = "";
                    string[] compnameArr = compname.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
                    int uid = userInfo.ID;
                    string uname = port.Unid;       // 合作商代理
                    string gid = compgame;
                    string sid = compserver;
                    string oid = orderID;
                    int money = compmoney;
                    string key = port.Info4;
                    // The signature is the lowercased MD5 of uid, agent id, game, server, order
                    // id, amount and key, concatenated in that order without separators. This
                    // matches the field order of postdata. Example: uid 7, agent a, game 3, server
                    // 2, order O1, amount 50 and key K hash "7a32O150K".
                    string mdString = uid + uname + compgame + compserver + orderID + compmoney + port.Info4;
                    string sign = XY.MD5(mdString).ToLower();
                    string postdata = string.Format("uid={0}&mid={1}&gid={2}&sid={3}&oid={4}&money={5}&sign={6}", uid, uname, compgame, compserver, orderID, compmoney, sign);
                    string resultjson = XY.GetUrlByWebClient(port.Info5, postdata, "UTF-8");
                    G265_json g265Rx = XY.JToObject<G265_json>(resultjson);
                    // Codes 1 to 7 are errors. Any other code leaves msg empty and is reported as
                    // success.
                    switch (g265Rx.code)
                    {
                        case "1":
                            msg = "用户名错误";
                            break;
                        case "2":
                            msg = "代理ID错误";
                            break;
                        case "3":
                            msg = "游戏ID错误";
                            break;
                        case "4":
                            msg = "分ID错误";
                            break;
                        case "5":
                            msg = "订单号错误";
                            break;
                        case "6":
                            msg = "未代理的游戏";
                            break;
                        case "7":
                            msg = "加密错误";
                            break;
                    }
                    if (msg == "")
                    {
                        msg = "补单成功！";
                    }
                    return msg;
                }
                else
                {
                    return "创建订单失败！";
                }
            }
        }
    }
}
