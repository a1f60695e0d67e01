/*
 * Passes game-link lookups by game and user id, and link requests built from form parameters, to a
 * new database CfServers instance per call.
 */
using com.ixvavia.model;
using com.ixvavia.database;
using System.Collections.Specialized;

namespace com.ixvavia.business.connect
{
    public class cGameLink
    {
        //按玩家id查询gamelink
        public cf_gamelink GetGameLink(int gameid, int uid)
        {
            return new database.CfServers().GetGameLink(gameid, uid);
        }
        //转入游戏获得游戏地址      number    gameid   

        public string gamelink(NameValueCollection para)
        {
            return new database.CfServers().gamelink(para);
        }
    }
}
