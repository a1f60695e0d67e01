/*
 * Returns a one-row DataSet counting distinct xy_order user ids and xy_user_fields rows before a
 * given time, plus their integer percentage.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using com.ixvavia.model;

namespace com.ixvavia.database
{
    public partial class SjManager
    {
        public DataSet GetUserFFL(string datetime)
        {
            // Null becomes empty, and single quotes are doubled so the value stays inside its SQL
            // literal.
            string safeTime = (datetime ?? "").Replace("'", "''");
            // ffl is ffrs*100/zrs in integer math, so 30 and 120 give 25. When zrs is 0, nullif
            // yields null and isnull turns ffl into 0.
            DataSet dt = GetDataSet("select isnull((select count(distinct userid) from dbo.xy_order where PayTime<'" + safeTime + "'),0)ffrs,isnull((select COUNT(*) from dbo.xy_user_fields where AppendTime<'" + safeTime + "'),0) zrs,isnull(((select count(distinct userid) from dbo.xy_order where PayTime<'" + safeTime + "')*100/nullif((select COUNT(*) from dbo.xy_user_fields where AppendTime<'" + safeTime + "'),0)),0)ffl");
            return dt;
        }

    }
}
