/*
 * Compiles the site's engine for this port and runs its GoPay command with the user, game, server,
 * port and order. On engine errors it returns an error text instead.
 */
using System.Collections.Generic;
using com.ixvavia.common;
using com.ixvavia.common.Enums;
using com.ixvavia.model;
namespace com.ixvavia.games
{
    /// <summary>
    /// 充值引擎接口
    /// </summary>
    public class PayEngine
    {
        public string PayGame(xy_users user,xy_games game, cynelios server, xy_ports port, xy_order order)
        {
            string str = "";
            List<string> errors;
            System.Reflection.Assembly ass = new EngineDefine().Ass(port.PortEngine, out errors);
            // Any error skips evaluation; the header and each error are joined with CRLF, one per
            // line.
            if (errors.Count > 0)
            {
                str = "接口引擎错误\r\n";
                foreach (string t in errors)
                {
                    str += t + "\r\n";
                }
            }
            else
            {
                str = new CodeEvaluator().Evaluate(ass, AssemblyCommand.GoPay, user, game, server, port, order); 
            }
            return str;
        }
    }
}
