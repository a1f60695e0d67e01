using com.ixvavia.database;
using System.Data;

namespace com.ixvavia.business
{
    public class PageEngine
    {
        public DataTable gt(string selfSql)
        {
            selfSql = selfSql.ToLower();
            if (selfSql.Contains(" delete ") || selfSql.Contains(" update ") || selfSql.Contains(" insert "))
            {
                return new DataTable();
            }
            com.ixvavia.database.PageEngine pe = new database.PageEngine();
            return pe.GetDataTable(selfSql);
        }

        public DataSet gs(string selfSql)
        {
            selfSql = selfSql.ToLower();
            if (selfSql.Contains(" delete ") || selfSql.Contains(" update ") || selfSql.Contains(" insert "))
            {
                return new DataSet();
            }
            com.ixvavia.database.PageEngine pe = new database.PageEngine();
            return pe.GetDataSet(selfSql);
        }
    }
}
