using System;
using System.Reflection;
using com.ixvavia.common.Enums;
using com.ixvavia.model;

namespace com.ixvavia.common
{
    /// <summary>
    /// 执行接口程序集: finds the CodeInterface class in the compiled assembly and runs the command's member
    /// </summary>
    public class CodeEvaluator
    {
        public string Evaluate(Assembly assembly, AssemblyCommand command, xy_users user, xy_games game, cynelios server, xy_ports port, xy_order order)
        {
            foreach (Type t in assembly.GetTypes())
            {
                if (!t.IsClass || t.IsAbstract || !typeof(CodeInterface).IsAssignableFrom(t)) continue;
                var code = (CodeInterface)Activator.CreateInstance(t);
                switch (command)
                {
                    case AssemblyCommand.OnPlay: return code.OnPlay(user, game, server, port);
                    case AssemblyCommand.GoPay: return code.OnPay(user, game, server, port, order);
                    case AssemblyCommand.Create: return code.User(user, game, server, port);
                    case AssemblyCommand.GetCard: return code.Card(user, game, server, port);
                }
            }
            return "";
        }
    }
}
