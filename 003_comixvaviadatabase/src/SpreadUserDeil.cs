/*
 * Reads and writes withdrawal records and other model types through one database engine, keeping
 * each query's result in XY.Cache for 30 minutes under the MD5 of its SQL text. Reads check the
 * cache first and query the engine only on a miss; GetDatas then copies each row onto a new model
 * object by reflection. Inserts, updates and deletes build SQL text from the entity's public
 * properties and treat a property named ID, in any case, as the key. The withdrawal queries build
 * " and ..." filter fragments and run them through the cached GetDataSet. Writes made here do not
 * clear any cached entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Data;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    public class SpreadUserDeil
    {
        /// <summary>
        /// One engine is created per instance, and every query and write in this class goes through
        /// it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The key depends on the exact SQL text, so two queries that differ only in spacing
            // are cached separately.
            string key = XY.MD5(sql);
            object cacheObj = XY.Cache.Get(key);

            if (cacheObj == null)
            {
                DataTable originalData = _engine.Query(sql);
                IList<T> datas = DataTableToList<T>(originalData);
                XY.Cache.Add(key, datas, new TimeSpan(0, 30, 0));

                return datas;
            }
            // DataTableToList builds a List<T>, so this cast matches what was stored on the miss
            // path.
            return (List<T>)cacheObj;
        }

        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            //当页码小于1时 默认为第一页
            if (pageIndex <= 0) pageIndex = 1;
            // Rows are numbered by ID descending, and the query keeps rows numbered above
            // pageSize*(pageIndex-1). For example, pageSize 10 and pageIndex 3 keep rows 21 to 30.
            // whereAndOrderby is pasted verbatim after the table name, here and in the count
            // query. It must therefore be blank or begin with a where clause.
            string sql = String.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string key = XY.MD5(sql);
            // The total is cached under its own key, next to the page, with the same 30-minute
            // lifetime.
            string key_count = key + "_count";
            object cacheObj = XY.Cache.Get(key);

            if (cacheObj == null)
            {
                string countsql = String.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                DataTable originalData = _engine.Query(sql);
                DataTable CountSource = _engine.Query(countsql);

                IList<T> datas = DataTableToList<T>(originalData);

                try
                {
                    // If the count query returns no row or a value that is not a number, the catch
                    // sets count to 0.
                    count = Convert.ToInt32(CountSource.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }

                XY.Cache.Add(key, datas, new TimeSpan(0, 30, 0));
                XY.Cache.Add(key_count, count, new TimeSpan(0, 30, 0));

                return datas;
            }
            object obj = XY.Cache.Get(key_count);
            // If the count entry is gone while the page entry remains, Convert.ToInt32(null) gives
            // 0.
            count = Convert.ToInt32(obj);
            return (IList<T>)cacheObj;
        }

        #region DataTable搞到List

        /// <summary>
        /// Each row becomes a new instance, created by full name from the assembly that declares T,
        /// so T needs a public parameterless constructor. Every public property must have a column
        /// of the same name, or the row indexer throws.
        /// </summary>
        internal IList<T> DataTableToList<T>(System.Data.DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly objAssembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow dataRow in table.Rows)
            {
                var obj = objAssembly.CreateInstance(type.FullName);
                T t = (T)obj;
                PropertyInfo[] Properties = t.GetType().GetProperties();

                foreach (PropertyInfo prop in Properties)
                {
                    var propName = prop.Name;
                    if (prop.PropertyType.Name == "Boolean")
                    {
                        // Only "0" or "false", in any case, give false. Any other value gives
                        // true, including "1", "yes" and a DB null, whose ToString is empty.
                        if (dataRow[propName].ToString().ToUpper() == "0" || dataRow[propName].ToString().ToUpper() == "FALSE")
                        {
                            prop.SetValue(t, false, null);
                        }
                        else
                        {
                            prop.SetValue(t, true, null);
                        }
                    }
                    else
                    {
                        if (dataRow.IsNull(propName))
                        {
                            prop.SetValue(t, null, null);
                        }
                        else
                        {
                            // The raw column value is assigned unchanged, so its CLR type must fit
                            // the property type. For example, an Int32 column cannot fill an Int64
                            // property.
                            prop.SetValue(t, dataRow[propName], null);
                        }
                    }
                }
                list.Add(t);
            }
            return list;
        }

        #endregion


        #region 返回DataSet

        public virtual DataSet GetDataSet(string sql)
        {
            string key = XY.MD5(sql);
            object cacheObj = XY.Cache.Get(key);

            if (cacheObj == null)
            {
                DataSet data = _engine.QueryDataSet(sql);

                XY.Cache.Add(key, data, new TimeSpan(0, 30, 0));
                try
                {
                    return data;
                }
                catch
                {
                    return null;
                }
            }
            try
            {
                // If the cached object under this key is not a DataSet, the cast fails and the
                // caller gets null.
                return (DataSet)cacheObj;
            }
            catch
            {
                return null;
            }
        }

        #endregion


        #region  增删改
        /// <summary>
        /// 判断是否需要拼接 单引号；当参数类型不等于基础数据 return true;
        /// </summary>
        /// <param name="type">参数的类型</param>
        private bool AppendSpr(Type type)
        {
            // The match is on Type.Name, such as "Int32" or "Double". A nullable number
            // ("Nullable`1"), a Single, a DateTime or a string falls to default and is quoted.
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

        private static string EscapeSql(string value)
        {
            // Doubles every single quote, so O'Neil becomes O''Neil; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        internal string Append<T>(T entity)
        {

            StringBuilder Fields = new StringBuilder();
            StringBuilder Values = new StringBuilder();

            //获取对像名
            string tableName = entity.GetType().Name;
            // The table name is the entity's runtime type name.
            string append = "insert into " + tableName + " (";

            //循环跆代 添加属性名和属性值到构造中
            PropertyInfo[] proArr = entity.GetType().GetProperties();
            foreach (PropertyInfo proinfo in proArr)
            {
                string proName = proinfo.Name;
                //判断属性名是否为id 自动增长id不用拼接
                if (proName.ToUpper() == "ID") continue;

                //获取属性名,并获取相应的属性值
                object value = proinfo.GetValue(entity, null);
                Fields.Append("[" + proName + "],");

                if (proinfo.PropertyType.Name == "Boolean")
                {
                    // A Boolean property cannot be null, so ToString here always yields True or
                    // False and the value is written as 1 or 0.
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
                {
                    Values.Append("NULL,");
                }
                else if (AppendSpr(proinfo.PropertyType))
                {
                    Values.Append("'" + value.ToString().Replace("'", "''") + "'" + ",");
                }
                else
                {
                    Values.Append(value + ",");
                }

            }

            //去除最后一个逗号
            string fs = Fields.ToString();
            // If the entity has no property other than ID, both builders stay empty and this
            // Substring throws.
            fs = fs.Substring(0, fs.Length - 1);
            append += fs;
            append += ")VALUES(";
            //去除最后一个逗号
            string vs = Values.ToString();
            vs = vs.Substring(0, vs.Length - 1);
            append += vs + ")";
            // For example, {ID=0, Name="O'Neil", Age=30, Active=true} becomes: insert into T
            // ([Name],[Age],[Active])VALUES('O''Neil',30,1). The appended SCOPE_IDENTITY select
            // makes the batch return the identity generated by the insert.
            return append + " ; SELECT SCOPE_IDENTITY()";
        }
        /// <summary>
        /// Returns -2 when no property is named ID. A null ID value converts to 0.
        /// </summary>
        internal static long FindItemId<T>(T item)
        {
            // 初始值小于任何可能返回的 Item ID
            long itemId = -2;

            // 获取对象
            var properties = item.GetType().GetProperties();

            foreach (var prop in properties)
            {
                var propName = prop.Name;
                if (propName.ToUpper() != "ID") continue;

                //获取属性名,并获取相应的属性值
                var propValue = prop.GetValue(item, null);
                itemId = Convert.ToInt64(propValue);
                break; //找到ID后跳出
            }
            return itemId;
        }
        internal string UpdateBase<T>(T entity)
        {
            // Unlike Append, the table name and properties come from the compile-time T, not from
            // the runtime type.
            Type type = typeof(T); //反射实例化泛型
            string sql = "update " + type.Name + " set ";//插入sql语句头
            string wf = " ";
            string wl = "";//sql语句的替换部分
            //获取 T 类型的所有公共的属性集合，逐个循环添加
            foreach (PropertyInfo prop in type.GetProperties())
            {
                if (prop.Name.ToUpper() == "ID")
                {
                    // The where clause is kept apart and added last, so the ID property's place
                    // among the properties does not matter. With no ID property, the update has no
                    // where clause.
                    wl = " where ID = " + prop.GetValue(entity, null);
                    continue;
                }
                object val = new object();
                val = prop.GetValue(entity, null);
                // Null properties are skipped, so an update never sets a column to NULL; it only
                // writes the non-null values.
                if (val == null) continue;

                if (prop.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(val))
                    {
                        val = 1;
                    }
                    else
                    {
                        val = 0;
                    }
                }
                if (AppendSpr(prop.PropertyType))
                {
                    wf += "[" + prop.Name + "] = " + "'" + val.ToString().Replace("'", "''") + "'"; //插值单引号
                }
                else
                {
                    wf += "[" + prop.Name + "] = " + val; //插入不带单引号
                }
                wf += ",";
            }
            // This strips the trailing comma. If every non-ID property is null, it strips the
            // leading space and no assignment is left.
            wf = wf.Remove(wf.Length - 1, 1);//除去最后一个逗号
            sql = sql + wf + wl;
            return sql;
        }

        public virtual long Add<T>(T item) where T : IModelContext
        {
            string append = Append(item);
            long ls = _engine.Append(append);
            return ls;

        }
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = UpdateBase<T>(item);
            int res = _engine.Update(sql);

            var itemId = FindItemId(item);

            // Returns the entity's own ID when the engine reports at least one affected row,
            // otherwise -1.
            if (res > 0)
            {
                return itemId;
            }
            else
            {
                return -1;
            }
        }
        internal static string FindTableName<T>(T item)
        {
            string tableName = item.GetType().Name;
            return tableName;
        }
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long id = FindItemId(item);
            string tableName = FindTableName(item);

            // Deletes by ID from the table named after the runtime type. An entity without an ID
            // property sends "where ID = -2".
            long success = _engine.Delete("delete " + tableName + " where ID = " + id);
            if (success > 0)
            {
                return id;
            }
            else
            {
                return -1;
            }
        }

        #endregion

        #region  推广员提现信息添加
        public xy_SpreadUserDeil GetSpreadUserDeil(int Id)
        {

            // The result goes through the 30-minute cache, so a record changed after this call can
            // be returned unchanged until the entry expires.
            var s = GetDatas<xy_SpreadUserDeil>("select * from xy_SpreadUserDeil where ID= " + Id + "");
            if (s.Count > 0)
            {
                return s[0];
            }
            else
            {
                return null;
            };
        }

        /// <param name="pageSize">每页列表条果数</param>
        /// <param name="pageIndex">当前页数</param>
        /// <param name="count">返回条数</param>
        public IList<xy_SpreadUserDeil> GetSpreadUserDeil_Apply(int pageSize, int pageIndex, out int count)
        {
            // The blank filter returns every record, paged by ID descending.
            return GetDatas<xy_SpreadUserDeil>("xy_SpreadUserDeil", pageSize, pageIndex, " ", out count);
        }

        public DataSet GetSpreadUserDeil_Apply(string account, DateTime? addstart, DateTime? addend, int shu, int ye, out int count, string zhuangtai)
        {
            string sql = "";

            if (!string.IsNullOrEmpty(account))
            {
                sql += " and Account like '%" + EscapeSql(account) + "%' ";
            }
            if (addstart.HasValue)
            {
                // The DATEDIFF filters work on whole days. ">= 0" keeps records on or after the
                // start date, and the end filter keeps records on or before the end date. The
                // dates are inserted as text in the current culture's format.
                sql += " and DATEDIFF(DAY,'" + addstart.Value + "',datetime)>=0";
            }
            if (addend.HasValue)
            {
                sql += " and DATEDIFF(DAY,'" + addend.Value + "',datetime)<=0";
            }
            // Passing "-1" for zhuangtai turns off the status filter.
            if (zhuangtai != "-1")
            {
                sql += " and IsSH = '" + EscapeSql(zhuangtai) + "' ";
            }

            // Only 0 is mapped to page 1; a negative ye is passed through unchanged.
            if (ye == 0)
            {
                ye = 1;
            }
            // The query skips the newest shu*(ye-1) IDs that match the filter and takes the next
            // shu. For example, shu 20 and ye 3 skip 40 records and return records 41 to 60. IsSH
            // values 0, 1 and 2 are shown as text labels in the state column.
            var ssql = "select top " + shu + " [UserID],Account,ApplyMoney,D_Bank,D_Account,D_UserName,(case IsSH when '0' then '未审核'  when '1' then '审核通过'  when '2' then '作废' end) state,id,Datetime from dbo.xy_SpreadUserDeil where 1=1 " + sql +
            " and id not in ( select top (" + shu + "*( " + ye + "-1)) id from  dbo.xy_SpreadUserDeil where 1=1 " + sql + " order by id desc) order by id desc";
            string sql1 = "";

            sql1 = String.Format(ssql);

            DataSet dataSet = this.GetDataSet(sql1);

            // The total uses the same filter fragment and is cached like the page.
            count = Convert.ToInt32(this.GetDataSet("select count(*) from xy_SpreadUserDeil where 1=1 " + sql).Tables[0].Rows[0][0].ToString());

            return dataSet;
        }

        /// <summary>
        /// Sums ApplyMoney for each review status under the same filters. The approved total
        /// (IsSH=1) is returned, the pending total (IsSH=0) goes to wei and the voided total
        /// (IsSH=2) goes to zuo.
        /// </summary>
        public string GetSpreadUser_zong(string account, DateTime? addstart, DateTime? addend, out string wei, out string zuo)
        {
            string sql = "";

            if (!string.IsNullOrEmpty(account))
            {
                sql += " and Account like '%" + EscapeSql(account) + "%' ";
            }
            if (addstart.HasValue)
            {
                sql += " and DATEDIFF(DAY,'" + addstart.Value + "',datetime)>=0";
            }
            if (addend.HasValue)
            {
                sql += " and DATEDIFF(DAY,'" + addend.Value + "',datetime)<=0";
            }

            string sql1 = "select SUM(ApplyMoney) from xy_SpreadUserDeil where 1=1  and IsSH=0 " + sql;
            DataSet dataSet = this.GetDataSet(sql1);
            // SUM over no matching rows gives a DB null, whose ToString is empty, so the total is
            // reported as "0".
            if (dataSet.Tables[0].Rows[0][0].ToString() == "" || dataSet.Tables[0].Rows[0][0].ToString() == null)
            {
                wei = "0";
            }
            else
            {
                wei = dataSet.Tables[0].Rows[0][0].ToString();
            }

            sql1 = "select SUM(ApplyMoney) from xy_SpreadUserDeil where 1=1  and IsSH=1 " + sql;
            dataSet = this.GetDataSet(sql1);

            string yi;
            if (dataSet.Tables[0].Rows[0][0].ToString() == "" || dataSet.Tables[0].Rows[0][0].ToString() == null)
            {
                yi = "0";
            }
            else
            {
                yi = dataSet.Tables[0].Rows[0][0].ToString();
            }

            sql1 = "select SUM(ApplyMoney) from xy_SpreadUserDeil where 1=1  and IsSH=2 " + sql;
            dataSet = this.GetDataSet(sql1);

            if (dataSet.Tables[0].Rows[0][0].ToString() == "" || dataSet.Tables[0].Rows[0][0].ToString() == null)
            {
                zuo = "0";
            }
            else
            {
                zuo = dataSet.Tables[0].Rows[0][0].ToString();
            }


            return yi;
        }


        /// <summary>
        ///  未审核金额
        /// </summary>
        /// <param name="Account">账号</param>
        public DataSet GetApplyMoneyIng(string Account)
        {
            // isnull makes the query always return one row, with 0 when nothing matches. With an
            // empty Account, the sum covers all accounts.
            string sql = " select isnull(sum(ApplyMoney),0)as ApplyMoney from  xy_SpreadUserDeil where IsSH=0";
            if (!string.IsNullOrEmpty(Account))
            {
                sql += " and Account  ='" + EscapeSql(Account) + "' ";
            }
            DataSet da = this.GetDataSet(sql);

            return da;
        }


          /// <summary>
        ///  已结算金额
        /// </summary>
        /// <param name="Account">账号</param>
        public DataSet GetApplyMoney_YJ(string Account)
        {
            // Same shape as GetApplyMoneyIng, but it sums the approved records (IsSH=1) instead of
            // the pending ones.
            string sql = " select isnull(sum(ApplyMoney),0)as ApplyMoney  from  xy_SpreadUserDeil where IsSH=1";
            if (!string.IsNullOrEmpty(Account))
            {
                sql += " and Account  ='" + EscapeSql(Account) + "' ";
            }
            DataSet da = this.GetDataSet(sql);

            return da;
        }

        #endregion
    }
}
