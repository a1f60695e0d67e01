/*
 * Reads and writes rows of tg_SpreadUserDeil and other model entities by building SQL text and
 * passing it to an IDataBase engine obtained from EngineFactory. Each read method stores its
 * result for 30 minutes under a key made by XY.MD5 from the final SQL, so the same SQL sent again
 * within that window gets the stored result and no query is run. The generic writes use reflection
 * to map entities to tables: the type name is the table, a property named ID (in any case) is the
 * key, and every other public property is a column of the same name. The table-specific methods
 * build filter fragments and hand them to GetDataSet or GetDatas, so they share that cache.
 */
using System; 
using System.Collections.Generic; 
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using System.Reflection;//反射

using com.ixvavia.model; 
using com.ixvavia.DB.Interface;
using com.ixvavia.engine; 


namespace com.ixvavia.database
{
    /// <summary>
    /// tg_SpreadUserDeil數據訪問
    /// </summary> 
    public class tg_SpreadUserDeil
    { 
       /// <summary>
        /// 數據訪問對象，持久化操作！
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        #region 獲取數據
        /// <summary>
        /// 查詢數據列表-根據傳入的sql。
        /// </summary>
        /// <typeparam name="T">T類型數據訪問類</typeparam>
        /// <param name="sql">sql語句</param>
        /// <returns>IList</returns>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The cache key depends only on the SQL text, so two calls share a result only when
            // their SQL strings are identical.
            string cacheName = XY.MD5(sql);
            object mCache = XY.Cache.Get(cacheName);
            // A null from XY.Cache.Get counts as a miss; the query runs, and its mapped list is
            // stored for 30 minutes before it is returned.
            if (mCache == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> lists = DataTableToList<T>(dt);
                XY.Cache.Add(cacheName, lists, new TimeSpan(0, 30, 0));
                return lists;
            }
            else
            {
                // A hit casts to List<T>, which works because DataTableToList always builds a
                // List<T>.
                return (List<T>)mCache;
            }
        }

