 

/*
 * Security and SecurityValue each return the string they are given, unchanged.
 */
namespace com.ixvavia.database
{
    internal class SecuritySql
    {
        public static string Security(string sql, string type)
        {
            return sql;
        }

        public static string SecurityValue(string val, string type)
        {
            return val;
        }
    }
}
