/*
 * Delivers a game purchase for the user, game, server and port named by the uid, gid and sid
 * request parameters, and writes whatever result string the game engine returns. When an oid is
 * present, the stored order is passed to PayEngine.PayGame. Without one, each looked-up object is
 * checked for null and UserEngine.PayGame is called with no order. An exception from the engine
 * call becomes the response text.
 */
using System;
using com.ixvavia.model;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;
using System.Web;
using com.ixvavia.database;

namespace com.ixvavia.business.CallBack
{
    public class tg_gai
    {
        public void CallBack(HttpContext context)
        {
            // The lock is taken on this request's HttpContext object, so it serialises only code
            // that locks the same context instance.
            lock (context)
            {
                string gid = context.Request.Params["gid"];
                string sid = context.Request.Params["sid"];
                string uid = context.Request.Params["uid"];
                string oid = context.Request.Params["oid"];
                // Only a non-null, non-empty oid selects the order-based branch.
                if (oid != "" && oid != null)
                {
                    xy_users user = new com.ixvavia.business.View.Account.Account().GetUserByAccount(XY.ToInt(uid));
                    OrderManage order = new OrderManage();
                    xy_order Order = order.GetOrder(oid);
                    com.ixvavia.games.PayEngine player = new com.ixvavia.games.PayEngine();
                    // GetGame returns a list and its first element is taken; an empty list throws
                    // here, outside the try block, so that exception is not written to the
                    // response.
                    xy_games game = new Game().GetGame(XY.ToInt(gid))[0];
                    cynelios server = new Server().GetServer(XY.ToInt(sid));
                    xy_ports port = new Port().GetPortByGameId(XY.ToInt(gid));
                    try
                    {
                        string results = player.PayGame(user, game, server, port, Order);
                        context.Response.Write(results);
                    }
                    catch (Exception ex)
                    {
                        context.Response.Write(ex.Message.ToString());
                    }
                }
                else
                {
                    xy_users user = new com.ixvavia.business.View.Account.Account().GetUserByAccount(XY.ToInt(uid));
                    com.ixvavia.games.PayEngine player = new com.ixvavia.games.PayEngine();
                    xy_games game = new Game().GetGame(XY.ToInt(gid))[0];
                    cynelios server = new Server().GetServer(XY.ToInt(sid));
                    xy_ports port = new Port().GetPortByGameId(XY.ToInt(gid));
                    // The checks run in the order game, user, server, port, and the first missing
                    // object ends the request with its own message.
                    if (game == null)
                    {
                        context.Response.Write("game为空");
                        return;
                    }
                    if (user == null)
                    {
                        context.Response.Write("user为空");
                        return;
                    }
                    if (server == null)
                    {
                        context.Response.Write("server为空");
                        return;
                    }
                    if (port == null)
                    {
                        context.Response.Write("port为空");
                        return;
                    }

                    try
                    {
                        // This branch calls UserEngine instead of PayEngine and passes null in
                        // place of an order.
                        string results = new com.ixvavia.games.UserEngine().PayGame(user, game, server, port, null);
                        context.Response.Write(results);
                    }
                    catch (Exception ex)
                    {
                        context.Response.Write(ex.Message.ToString());
                    }
                }
            }
        }
    }


}
