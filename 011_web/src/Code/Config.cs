using com.ixvavia.model;
using web.Code;
using System.Web; 

namespace web.Code
{
    /// <summary>
    /// 服务端数据初始化
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 用户数据配置
        /// </summary>
        public static xy_users user = new xy_users()
        {
            ID= 1234578,
            Account="test_user",
            Name="测试用户"
        };
        /// <summary>
        /// 游戏配置库
        /// </summary>
        public static xy_games game = new xy_games()
        {
             Name=""
        };
        /// <summary>
        /// 游戏大厅服务器
        /// </summary>
        public static cynelios server = new cynelios()
        {
            ServerNumber="1",ServerNumber2="1"
        };
        /// <summary>
        /// 服务端口
        /// </summary>
        public static xy_ports port = new xy_ports()
        {
            GameKey="",GameUrl="",PayKey="",PayUrl="",UserUrl="",CardUrl="",CardKey="",Info3="",Info4="",Info2="",Info1="",Unid="",GameNubmer="",Info7="",Info8=""
        };
        /// <summary>
        /// 订单数据
        /// </summary>
        public static xy_order order = new xy_order()
        {
             PayMoney=1, OrderId="XY20131246852"
        };
    }
}
