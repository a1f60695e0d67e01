/*
 * Turns a field selector and partial text from a request into up to ten matching strings for
 * autocomplete. Complete picks one of several fixed lookup queries by the field value and embeds
 * the text in a LIKE '%…%' pattern. It reads the rows through GetDataTable, which keys each result
 * by XY.MD5 of the SQL text and stores new tables with XY.Cache.Add for thirty minutes, so
 * repeated identical inputs can reuse the stored table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Data;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    /// <summary>
    /// 自动完成
    /// </summary>
    public sealed class AotuComplete
    {
        /// <summary>
        /// Created once per instance by EngineFactory and used for every query this class runs.
        /// </summary>
        private readonly DB.Interface.IDataBase _engine = engine.EngineFactory.CreateEngine();
        #region 获得表格
        /// <summary>
        /// 获取非脏读表
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable GetDataTable(string sql)
        {
            // The SQL text itself is the key source, so a different field or different search text
            // produces a different statement and a different key.
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                DataTable table = _engine.Query(sql);
                XY.Cache.Add(key, table, new TimeSpan(0, 30, 0));
                try
                {
                    return table;
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                try
                {
                    return (DataTable)obj;
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion
        #region 自动完成
        /// <summary>
        /// 自动完成
        /// </summary>
        /// <param name="para"></param>
        public IList<string> Complete(NameValueCollection para)
        {
            string field = para["field"];
            // A missing chars value becomes an empty pattern, so '%%' matches every non-null
            // value. Single quotes are doubled so the text stays inside the quoted literal; for
            // example, O'Neil becomes O''Neil.
            string chars = (para["chars"] ?? "").Replace("'", "''");
            string sql = "";
            switch (field)
            {
                case "acc":
                    sql = "select top 10 [account] from xy_users where [account] like '%" + chars + "%'";
                    break;
                case "name":
                    sql = "select top 10 [name] from xy_users where [name] like '%" + chars + "%'";
                    break;
                case "zhang":
                    sql = "select top 10 [account] from xy_Recharge_Bl where [account] like '%" + chars + "%'";
                    break;
                case "tg_zhang":
                    sql = "select top 10 [account] from tg_Recharge_Bl where [account] like '%" + chars + "%'";
                    break;
                case "ip":
                    sql = "select top 10 [ip] from xy_Spread_Admin where [ip] like '%" + chars + "%'";
                    break;
                case "gamename":
                    sql = "select top 10 [Name] from xy_games where [Name] like '%" + chars + "%'";
                    break;
                case "newsmanage":
                    sql = "select top 10 [Title] from xy_article where [Title] like '%" + chars + "%'";
                    break;
            }
            DataTable dt = GetDataTable(sql);
            List<string> list = new List<string>();
            // Each query selects a single column, so dr[0] is the matched value, and the list
            // keeps the database's row order with at most ten entries.
            foreach (DataRow dr in dt.Rows)
            {
                object o = dr[0];
                if (o != null)
                {
                    list.Add(o.ToString());
                }
            }
            return list;
        }
        #endregion
    }
}
