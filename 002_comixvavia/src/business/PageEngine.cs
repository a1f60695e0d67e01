/*
 * Runs caller-supplied SQL as read-only: the text is lower-cased, answered with an empty DataTable
 * or DataSet if it contains a modifying keyword, and otherwise passed to the database-layer
 * PageEngine.
 */
using com.ixvavia.database;
using System.Data;
using System.Text.RegularExpressions;

namespace com.ixvavia.business
{
    public class PageEngine
    {
        /// <summary>
        /// Matches whole words only, so "updated_at" passes but "update" is caught; the pattern is
        /// lower-case, which is why both callers lower-case the text first.
        /// </summary>
        private static bool IsModifying(string sql)
        {
            return Regex.IsMatch(sql, @"\b(?:delete|update|insert|drop|alter|truncate|create|merge|grant|revoke|deny|into|exec\w*|sp_\w+|xp_\w+)\b");
        }

        public DataTable gt(string selfSql)
        {
            selfSql = selfSql.ToLower();
            if (IsModifying(selfSql))
            {
                return new DataTable();
            }
            com.ixvavia.database.PageEngine pe = new database.PageEngine();
            return pe.GetDataTable(selfSql);
        }

        public DataSet gs(string selfSql)
        {
            selfSql = selfSql.ToLower();
            if (IsModifying(selfSql))
            {
                return new DataSet();
            }
            com.ixvavia.database.PageEngine pe = new database.PageEngine();
            return pe.GetDataSet(selfSql);
        }
    }
}
