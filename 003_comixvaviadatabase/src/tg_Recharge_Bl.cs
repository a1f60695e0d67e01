/*
 * Reads and writes tg_Recharge_Bl records, and looks up xy_users rows, by building SQL text and
 * passing it to the database engine held in _engine. The read methods store their results in the
 * XY cache for 30 minutes under the MD5 of the SQL text, so an identical query in that window
 * returns the stored list or DataSet without querying again. Rows become model objects by
 * reflection: each public property is filled from the column with the same name. Insert, update
 * and delete statements are built the same way from an entity's properties, with the table named
 * after the entity's type. The two GetRechargeAccount lookups delete their cache entry first, so
 * they always query the database.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using com.ixvavia.DB.Interface;
using Convert = System.Convert;
using com.ixvavia.engine;
namespace com.ixvavia.database
{
    /// <summary>
    /// 类 执行器
    /// </summary>
    public class tg_Recharge_Bl
    {

        /// <summary>
        /// On a cache miss this runs the query, converts the rows with DataTableToList and caches
        /// the list for 30 minutes; on a hit it returns the stored object cast to List&lt;T&gt;,
        /// the type DataTableToList creates.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            string _md5 = XY.MD5(sql);
            Object _obj = XY.Cache.Get(_md5);
            if (_obj == null)
            {
                DataTable _table = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(_table);
                XY.Cache.Add(_md5, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                return (List<T>)_obj;
            }
        }


        public virtual IList<T> GetDatas<T>(string tableName,
           int pageSize, int pageIndex,
                    string whereAndOrderby,
                    out int count) where T : IModelContext
        {
            // A page index of zero or below is treated as page 1, so the row offset is never
            // negative.
            if (pageIndex <= 0) { pageIndex = 1; }
            // Example: pageSize 10 and pageIndex 3 keep rows numbered above 10*(3-1)=20, giving
            // rows 21 to 30 in descending ID order. whereAndOrderby goes straight after the table
            // name in both this query and the count query, so it must be empty or start with
            // "where".
            string sql = string.Format(
                "select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string _md5 = XY.MD5(sql);
            // The total is cached under a second key derived from the same hash, so a cache hit
            // can still fill the out parameter.
            string _md5_count = _md5 + "_count";
            Object _obj = XY.Cache.Get(_md5);
            if (_obj == null)
            {
                string sqlCount = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                DataTable _table = _engine.Query(sql);
                DataTable _tableCount = _engine.Query(sqlCount);
                // If the count query returns no rows or a value that does not convert, count
                // becomes 0 instead of throwing.
                try
                {
                    count = Convert.ToInt32(_tableCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> list = DataTableToList<T>(_table);
                XY.Cache.Add(_md5, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(_md5_count, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                // The count entry is read separately; if it is absent, Convert.ToInt32(null)
                // yields 0.
                Object _count = XY.Cache.Get(_md5_count);
                count = Convert.ToInt32(_count);
                return (IList<T>)_obj;
            }
        }

        /// <summary>
        /// Creates one T per row through the assembly that defines T and sets every public property
        /// from the column of the same name. Each property therefore needs a matching column in the
        /// result.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type modelName = typeof(T);
            Assembly asse = Assembly.GetAssembly(modelName);
            IList<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                object obj = asse.CreateInstance(modelName.FullName);
                T item = (T)obj;
                PropertyInfo[] info = item.GetType().GetProperties();
                foreach (PropertyInfo pr in info)
                {
                    string name = pr.Name;
                    // The check uses the type's Name, so a nullable bool, whose Name is
                    // "Nullable`1", takes the general branch below.
                    if (pr.PropertyType.Name == "Boolean")
                    {
                        // Any value other than "0" or "false" (in any case) sets true, including
                        // DBNull, whose text is empty.
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                            pr.SetValue(item, false, null);
                        else
                            pr.SetValue(item, true, null);
                    }
                    else
                    {
                        if (row.IsNull(name))
                            pr.SetValue(item, null, null);
                        else
                            pr.SetValue(item, row[name], null);
                    }
                }
                list.Add(item);
            }
            return list;
        }

        public virtual DataSet GetDataSet(string sql)
        {
            // Same caching scheme as GetDatas, keyed on the MD5 of the SQL, holding the whole
            // DataSet for 30 minutes.
            string _md5 = XY.MD5(sql);
            Object _obj = XY.Cache.Get(_md5);
            if (_obj == null)
            {
                DataSet _dataset = _engine.QueryDataSet(sql);
                XY.Cache.Add(_md5, _dataset, new TimeSpan(0, 30, 0));
                try
                {
                    return _dataset;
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
                    return (DataSet)_obj;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns true when a value of this type must be written as a quoted text literal.
        /// Matching is on Type.Name, so only the listed names, such as Int32, Int64, Decimal,
        /// Double and Boolean, are written bare. Every other type, including String, DateTime and
        /// nullable types, is quoted.
        /// </summary>
        private bool AppendSpr(Type type)
        {

            switch (type.Name)
            {
                case "Boolean":
                case "bool":
                    return false;
                case "int":
                case "Int":
                case "Int16":
                case "Int32":
                case "Int64":
                case "uint":
                case "uInt":
                case "uInt16":
                case "uInt32":
                case "uInt64":
                case "UInt":
                case "UInt16":
                case "UInt32":
                case "UInt64":
                case "decimal":
                case "Decimal":
                case "float":
                case "Float":
                case "double":
                case "Double":
                case "long":
                    return false;
                default:
                    return true;
            }
        }

        private static string SafeSql(string value)
        {
            // Doubling each single quote lets the value sit inside a quoted SQL literal, for
            // example a'b becomes a''b; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds an INSERT for the table named after the entity's runtime type. Any property named
        /// ID, in any case, is left out so the database supplies the key. The appended SELECT
        /// SCOPE_IDENTITY() returns the new key. Example: Account "a'b" and fcbl 5 give "insert
        /// into T ([Account],[fcbl])VALUES('a''b',5) ; SELECT SCOPE_IDENTITY()".
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder sbKey = new StringBuilder();
            StringBuilder sbVlaue = new StringBuilder();
            string table = entity.GetType().Name;
            string sql = "insert into " + table + " (";
            PropertyInfo[] infos = entity.GetType().GetProperties();
            foreach (PropertyInfo info in infos)
            {
                string name = info.Name;
                if (name.ToUpper() == "ID")
                    continue;
                object value = info.GetValue(entity, null);
                sbKey.Append("[" + name + "]" + ",");
                // Booleans become 1 or 0 here, and since AppendSpr returns false for Boolean they
                // are written unquoted.
                if (info.PropertyType.Name == "Boolean")
                {
                    if (value.ToString().ToUpper() == "TRUE")
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                }
                if (value == null)
                    sbVlaue.Append("NULL,");
                else if (AppendSpr(info.PropertyType))
                    sbVlaue.Append("'" + value.ToString().Replace("'", "''") + "'" + ",");
                else
                    sbVlaue.Append(value + ",");
            }
            string key = sbKey.ToString();
            // Drops the trailing comma, so the entity needs at least one property besides ID.
            key = key.Substring(0, key.Length - 1);
            sql += key;
            sql += ")VALUES(";
            string value1 = sbVlaue.ToString();
            value1 = value1.Substring(0, value1.Length - 1);
            sql += value1 + ")";
            return sql + " ; SELECT SCOPE_IDENTITY()";
        }

        internal static long FindItemId<T>(T item)
        {
            // -2 is returned when the type has no property named ID; otherwise the first such
            // property is converted to long.
            long id = -2;
            PropertyInfo[] infos = item.GetType().GetProperties();
            foreach (PropertyInfo info in infos)
            {
                string name = info.Name;
                if (name.ToUpper() != "ID") { continue; }
                object val = info.GetValue(item, null);
                id = Convert.ToInt64(val);
                break;
            }
            return id;
        }

        /// <summary>
        /// Builds an UPDATE keyed on the ID property. It takes properties from the compile-time
        /// type T, not the runtime type that Append uses. Null properties are skipped, so those
        /// columns keep their stored values. Example: ID 7 and State 1 give "update T set  [State]
        /// = 1 where ID = 7".
        /// </summary>
        internal string UpdateBase<T>(T entity)
        {
            Type type = typeof(T);
            string sql = "update " + type.Name + " set ";
            string setSql = " ";
            string whereSql = "";
            PropertyInfo[] infos = type.GetProperties();
            foreach (PropertyInfo item in infos)
            {
                if (item.Name.ToUpper() == "ID")
                {
                    whereSql = " where ID = " + item.GetValue(entity, null);
                    continue;
                }

                object val = new object();
                val = item.GetValue(entity, null);
                if (val == null)
                {
                    continue;
                }
                if (item.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(val))
                        val = 1;
                    else
                        val = 0;
                }
                if (AppendSpr(item.PropertyType))
                    setSql = setSql + "[" + item.Name + "] = " + "'" + val.ToString().Replace("'", "''") + "'";
                else
                    setSql = setSql + "[" + item.Name + "] = " + val;
                setSql += ",";
            }
            setSql = setSql.Remove(setSql.Length - 1, 1);
            sql = sql + setSql + whereSql;
            return sql;
        }

        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Append(item);
            // Returns whatever the engine reports for the insert-plus-identity statement built by
            // Append.
            long id = _engine.Append(sql);
            return id;
        }


        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = UpdateBase(item);
            int rows = _engine.Update(sql);
            // The item's own ID is returned when at least one row changed, otherwise -1.
            long id = FindItemId(item);
            if (rows > 0)
                return id;
            else
                return -1;
        }

        internal static string FindTableName<T>(T item)
        {
            string tableName = item.GetType().Name;
            return tableName;
        }

        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long itemId = FindItemId(item);
            string tableName = FindTableName(item);
            // Deletes by the entity's ID in the table named after its type and returns that ID, or
            // -1 when no row was removed.
            long count = _engine.Delete("delete " + tableName + " where ID = " + itemId);
            if (count > 0)
            {
                return itemId;
            }
            return -1;
        }
        /// <summary>
        /// 独立抽出一层获取数据 统一一个方法方便读取数据时的处理及优化
        /// </summary>
        public com.ixvavia.model.tg_Recharge_Bl GetRecharge(int Id)
        {
            // Goes through the cached GetDatas, so the record read may be up to 30 minutes old.
            IList<com.ixvavia.model.tg_Recharge_Bl> list = GetDatas<com.ixvavia.model.tg_Recharge_Bl>("select * from tg_Recharge_Bl where ID= " + Id);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
                return null;
        }

        public com.ixvavia.model.tg_Recharge_Bl GetRechargeAccount(string Account)
        {
            string str = "select * from tg_Recharge_Bl where state=0 and  Account= '" + SafeSql(Account) + "'";
            // Removing the cache entry for this exact SQL text forces a fresh query; GetDatas then
            // caches the new result again.
            XY.Cache.Delete(XY.MD5(str));
            IList<com.ixvavia.model.tg_Recharge_Bl> list = GetDatas<com.ixvavia.model.tg_Recharge_Bl>(str);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
                return null;
        }


        public com.ixvavia.model.tg_Recharge_Bl GetRechargeAccount(int spreadID)
        {
            // The id is compared to userid as a quoted literal.
            string str = "select * from tg_Recharge_Bl where  userid= '" + spreadID + "'";
            XY.Cache.Delete(XY.MD5(str));
            IList<com.ixvavia.model.tg_Recharge_Bl> list = GetDatas<com.ixvavia.model.tg_Recharge_Bl>(str);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
                return null;
        }

        public com.ixvavia.model.xy_users GetAccount(string username)
        {
            // Unlike the account lookups above, this result stays cached for 30 minutes.
            IList<com.ixvavia.model.xy_users> list = GetDatas<com.ixvavia.model.xy_users>("select * from xy_users where Account= '" + SafeSql(username) + "'");
            if (list.Count > 0)
            {
                return list[0];
            }
            else
                return null;
        }

        //获得分页数据
        public IList<com.ixvavia.model.tg_Recharge_Bl> Seach(string username, int pagesize, int index, out int count)
        {
            // Starting from 1=1 lets each optional condition begin with "and" whether or not
            // others are present.
            string where = " 1=1 ";
            if (!string.IsNullOrEmpty(username))
            {
                where += " and username='" + SafeSql(username) + "'";
            }


            // The leading " where " makes the text fit the paging query's table-name slot; rows
            // are ordered by ID descending.
            return GetDatas<com.ixvavia.model.tg_Recharge_Bl>("tg_Recharge_Bl", pagesize, index, " where  " + where, out count);
        }

        /// <summary>
        /// shu is rows per page and ye the page number. A page is the top shu rows after excluding
        /// the newest shu*(ye-1) ids. For example, shu 10 and ye 3 skip the first 20 ids and take
        /// the next 10. Only rows with ji=1 are counted or returned.
        /// </summary>
        public System.Data.DataSet Seach(string username, DateTime? addstart, DateTime? addend, int shu, int ye, out int count)
        {
            string str = " 1=1 ";
            if (!string.IsNullOrEmpty(username))
            {
                str = str + " and Account like '%" + SafeSql(username) + "%'";
            }
            if (addstart != null)
            {
                // The date is turned into text with the current culture's format before being
                // quoted.
                str = str + " and datetime >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {
                str = str + " and datetime <= '" + addend.Value + "' ";
            }
            // The count also goes through GetDataSet, so it is cached under its own SQL text.
            count = Convert.ToInt32(GetDataSet("select count(*) from dbo.tg_Recharge_Bl where " + str + " and ji=1").Tables[0].Rows[0][0].ToString());
            // The CASE maps State codes 0, 1 and 2 to text labels and returns them in a column
            // named state.
            return this.GetDataSet("select top " + shu + " id,userid,username,Account,fcbl,Datetime," +
                "(case [State] when '0' then '正常' when '1' then '暂停'  when '2' then '删除'end)state,ji from " +
                "dbo.tg_Recharge_Bl where " + str +
                               " and ji=1 and id not in (select top (" + shu + "*( " +
                               ye + "-1)) id from  tg_Recharge_Bl  where " + str +
                               " and ji=1 order by id desc) order by id desc");

        }

        /// <summary>
        /// Each instance creates its own engine from EngineFactory, and every query and write of
        /// that instance goes through it.
        /// </summary>
        readonly IDataBase _engine = EngineFactory.CreateEngine();
    }

    /// <summary>
    /// Derives from General and adds no members of its own.
    /// </summary>
    public class CurrencyOrder : General
    {
    }
}
