/*
 * A test page reached through /test.html. The cmd parameter selects one CodeInterface call on
 * IXVAVIA with the static Config data. The result is stored as "ret", with the pay MD5, sign and
 * action values, in ConfigKey for the template. IXVAVIA returns fixed strings without reading its
 * arguments.
 */
using System.Web;
using web.Code;
using com.ixvavia.model;
using com.ixvavia.games;
using com.ixvavia.common;
using com.ixvavia;

namespace web.ixlenex
{
    internal class Test
    {
        /// <param name="content"></param>
        internal void EngTest(HttpApplication content)
        {
            var action = content.Request.Params["cmd"];
            var test = new IXVAVIA();
            string back = "";
            // Matching is case-sensitive; a missing cmd or any other value yields the error text.
            switch (action)
            { 
                case "game":
                    // Unlike the engine call in Eng.Run, this OnPlay receives no order.
                    back = test.OnPlay(Config.user, Config.game, Config.server, Config.port);
                    break;
                case "pay":
                    back = test.OnPay(Config.user, Config.game, Config.server, Config.port, Config.order);
                    break;
                case "user":
                    back = test.User(Config.user, Config.game, Config.server, Config.port);
                    break;
                case "card":
                    back = test.Card(Config.user, Config.game, Config.server, Config.port);
                    break;
                default:
                    back = "error : 未定义cmd命令!";
                    break;
            }
            ConfigKey.Insert("ret", back);
            ConfigKey.Insert("md5", XY.GAME_PAY_MD5);
            ConfigKey.Insert("sign", XY.GAME_PAY_SIGN);
            ConfigKey.Insert("action", XY.GAME_PAY_ACTION);
        }
         
    }

    /// <summary>
    /// Returns "" for play, "0.0" for pay and "-255" for user and card, whatever the input.
    /// </summary>
    public class IXVAVIA : CodeInterface
    {
        public string OnPlay(xy_users user, xy_games game, cynelios server, xy_ports port)
        {
            return "";
        }

        public string OnPay(xy_users user, xy_games game, cynelios server, xy_ports port, xy_order order)
        {
            return "0.0";
        }

        public string User(xy_users user, xy_games game, cynelios server, xy_ports port)
        {
            return "-255"; 
        }

        public string Card(xy_users user, xy_games game, cynelios server, xy_ports port)
        {
            return "-255"; 
        }
    }
    
}
