using com.ixvavia.model;

namespace com.ixvavia.common
{
    /// <summary>
    /// 游戏接口 (what the C# code inside a .eng file implements; CodeEvaluator calls it)
    /// </summary>
    public interface CodeInterface
    {
        string OnPlay(xy_users user, xy_games game, cynelios server, xy_ports port);

        string OnPay(xy_users user, xy_games game, cynelios server, xy_ports port, xy_order order);

        string User(xy_users user, xy_games game, cynelios server, xy_ports port);

        string Card(xy_users user, xy_games game, cynelios server, xy_ports port);
    }
}
