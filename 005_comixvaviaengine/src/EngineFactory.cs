/*
 * Builds the IDataBase engine named in /config/database.config and keeps it in a static field, so
 * later calls return the same instance without rereading the file. The path is resolved through
 * the current HTTP request.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Web;
using System.Xml;
using System.Data;

namespace com.ixvavia.engine
{
    /// <summary>
    /// 带你工厂
    /// </summary>
    public class EngineFactory
    {

        private static IDataBase _dbserver = null;
        /// <summary>
        /// 构造数据库访问实例
        /// </summary>
        /// <returns></returns>
        public static IDataBase CreateEngine()
        {
            if (_dbserver != null)
                return _dbserver;

            string config = HttpContext.Current.Server.MapPath("/config/database.config");
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(config);

            if (xmlDoc.DocumentElement != null)
            {
                // Children are read by position: the first holds the engine name and the second
                // holds the connection string. Comment or whitespace nodes count as children too.
                string name = xmlDoc.DocumentElement.ChildNodes[0].InnerText;
                string con = xmlDoc.DocumentElement.ChildNodes[1].InnerText;
                switch (name.ToLower().Trim())
                {
                    case "mysql":
                        _dbserver = new MySqlServer(con);
                        break;
                    case "sqlite":
                        _dbserver = new SqliteServer(con);
                        break;
                    // Any name other than mysql or sqlite, after lowercasing and trimming, selects
                    // SQL Server, e.g. " MSSQL " or an empty name.
                    default:
                        _dbserver = new MsSqlServer(con);
                        break;
                }
                return _dbserver;
            }

            throw new DataException("The database configuration file error.");
        }
    }
}
