/*
 * Reads and writes SMS send records through an engine that EngineFactory creates once per
 * instance. GetDatas forwards to GetDatas1, which builds a ROW_NUMBER paging query and a matching
 * count query. When XY.Cache.Get returns null for the key from XY.MD5 of the SQL, GetDatas1 runs
 * both queries, maps the rows with DataTableToList and adds the list and the count for 30 minutes.
 * AddList builds one multi-row INSERT instead and runs it through EngineSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using com.ixvavia.engine;

namespace com.ixvavia.database.SMS
{
    public class Sends
    {
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// Creates one T per row through its parameterless constructor and fills each public
        /// property from the column of the same name. A property with no matching column makes
        /// row[name] throw.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                object o = assembly.CreateInstance(type.FullName);
                T item = (T)o;

                PropertyInfo[] properties = item.GetType().GetProperties();

                foreach (PropertyInfo p in properties)
                {
                    string name = p.Name;

                    if (p.PropertyType.Name == typeof(bool).Name)
                    {
                        // Only "0" or "false", in any case, gives false. Any other text gives
                        // true, including the empty text of a null cell. A nullable bool has the
                        // type name Nullable`1 and takes the other branch.
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                        {
                            p.SetValue(item, false, null);
                        }
                        else
                        {
                            p.SetValue(item, true, null);
                        }
                    }
                    else
                    {

                        // Non-null cells are assigned as the cell's own object, so the column type
                        // must be assignable to the property type.
                        if (row.IsNull(name))
                            p.SetValue(item, null, null);
                        else
                            p.SetValue(item, row[name], null);
                    }



                }

                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// 获取分页记录
        /// </summary>
        /// <param name="tableName">表格</param>
        /// <param name="pageSize">每页数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="whereAndOrderby">条件</param>
        /// <param name="count">总数</param>
        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }

            // Skips pageSize*(pageIndex-1) rows in ID-descending order and takes the next
            // pageSize: pageSize 10 and pageIndex 3 give row > 20, so rows 21 to 30.
            // whereAndOrderby follows the table name directly, here and in the count query, so it
            // must be empty or begin with where.
            string sql = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);

            string Key = XY.MD5(sql);
            string countKey = Key + "_count";

            object o = XY.Cache.Get(Key);

            if (o == null)
            {
                string sqlCount = string.Format(@"select count(*) from {0} {1}",
                                 tableName, whereAndOrderby);
                DataTable tabledataSource = _engine.Query(sql);
                DataTable tablecountSource = _engine.Query(sqlCount);
                try
                {
                    // If the count result has no row or its cell cannot convert, the catch reports
                    // 0.
                    count = Convert.ToInt32(tablecountSource.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> result = this.DataTableToList<T>(tabledataSource);
                XY.Cache.Add(Key, result, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));
                return result;
            }
            else
            {

                // The count is read from its own key. If that entry is missing,
                // Convert.ToInt32(null) gives 0 while the stored list is still returned.
                object c = XY.Cache.Get(countKey);
                count = Convert.ToInt32(c);
                return ((IList<T>)o);
            }
        }

        public virtual int EngineSql(string selSql)
        {
            return (int)_engine.Delete(selSql);
        }


        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Queries the fixed table sms_sends through GetDatas1.
            return GetDatas1<T>("sms_sends", pageSize, pageIndex, whereAndOrderby, out count);
        }

        /// <summary>
        /// 添加发送短信
        /// </summary>
        public void AddList(string[] phones, string message, int hoId)
        {
            DateTime sendTime = XY.NowTime;

            string sql = "INSERT INTO sms_sends(messager,phonenumber,sendTime,steta,hId)";
            sql += " VALUES ";

            string dh = " , ";

            // Quotes are doubled so the text stays inside its SQL literal. Every row shares the
            // same message, send time, status text and hId.
            string safeMessage = message == null ? null : message.Replace("'", "''");

            foreach (string phone in phones)
            {
                // Empty entries add nothing. Each kept phone adds one value tuple plus the
                // separator, so ["a", "", "b"] gives two tuples joined by " , ".
                if (string.IsNullOrEmpty(phone)) continue;

                sql += string.Format(" ('{0}','{1}','{2}','{3}',{4}) ", safeMessage, phone.Replace("'", "''"), sendTime, "发送成功", hoId);
                sql += dh;
            }


            // Cutting at the last separator drops the trailing one. If every phone was skipped,
            // LastIndexOf gives -1 and no statement runs.
            int last = sql.LastIndexOf(dh);
            if (last < 0)
                return;
            sql = sql.Substring(0, last);


            int n = EngineSql(sql);
        }
    }
}