        /// <summary>
        /// 查詢數據列表，分頁顯示，返回實體類ilist
        /// </summary>
        /// <typeparam name="T">這里是個類</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="pageSize">一頁的行數</param>
        /// <param name="pageIndex">現在是第幾頁，不能小於1</param>
        /// <param name="whereAndOrderby">where條件和Orderby語句</param>
        /// <param name="count">總計行數</param>
        /// <returns>IList</returns>
        public virtual IList<T> GetDatas<T>(string tableName, Int32 pageSize, Int32 pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Zero or negative page indexes are treated as page 1.
            if (pageIndex <= 0) pageIndex = 1;
            // Rows are numbered by ID descending, and the page keeps rows with a number above
            // pageSize*(pageIndex-1); for example pageSize 10 and pageIndex 3 keep row numbers
            // from 21 on, and top 10 returns at most ten of them. whereAndOrderby is placed inside
            // the subquery, so it must be valid after the table name.
            string sql = string.Format("select top {0} a.* from" +

            "(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
            pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            // The page list and its total are cached as two entries, with the total under the list
            // key plus "_count".
            string cacheName = XY.MD5(sql);//列表緩存名，也是查詢條件的md5
            string cacheCountName = cacheName + "_count";
            object mCache = XY.Cache.Get(cacheName);
            if (mCache == null)
            {
                // The total reuses the same whereAndOrderby text, so it counts every matching row
                // and not just this page.
                string selectCountSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable dt = _engine.Query(sql);
                DataTable dtCount = _engine.Query(selectCountSql);
                // If the count result has no rows or its value cannot be converted, count becomes
                // 0 and the list is still returned.
                try
                {
                    count = Convert.ToInt32(dtCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> lists = DataTableToList<T>(dt);
                

                XY.Cache.Add(cacheName, lists, new TimeSpan(0, 30, 0));
                XY.Cache.Add(cacheCountName, count, new TimeSpan(0, 30, 0));
                return lists;
            }
            else
            {
                // On a list hit the total is read from its own entry; if that entry is gone,
                // Convert.ToInt32(null) gives 0.
                object mCacheCount = XY.Cache.Get(cacheCountName);
                count = Convert.ToInt32(mCacheCount);
                return (IList<T>)mCache;
            }
        }

        /// <summary>
        /// DataTable轉Ilist。
        /// </summary>
        /// <typeparam name="T">T類型數據訪問類</typeparam>
        /// <param name="table">DataTable</param>
        /// <returns>IList</returns>
        internal IList<T> DataTableToList<T>(DataTable table)
        {
            // Mapping relies on T having a constructor with no parameters, and on every public
            // property having a column of the same name; DataRow throws ArgumentException for a
            // missing column.
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                // A new instance is created in T's own assembly for each row.
                object o = assembly.CreateInstance(type.FullName); //动态创建对象  
                T entity = (T)o;
                PropertyInfo[] ps = entity.GetType().GetProperties();
                foreach (PropertyInfo p in ps)
                {
                    string columnName = p.Name;
                    // Boolean columns go false only for text "0" or "false" in any case; any other
                    // value, DBNull included (its text is ""), gives true.
                    if (p.PropertyType.Name == "Boolean")
                    {
                        if (row[columnName].ToString().ToUpper() == "0" || row[columnName].ToString().ToUpper() == "FALSE")
                        {
                            p.SetValue(entity, false, null);
                        }
                        else
                        {
                            p.SetValue(entity, true, null);
                        }
                    }
                    else
                    {
                        // Other types get null for DBNull. Otherwise the raw column value is
                        // assigned as is, so its type must match the property type or SetValue
                        // throws.
                        if (row.IsNull(columnName))
                        {
                            p.SetValue(entity, null, null);
                        }
                        else
                        {
                            p.SetValue(entity, row[columnName], null);
                        }
                    }
                }
                list.Add(entity);
            }

            return list;
        }

    

        /// <summary>
        /// 根據傳入的sql，執行查詢的sql。
        /// </summary>
        /// <param name="sql">sql語句</param>
        /// <returns>DataSet</returns>
        public virtual DataSet GetDataSet(string sql)
        {
            // Caches the whole DataSet under the SQL's key for 30 minutes, the same way GetDatas
            // caches lists.
            string cacheName = XY.MD5(sql);
            object mCache = XY.Cache.Get(cacheName);
            if (mCache == null)
            {
                DataSet myds = _engine.QueryDataSet(sql);
                XY.Cache.Add(cacheName, myds, new TimeSpan(0, 30, 0));
                try
                {
                    return myds;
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
                    return (DataSet)mCache;
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion

        #region 數據處理
        /// <summary>
        /// 插入數據，根據泛型。
        /// </summary>
        /// <typeparam name="T">T類型數據訪問類</typeparam>
        /// <param name="item">數據對象</param>
        /// <returns>數據對象的ID</returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            
            // Append ends the insert with SELECT SCOPE_IDENTITY(), so the new row's identity is
            // the statement's last result, and the engine's return value is passed back.
            string addSql = Append(item);

            //執行添加操作
            return _engine.Append(addSql);
        }
        #endregion
        #region 添加
        /// <summary>
        /// Returns false for types written into SQL without quotes and true for types that must be
        /// quoted. Type.Name gives CLR names such as Int32, Int64 or Double, so entries of that
        /// form are the ones that match; string, DateTime and Nullable`1 (for example int?) fall to
        /// the default and are quoted.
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

        /// <summary>
        /// 根据传入对象，构造insertSql语句
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        internal string Append<T>(T entity)
        {
            StringBuilder strSqlBuilder1 = new StringBuilder();
            StringBuilder strSqlBuilder2 = new StringBuilder();
            //获取该类型所对应的表名
            string tableName = entity.GetType().Name;
            //构建sql语句
            string sql = "insert into " + tableName + " (";
            //获取程序集可以通过反射机制
            PropertyInfo[] entityProperties = entity.GetType().GetProperties();
            //遍历表字段
            foreach (var property in entityProperties)
            {
                //获取属性的名儿，加上点儿
                string name = property.Name;
                //主键无需插入
                if (name.ToUpper() == "ID")
                    continue;
                //取得值
                object value = property.GetValue(entity, null);
                //保存字段
                strSqlBuilder1.Append("[" + name + "],");

                // Booleans are written as 1 or 0 to suit a bit column.
                if (property.PropertyType.Name == "Boolean")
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

                if (AppendSpr(property.PropertyType))
                {
                    // Quoted values have single quotes doubled; a null gives an unquoted NULL.
                    strSqlBuilder2.Append(value == null ? "NULL," : "'" + value.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    strSqlBuilder2.Append(value + ",");
                }
            }
            // Both builders end with a comma that is cut off here. If the type has no property
            // besides ID, both are empty and Substring(0, -1) throws ArgumentOutOfRangeException.
            string sql2 = strSqlBuilder1.ToString();
            sql2 = sql2.Substring(0, sql2.Length - 1);
            sql += sql2;
            sql += ")VALUES(";

            string sql3 = strSqlBuilder2.ToString();
            sql3 = sql3.Substring(0, sql3.Length - 1);
            sql = sql + sql3 + ")";
            // Example: an entity of type Foo with ID, Name "O'Neil", Age 5 and Active true yields
            // insert into Foo ([Name],[Age],[Active])VALUES('O''Neil',5,1) ; SELECT
            // SCOPE_IDENTITY().
            return sql + " ; SELECT SCOPE_IDENTITY()";
        }

        /// <summary>
        /// 得到指定实体的主键id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static long FindItemId<T>(T item)
        {
            // -2 is returned when the type has no property named ID in any case; a null ID value
            // converts to 0.
            long itemId = -2;
            //获取item对象的属性书，构造其表字段
            PropertyInfo[] entityProperties = item.GetType().GetProperties();
            //遍历对象属性，拼接sql
            foreach (var property in entityProperties)
            {
                //获取属性的名儿，加上点儿
                string name = property.Name;
                //只取主键
                if (name.ToUpper() != "ID")
                    continue;
                //取得值
                object value = property.GetValue(item, null);
                itemId = Convert.ToInt64(value);
                break;
            }
            return itemId;
        }
        #endregion
        #region 更新
        /// <summary>
        /// 更新操作通过修改的field和value构造字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        internal string UpdateBase<T>(T entity)
        {
            // Unlike Append, the table and property list come from the static type T, not from the
            // runtime type of the entity.
            Type type = typeof(T);
            //获取该类型所对应的表名
            string upSql = "update " + type.Name + " set ";
            string updateSql = " ";
            //修改的編號
            string whereSql = "";
            //获取程序集可以通过反射机制
            PropertyInfo[] tableProperties = type.GetProperties();
            //遍历表字段
            foreach (var field in tableProperties)
            {
                //主键不能修改
                if (field.Name.ToUpper() == "ID")
                {
                      // The key goes into the WHERE clause and is added after all SET items,
                      // whatever its position among the properties.
                      whereSql=" where ID = " + field.GetValue(entity, null);
                      continue;
                }
                object value = new object();
                value = field.GetValue(entity, null);
                // Null properties are left out, so the columns they map to keep their stored
                // values.
                if (value == null)
                {
                    //该字段是空的跳过
                    continue;
                }
                if (field.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(value))
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                }
                // Quoting follows the same rules as inserts: quoted values have single quotes
                // doubled, and numbers and Booleans are written as they are.
                if (AppendSpr(field.PropertyType))
                {
                    updateSql += "[" + field.Name + "] = '" + value.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    updateSql += "[" + field.Name + "] = " + value + "";
                }
                updateSql += ",";
            }
            // Removes the trailing comma. updateSql starts as a single space so that this Remove
            // still has a character to take off when every property is skipped.
            updateSql = updateSql.Remove(updateSql.Length - 1, 1);
            upSql = upSql + updateSql + whereSql;

            return upSql;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <typeparam name="T">实体类</typeparam>
        /// <param name="item">实体对象</param>
        /// <returns></returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            // Returns the entity's ID when the engine reports at least one affected row, and -1
            // otherwise.
            string updateSql = UpdateBase<T>(item);
            int t = _engine.Update(updateSql);
            long DbItemId = FindItemId(item);
            if (t > 0)
            {
                return DbItemId;
            }
            else
                return -1;
        }
        #endregion

        #region 刪除
        /// <summary>
        /// 查找表名
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static string FindTableName<T>(T item)
        {
            // The runtime type name is used as the table name, as in Append.
            string type = item.GetType().Name;

            return type;
        }
        /// <summary>
        /// 刪除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long DbItemId = FindItemId(item);
            string tableName= FindTableName(item);
            // Deletes by the ID read through FindItemId; if the entity has no ID property, that ID
            // is -2.
            long isResult = _engine.Delete("delete "+ tableName+" where ID = " + DbItemId);
            if (isResult > 0L)
            {
                return DbItemId;
            }

            else
                return -1;
        }
        #endregion


        /// <summary>
        /// 获取刷量信息Model
        /// </summary>
        public com.ixvavia.model.tg_SpreadUserDeil GetSpreadUserDeil(int Id)
        {
            // Goes through GetDatas, so a row fetched by ID is cached for 30 minutes; null is
            // returned when no row matches.
            IList<com.ixvavia.model.tg_SpreadUserDeil> glist = GetDatas<com.ixvavia.model.tg_SpreadUserDeil>("select * from tg_SpreadUserDeil where ID= "+Id);
            if (glist.Count > 0)
            {
                return glist[0];
            }
            else
                return null;
        }

        /// <summary>
        /// 分页获取刷量提现信息
        /// </summary>
        /// <param name="pageSize">每页显示的行数</param>
        /// <param name="pageIndex">pageIndex页</param>
        /// <param name="count">总计行数</param>
        /// <returns></returns>
        public IList<com.ixvavia.model.tg_SpreadUserDeil> GetSpreadUserDeil_Apply(int pageSize, int pageIndex, out int count)
        {
            // An empty filter pages over the whole table, newest ID first.
            return GetDatas<com.ixvavia.model.tg_SpreadUserDeil>("tg_SpreadUserDeil", pageSize, pageIndex, "", out count);
        }
        #region 通過id和account獲取刷量信息
        /// <summary>
        /// 通過user和account獲取刷量信息
        /// </summary>
       
        /// <returns>DataSet</returns>
        public DataSet GetSpreadUserDeil_Apply(int id, string account, Nullable<DateTime> addstart, Nullable<DateTime> addend, string sat_qian, string end_qian, int shu, int ye, out int count, string zhuangtai)
        {

            // Every fragment added below starts with "and", so it can follow the "where 1=1" used
            // in both the page query and the count query.
            string strSql = "";
             
            if (!string.IsNullOrEmpty(account))
            {
                // The account is a substring match, with single quotes doubled.
                strSql += " and Account like '%" + account.Replace("'", "''") + "%' ";
            }
            
            if (id != 0)
            {
                // An id of 0 means no UserID filter.
                strSql += " and  UserID =" + id + " ";
            }
            if (addstart.HasValue == true)
            {
                // The DateTime is written in its default string form. DATEDIFF in days >= 0 keeps
                // rows dated on or after the start day, and the end bound below keeps rows on or
                // before the end day, whatever the time of day.
                strSql += "and DATEDIFF(DAY,'" + addstart.Value + "',datetime)>=0";
            }
            if (addend.HasValue == true)
            {
                strSql += "and DATEDIFF(DAY,'" + addend.Value + "',datetime)<=0";
            }
            if (sat_qian != "" && sat_qian != null)
            {
                // The money bounds are compared as quoted literals, with single quotes doubled.
                strSql += " and ApplyMoney >= '" + sat_qian.Replace("'", "''") + "' ";
            }

            if ((end_qian != "") && (end_qian != null))
            {
                strSql += " and ApplyMoney <= '" + end_qian.Replace("'", "''") + "' ";

            }
            int zhuangtaiValue;
            // zhuangtai adds an IsSH filter only when it is a non-empty integer other than "-1";
            // other text is ignored.
            if (zhuangtai != "-1" && zhuangtai != null && zhuangtai!="" && int.TryParse(zhuangtai, out zhuangtaiValue))
            {
                strSql += " and IsSH = " + zhuangtaiValue + " ";

            }
            // Only ye 0 is moved to 1; shu and ye are used as given.
            if (ye == 0)
            { ye = 1; }
            // Pages with NOT IN: with shu 20 and ye 3, the 40 highest matching ids are excluded
            // and the next 20 are returned by id descending. The CASE maps IsSH 0, 1 and 2 to text
            // in the column state, and any other value gives NULL.
            string sql = "select top " + shu + " [UserID],Account,ApplyMoney,D_Bank,D_Account,D_UserName,(case IsSH when '0' then '未审核'  when '1' then '审核通过'  when '2' then '作废' end) state,id,Datetime from dbo.tg_SpreadUserDeil where 1=1 " + strSql + " and id not in ( select top (" + shu + "*( " + ye + "-1)) id from  dbo.tg_SpreadUserDeil where 1=1 " + strSql + " order by id desc) order by id desc";
            DataSet ds = GetDataSet(sql);
            // The total runs through GetDataSet too, so it is cached apart from the page with the
            // same 30-minute lifetime.
            count = Convert.ToInt32(GetDataSet("select count(*) from tg_SpreadUserDeil where 1=1 " + strSql).Tables[0].Rows[0][0].ToString());
            return ds;
        }
        #endregion
        /// <summary>
        /// 获取提现总计
        /// </summary>
        public string GetSpreadUser_zong(string account, Nullable<DateTime> addstart, Nullable<DateTime> addend, string type,out string wei,out string zuo)
        {
             // Builds one filter and applies it to three sums. The IsSH 0 sum is returned through
             // wei, the IsSH 1 sum is the return value, and the IsSH 2 sum goes out through zuo.
             string strSql = "";
             
            if (!string.IsNullOrEmpty(account))
            {
                strSql += " and Account like '%" + account.Replace("'", "''") + "%' ";
            }

            if (addstart.HasValue == true)
            {
                strSql += "and DATEDIFF(DAY,'" + addstart.Value + "',datetime)>=0";
            }
            if (addend.HasValue == true)
            {
                strSql += "and DATEDIFF(DAY,'" + addend.Value + "',datetime)<=0";
            }
            int typeValue;
            if(type!=null&&type!="-1"&&int.TryParse(type, out typeValue))
            {
                // A parsed type is added on top of the fixed IsSH in each sum, so only the sum
                // whose IsSH equals it can be non-zero; for example, type "1" leaves wei and zuo
                // at "0".
                strSql+="and IsSH="+typeValue;
            }
            string sql = "select SUM(ApplyMoney) from tg_SpreadUserDeil where 1=1  and IsSH=0 " +  strSql;
            DataSet ds = GetDataSet(sql);
                // SUM over no rows yields DBNull, whose text is "", so that case is reported as
                // "0".
                if (ds.Tables[0].Rows[0][0].ToString() == "" || ds.Tables[0].Rows[0][0].ToString() == null)
                    {
                        wei = "0";
                    }
                    else
                    {
                        wei = ds.Tables[0].Rows[0][0].ToString();
                    }
            
            string sql1 = "select SUM(ApplyMoney) from tg_SpreadUserDeil where 1=1  and IsSH=1 " +  strSql;
            DataSet ds1 = GetDataSet(sql1);
            string yi;
            if (ds1.Tables[0].Rows[0][0].ToString() == "" || ds1.Tables[0].Rows[0][0].ToString() == null)
            {
                yi = "0";
            }
            else
            {
                yi=ds1.Tables[0].Rows[0][0].ToString();
            }
            string sql2 = "select SUM(ApplyMoney) from tg_SpreadUserDeil where 1=1  and IsSH=2 " +  strSql;
            DataSet ds2 = GetDataSet(sql2);
            if (ds2.Tables[0].Rows[0][0].ToString() == "" || ds2.Tables[0].Rows[0][0].ToString() == null)
              {
                    zuo = "0";
             }
            else
            {
                zuo = ds2.Tables[0].Rows[0][0].ToString();
            }
           
            return yi;

            }
        /// <summary>
        /// 获取当前总计申请提现
        /// </summary>
        public DataSet GetApplyMoneyIng(string Account)
        {
             // isnull turns an empty sum into 0, so the DataSet always holds one row with an
             // ApplyMoney column for rows with IsSH=0.
             string sql = " select isnull(sum(ApplyMoney),0)as ApplyMoney from  tg_SpreadUserDeil where IsSH=0";
            if (!string.IsNullOrEmpty(Account))
            {
                // Unlike the LIKE filters above, the account must match exactly here.
                sql += " and Account  ='"+Account.Replace("'", "''")+"' ";
            }
			DataSet ds = GetDataSet(sql);
            return ds;
        }
        /// <summary>
        /// 获取已经提现的总计
        /// </summary>
        /// <returns></returns>
        public DataSet GetApplyMoney_YJ(string Account)
        {
            // Same shape as GetApplyMoneyIng but sums rows with IsSH=1.
            string sql = " select isnull(sum(ApplyMoney),0)as ApplyMoney  from  tg_SpreadUserDeil where IsSH=1";
            if (!string.IsNullOrEmpty(Account))
            {
                sql += " and Account  ='" + Account.Replace("'", "''") + "' ";
            }
            DataSet ds = GetDataSet(sql);
            return ds;
        }
    }
}
