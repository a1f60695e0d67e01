/*
 * Forwards server and game queries and admin actions to the database CfServers class, creating a
 * new instance for each call. Del, Start and Stop read the numeric id form field and return the
 * MSG-0150 text.
 */
using System.Collections.Generic;
using com.ixvavia.model;
using System.Data;

namespace com.ixvavia.business.connect
{
    public class CfServers
    {
        public IList<cynelios> GetServers()
        {
            return new database.CfServers().GetServers();
        }

        public IList<cynelios> deServers(int gameid)
        {
            return new database.CfServers().deServers(gameid);
        }

        public IList<xy_games> GetGames()
        {
            return new database.CfServers().GetGames();
        }

        public  string Del(System.Collections.Specialized.NameValueCollection form)
        {
            // The id is read from the id form field through XY.ToInt.
            int id = XY.ToInt(form["id"]);
            int num = new database.CfServers().Del(id);
            return Lng.Lang("MSG-0150");
        }

        public string Start(System.Collections.Specialized.NameValueCollection form)
        {
            int id = XY.ToInt(form["id"]);
            int num = new database.CfServers().Start(id);
            return Lng.Lang("MSG-0150");
        }

        public string Stop(System.Collections.Specialized.NameValueCollection form)
        {
            int id = XY.ToInt(form["id"]);
            int num = new database.CfServers().Stop(id);
            return Lng.Lang("MSG-0150");
        }

        /// <summary>
        /// The game, server and paging arguments are passed on unchanged, and the total row count
        /// comes back through DataCount.
        /// </summary>
        public  DataTable GetList(int gameid, int serverid, int pageSize, int pageIndex, out int DataCount)
        {
            return new database.CfServers().GetList(gameid, serverid, pageSize, pageIndex, out DataCount);
        }

    }
}
