/*
 * Reads xy_StaLog, currency log and score log rows, and writes any model through its own
 * reflection-based SQL builders. Reads go through GetDatas and GetDataSet, which keep results for
 * 30 minutes under keys from XY.MD5 of the SQL; the paged overload orders by ID desc and stores a
 * _count entry beside each page. Append and UpdateBase turn an entity's public properties into
 * insert and update statements, with AppendSpr deciding which values are quoted. FindItemId and
 * FindTableName supply the ID and table that Update and Delete use. The search methods build where
 * clauses starting with 1=1 and pass them to the paged GetDatas.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    public class StaLog
    {
        #region Common
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        #region 私有方法

        /// <summary>
        /// Stores the mapped list for 30 minutes under the SQL key; a hit is cast back to
        /// List&lt;T&gt;, which is what DataTableToList builds.
        /// </summary>
        public  virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            string cachekey = XY.MD5(sql);
            object objClassById = XY.Cache.Get(cachekey);
            if (objClassById == null)
            {
                DataTable result = _engine.Query(sql);
                var li = DataTableToList<T>(result);
                XY.Cache.Add(cachekey, li, new TimeSpan(0, 30, 0));
                return li;
            }
            else
            {
                return (List<T>)(objClassById);
            }
        }
        /// <summary>
        /// Pages by ID desc: pageSize 15 and pageIndex 2 keep rows 16 to 30; a pageIndex of 0 or
        /// below means page 1.
        /// </summary>
        public  virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string cachekey = XY.MD5(sql);
            string rowcountcachekey = cachekey + "_count";
            object objClassById = XY.Cache.Get(cachekey);
            if (objClassById == null)
            {
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable ds = _engine.Query(sql);
                DataTable dsRowCount = _engine.Query(countsql);
                try
                {
                    count = Convert.ToInt32(dsRowCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                var li = DataTableToList<T>(ds);
                XY.Cache.Add(cachekey, li, new TimeSpan(0, 30, 0));
                XY.Cache.Add(rowcountcachekey, count, new TimeSpan(0, 30, 0));
                return li;
            }
            else
            {
                // A missing count entry gives 0 through Convert.ToInt32(null) while the stored
                // page is still returned.
                object objClassById1 = XY.Cache.Get(rowcountcachekey);
                count = Convert.ToInt32(objClassById1);
                return (IList<T>)(objClassById);
            }
        }

        /// <summary>
        /// Needs a public parameterless constructor on T and a column for every public property;
        /// boolean cells whose text is 0 or FALSE give false, others, DBNull included, give true.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);

            Assembly ass = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object obj = ass.CreateInstance(type.FullName);
                T t = (T)obj;
                PropertyInfo[] pis = t.GetType().GetProperties();
                foreach (PropertyInfo pi in pis)
                {
                    string name = pi.Name;
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            pi.SetValue(t, false, null);
                        }
                        else
                        {
                            pi.SetValue(t, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(name))
                        {
                            pi.SetValue(t, null, null);
                        }
                        else
                        {
                            pi.SetValue(t, dr[name], null);
                        }

                    }
                }
                list.Add(t);
            }
            return list;
        }
        /// <summary>
        /// Stores the whole DataSet for 30 minutes; an empty result is stored too, unlike GetObject
        /// in Games.
        /// </summary>
        public virtual DataSet GetDataSet(string sql)
        {

            string cachekey = XY.MD5(sql);
            object objClassById = XY.Cache.Get(cachekey);
            if (objClassById == null)
            {
                DataSet result = _engine.QueryDataSet(sql);


                XY.Cache.Add(cachekey, result, new TimeSpan(0, 30, 0));

                try
                {
                    return result;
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
                    return (DataSet)objClassById;
                }
                catch
                {
                    return null;
                }
            }
        }   
        /// <summary>
        /// Returns true when a value of this type is written as a quoted literal. It matches on
        /// Type.Name, so Boolean, Int16/32/64, UInt16/32/64, Decimal and Double go unquoted, while
        /// String, DateTime and nullable types (whose Name is Nullable`1) are quoted.
        /// </summary>
        private bool AppendSpr(Type type)
        {
            switch (type.Name)
            {
                case "Boolean":
                case "bool":
                    return false;

                //有符号整数
                case "int":
                case "Int":
                case "Int16":
                case "Int32":
                case "Int64":

                //无符号整数
                case "uint":
                case "uInt":
                case "uInt16":
                case "uInt32":
                case "uInt64":
                case "UInt":
                case "UInt16":
                case "UInt32":
                case "UInt64":

                //单精度浮点数
                case "decimal":
                case "Decimal":
                case "float":
                case "Float":

                //双精度浮点数
                case "double":
                case "Double":

                //长整数
                case "long":
                    return false;


                default:
                    return true;
            }
        }
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region Append,Update,Delete 底层方法

        /// <summary>
        /// Builds an insert into the table named after the entity's runtime type, skipping the ID
        /// property in any case. Columns and values come from the same loop, so they stay aligned:
        /// for a type T with properties Name "a'b" and Count 3 this gives insert into T
        /// ([Name],[Count])VALUES('a''b',3). The entity needs at least one property besides ID, or
        /// trimming the trailing comma throws.
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder sr1 = new StringBuilder(); StringBuilder sr2 = new StringBuilder();
            string tableName = entity.GetType().Name;//表名
            string s = "insert into " + tableName + " (";
            PropertyInfo[] properties = entity.GetType().GetProperties();
            foreach (PropertyInfo pi in properties)
            {
                string name = pi.Name;
                if (name.ToUpper() == "ID") { continue; }
                object value = pi.GetValue(entity, null);//值

                sr1.Append("[" + name + "],");
                // Booleans become 1 or 0, which AppendSpr then writes unquoted.
                if (pi.PropertyType.Name == "Boolean")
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
                if (AppendSpr(pi.PropertyType))
                {

                    // Quoted values have their single quotes doubled; a null becomes the keyword
                    // NULL.
                    sr2.Append(value == null ? "NULL," : "'" + ((value).ToString()).Replace("'", "''") + "',");
                }
                else
                {
                    sr2.Append(value + ",");
                }

            }
            string str = sr1.ToString();
            str = str.Substring(0, str.Length - 1);
            s += str; //sr1
            s += ")VALUES(";
            str = sr2.ToString();
            str = str.Substring(0, str.Length - 1);
            s += str + ")";

            // The trailing SELECT CAST(SCOPE_IDENTITY() AS bigint) makes SQL Server return the
            // identity value created by this insert.
            return s + " ; SELECT CAST(SCOPE_IDENTITY() AS bigint)"; ;
        }
        /// <summary>
        /// Returns -2 when the type has no property named ID in any case; otherwise the value
        /// through Convert.ToInt64, where null gives 0.
        /// </summary>
        internal static long FindItemId<T>(T item)
        {
            long id = -2;
            PropertyInfo[] properties = item.GetType().GetProperties();
            foreach (PropertyInfo pi in properties)
            {
                string name = pi.Name;
                if (name.ToUpper() != "ID") { continue; }
                object value = pi.GetValue(item, null);//值
                id = Convert.ToInt64(value);
                break;
            }
            return id;
        }
        /// <summary>
        /// Unlike Append, reads the table name and properties from the compile-time T rather than
        /// the runtime type. Null properties are left out of the set list, so those columns keep
        /// their values, and the ID property forms the where clause: ID 7, Name x and Count 3 give
        /// update T set  [Name] = 'x',[Count] = 3 where ID = 7.
        /// </summary>
        internal string UpdateBase<T>(T entity)
        {
            Type tType = typeof(T);
            string s = "update " + tType.Name + " set ";

            string s2 = " ";
            string idcon = "";
            PropertyInfo[] pl = tType.GetProperties();
            foreach (PropertyInfo t in pl)//遍历属性
            {

                //找到包含ID的法则
                if (t.Name.ToUpper() == "ID")
                {
                    idcon = " where ID = " + t.GetValue(entity, null);
                    continue;
                }
                object value10 = new object();

                value10 = t.GetValue(entity, null);//值

                if (value10 == null)
                {
                    continue;
                }

                if (t.PropertyType.Name == "Boolean")
                {
                    // Booleans become 1 or 0 before the quoting check, which leaves them unquoted.
                    if (Convert.ToBoolean(value10))
                    {
                        value10 = 1;
                    }
                    else
                    {
                        value10 = 0;
                    }
                }
                if (AppendSpr(t.PropertyType))
                {

                    s2 += "[" + t.Name + "] = '" + value10.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    s2 += "[" + t.Name + "] = " + value10;
                }

                s2 += ",";//末尾添加“，”号
            }
            // Drops the comma after the last assignment.
            s2 = s2.Remove(s2.Length - 1, 1);
            s = s + s2 + idcon;//拼接
            return s;
        }

        public virtual long Add<T>(T item) where T : IModelContext
        {
            var s = Append<T>(item);
            return _engine.Append(s);
        }
        /// <summary>
        /// Returns the entity's ID when the engine reports a positive result, else -1.
        /// </summary>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            var s = UpdateBase<T>(item);
            var iRow = _engine.Update(s);
            var id = FindItemId(item);
            if (iRow > 0)
            {
                return id;
            }
            else
                return (-1);
        }
        internal static string FindTableName<T>(T item)
        {
            string tableName = item.GetType().Name;
            return tableName;
        }
        /// <summary>
        /// Deletes by the ID from FindItemId in the table named after the runtime type, using
        /// T-SQL's delete form without FROM; returns that ID on a positive engine result, else -1.
        /// </summary>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            var id = FindItemId(item);
            string tableName = FindTableName<T>(item);
            var s = _engine.Delete("delete " + tableName + " where ID = " + id);
            if (s > 0)
            {
                return id;
            }
            else
                return (-1);
        }

        #endregion




        #region StaLog



        public xy_StaLog GetStaLog(int Id)
        {
            // Id is an int and so is concatenated unquoted; results are stored per Id through
            // GetDatas, and null comes back when no row matches.
            var item = GetDatas<xy_StaLog>("select * from xy_StaLog where ID= " + Id);
            if (item.Count > 0)
            {
                return item[0];
            }
            else
                return null;
        }
        #endregion


        #region 货币记录

        public IList<xy_currency_log> Seach(string userid, DateTime? addstart, DateTime? addend, int pagesize,int index, out int count)
        {
            {

                // Starting from 1=1 lets each optional filter begin with and. An empty userid adds
                // no filter; the dates are written with DateTime's default ToString, so their text
                // follows the current culture.
                string where = " 1=1";
                if (userid != "")
                {

                    where = where + " and userid='" + SqlText(userid) + "'";
                }
                if (addstart != null)
                {

                    where = where + " and Date >= '" + addstart.Value + "' ";
                }
                if (addend != null)
                {

                    where = where + " and Date <= '" + addend.Value + "' ";
                }




                // The leading " where " turns the built conditions into the clause GetDatas pastes
                // after the table name; results come newest ID first.
                return GetDatas<xy_currency_log>("xy_currency_log", pagesize, index, " where  " + where, out count);
            }
        }
        #endregion

        #region 积分记录

        public IList<xy_score_log> Seachcha(string userid, DateTime? addstart, DateTime? addend, int pagesize, int index,string type, out int count)
        {
            // Uses the same userid and date filters as Seach, but on xy_score_log.
            string where = " 1=1";
            if (userid != "")
            {

                where = where + " and userid='" + SqlText(userid) + "'";
            }
            if (addstart != null)
            {

                where = where + " and Date >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {

                where = where + " and Date <= '" + addend.Value + "' ";
            }
            // type jf keeps rows whose Info ends with -积分 and jy those ending with -经验; any other
            // type adds no filter.
            if (type == "jf")
            {

                where += " and Info like '%-积分' ";
            }
            if (type == "jy")
            {

                where += " and Info like '%-经验' ";
            }


            return GetDatas<xy_score_log>("xy_score_log", pagesize, index, " where  " + where, out count);
        }

        #endregion
        #endregion
    }
}
