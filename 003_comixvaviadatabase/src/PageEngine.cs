/*
 * Runs SQL through one database engine and caches each read result for 30 minutes, keyed by the
 * MD5 of the SQL text. Results are returned as reflection-mapped entity lists, DataTables or
 * DataSets. Paged reads wrap the caller's filter and ordering in a ROW_NUMBER query and cache the
 * page and its total count under two related keys. Writes build insert, update and delete SQL from
 * an entity's public properties, using the type name as the table and the property named ID in any
 * case as the key. No write removes a cache entry, so cached reads can show old rows until they
 * expire.
 */
using System;
using System.Collections.Generic;
using System.Data;
using com.ixvavia.engine;
using com.ixvavia.DB.Interface;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;

namespace com.ixvavia.database
{
    public class PageEngine
    {
        /// <summary>
        /// Created once per PageEngine instance; every query and write below goes through this
        /// engine.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="sql">执行的sql</param>
        /// <returns>数据集合</returns>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The key is the MD5 of the exact SQL string, so SQL strings that differ only in
            // spacing or letter case are cached as separate entries.
            string path = XY.MD5(sql);//MD5
            //获取缓存
            object list = XY.Cache.Get(path);
            //判断
            if (list == null)
            {

                DataTable dt = _engine.Query(sql);
                // Only a cache miss reaches the database, and the mapped list, not the raw
                // DataTable, is what gets stored.
                IList<T> li = DataTableToList<T>(dt);
                //存储数据
                XY.Cache.Add(path, li, new TimeSpan(0, 30, 0));
                return li;
            }
            else
            {
                // A hit is cast to List<T>, which matches what the miss path stores, since
                // DataTableToList builds a List<T>.
                return (List<T>)list;
            }
        }

        #region 获取分页数据

        /// <summary>
        /// 获取数据
        /// </summary>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count)
           where T : IModelContext
        {

            // Page numbers are 1-based; zero or a negative value is treated as the first page.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }

            string orderbySql;
            // The combined text is split into a filter, used by both the page query and the count
            // query, and an ordering, used only inside ROW_NUMBER.
            string whereSql = General.SplitOrderBy(whereAndOrderby, out orderbySql);
            // Rows are numbered in the requested order, then the page is cut by row number: with
            // pageSize 10 and pageIndex 3 it keeps rows whose number is above 10*(3-1)=20 and
            // takes the top 10, which are rows 21 to 30.
            string sqlSource = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1}) as row,* from {2} {3})a where a.row >( {4} * ({5}-1)) order by a.row", pageSize, orderbySql, tableName, whereSql, pageSize, pageIndex);
            string path = XY.MD5(sqlSource);//MD5
            // The total count is cached beside the page, under the page key plus "_count", so a
            // hit can return both without querying.
            string counts = path + "_count";
            object list = XY.Cache.Get(path);
            //判断
            if (list == null)
            {


                // Uses the same filter without paging or ordering, so it counts every matching row
                // across all pages.
                string countSql = string.Format("select count(*) from {0} {1}", tableName, whereSql);
                DataTable dt = _engine.Query(sqlSource);
                DataTable dtAll = _engine.Query(countSql);

                try
                {
                    // If the count query returns no row or a non-numeric value, the catch below
                    // sets count to 0 instead of throwing.
                    count = Convert.ToInt32(dtAll.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> li = DataTableToList<T>(dt);
                //存储数据
                XY.Cache.Add(path, li, new TimeSpan(0, 30, 0));
                // The page and its count get the same 30-minute lifetime.
                XY.Cache.Add(counts, count, new TimeSpan(0, 30, 0));
                return li;

            }
            else
            {
                object cou = XY.Cache.Get(counts);
                // Convert.ToInt32 turns a null into 0, so if the count entry is no longer cached
                // the page is still returned, with a count of 0.
                count = Convert.ToInt32(cou);
                return (IList<T>)list;
            }
        }


        /// <summary>
        /// Builds one T per row and fills every public property from the column with the same name.
        /// Each property therefore needs a matching column, because the DataRow indexer throws for
        /// an unknown column name.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table)
        {
            Type t = typeof(T);
            var assembly = Assembly.GetAssembly(t);
            IList<T> list = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                // Creates the instance by full type name from T's own assembly, which needs a
                // public parameterless constructor.
                object objinstance = assembly.CreateInstance(t.FullName);
                T item = (T)objinstance;
                PropertyInfo[] props = item.GetType().GetProperties();
                foreach (PropertyInfo prop in props)
                {
                    string name = prop.Name;
                    //运行时出错，如果不做处理，则报错Object of type 'System.DBNull' cannot be converted to type 'System.Boolean'.
                    if (prop.PropertyType.Name == "Boolean")
                    {
                        // Only "0" or "false" in any letter case map to false; anything else,
                        // including DBNull, whose text is empty, maps to true.
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            prop.SetValue(item, false, null);
                        }
                        else
                        {
                            prop.SetValue(item, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(name))
                        {
                            // A database NULL in a non-boolean column is assigned as null.
                            prop.SetValue(item, null, null);
                        }
                        else
                        {
                            // The column value is assigned unconverted, so its CLR type must fit
                            // the property type.
                            prop.SetValue(item, dr[name], null);
                        }

                    }
                }
                list.Add(item);
            }
            return list;

        }


        #endregion

        #region 取表数据,泛化方法

        /// <summary>
        /// 获取数据类型
        /// </summary>
        /// <param name="sql">选择标准</param>
        public virtual DataSet GetDataSetBase(string sql)
        {
            string path = XY.MD5(sql);//MD5
            //获取缓存
            object list = XY.Cache.Get(path);
            //判断
            if (list == null)
            {
                // Same cache scheme as GetDatas, but the whole DataSet is stored and returned.
                DataSet dt = _engine.QueryDataSet(sql);
                //缓存30分钟
                XY.Cache.Add(path, dt, new TimeSpan(0, 30, 0));
            
                try
                {
                        return dt;
                }
                catch
                {
                    return null;
                }
                
                
            }
            else
            {
                //判断
                try
                {
                        return (DataSet)list;
                }
                catch
                {
                    return null;
                }
                }

        }
     
        #endregion

        #region Append
        /// <summary>
        /// Decides whether a value is written quoted: the boolean and numeric type names listed
        /// return false and are written bare, while any other type, such as String or DateTime,
        /// returns true and is quoted.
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
        internal string Append<T>(T entity)
        {
            System.Text.StringBuilder sbName = new System.Text.StringBuilder();
            System.Text.StringBuilder sbValue = new System.Text.StringBuilder();

            // The table name is the entity's runtime type name.
            string tableName = entity.GetType().Name;
            //获取指定实体类型的所有属性（获取所有公共属性）
            string insertSql = "insert into " + tableName + " (";
            PropertyInfo[] props = entity.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {
                string name = prop.Name;
                // ID is left out so the database assigns it; the statement's trailing
                // SCOPE_IDENTITY() reads it back.
                if (name.ToUpper() == "ID") continue;
                object obj = prop.GetValue(entity, null);
                sbName.Append("[" + name + "],");
                if (prop.PropertyType.Name == "Boolean")
                {
                    // Booleans are written as 1 or 0 rather than as True or False.
                    if (obj.ToString().ToUpper() == "TRUE")
                    {
                        obj = 1;
                    }
                    else
                    {
                        obj = 0;
                    }
                }
                if (obj == null)
                {
                    sbValue.Append("NULL,");
                }
                else if (AppendSpr(prop.PropertyType))
                {
                    // Single quotes are doubled inside quoted values, so O'Neil becomes 'O''Neil'.
                    sbValue.Append("'" + obj.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    sbValue.Append(obj + ",");
                }
            }

            string col = sbName.ToString();
            // Drops the trailing comma. This needs at least one property besides ID; for a Book
            // with Id, Title "X" and Price 9 the result is "insert into Book
            // ([Title],[Price])VALUES('X',9) ; SELECT SCOPE_IDENTITY()".
            col = col.Substring(0, col.Length - 1);
            insertSql += col;
            insertSql += ")VALUES(";
            col = sbValue.ToString();
            col = col.Substring(0, col.Length - 1);
            insertSql += col + ")";

            return insertSql + " ; SELECT SCOPE_IDENTITY()";
        }    

        #endregion

        #region 修改实体对象

        /// <summary>
        /// 反射获取Entity的Id
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="item">实体对象</param>
        /// <returns>Id</returns>
        internal static long FindItemId<T>(T item)
        {
            // Stays -2 when the entity has no property named ID; otherwise the first such property
            // is converted to long.
            long id = -2;
            PropertyInfo[] props = item.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {

                string name = prop.Name;
                if (name.ToUpper() != "ID") continue;
                object o = prop.GetValue(item, null);
                id = Convert.ToInt64(o);
                break;
            }
            return id;
        }
        /// <summary>
        /// 生成修改实体的sql语句
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="entity">实体对象</param>
        /// <returns>update语句</returns>
        internal string UpdateBase<T>(T entity)
        {
            // Unlike Append and Delete, this takes the table name and the properties from the
            // static type T, not the runtime type.
            Type type = typeof(T);
            string str = "update " + type.Name + " set ";
            string set = " ";
            string where = "";
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo prop in properties)
            {
                if (prop.Name.ToUpper() == "ID")
                {
                    where = " where ID = " + prop.GetValue(entity, null);
                }
                else
                {
                    object o = new object();
                    o = prop.GetValue(entity, null);
                    // Null properties are skipped, so the update leaves those columns unchanged.
                    if (o == null)
                        continue;
                    if (prop.PropertyType.Name == "Boolean")
                    {
                        if (Convert.ToBoolean(o))
                        {
                            o = 1;
                        }
                        else
                        {
                            o = 0;
                        }
                    }
                    if (AppendSpr(prop.PropertyType))
                    {
                        //构造sql插入语句,sql注入过滤
                        set += "[" + prop.Name + "] = '" + o.ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        set += "[" + prop.Name + "] = " + o;
                    }

                    set += ",";
                }

            }
            // Removes the comma left after the last assignment.
            set = set.Remove(set.Length - 1, 1);
            str += set + where;
            return str;
          
        }

        #endregion

        #region 数据操作

        /// <summary>
        /// 添加对象
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql =  Append<T>(item);
            // The batch ends with SELECT SCOPE_IDENTITY(), so the result of running it can carry
            // the new row's identity.
            return _engine.Append(sql);
        }

        /// <summary>
        /// 修改对象
        /// </summary>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = UpdateBase<T>(item);
            int result = _engine.Update(sql);
            long Id = FindItemId<T>(item);
            // Returns the entity's own ID when at least one row was affected, and -1 otherwise.
            if (result > 0)
            {
                return Id;
            }
            return -1;

        }
        internal static string FindTableName<T>(T item)
        {
            string tablename = item.GetType().Name;
            return tablename;
        }
        /// <summary>
        /// 删除对象
        /// </summary>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long Id = FindItemId<T>(item);
            string tablename = FindTableName<T>(item);
            // Deletes by the entity's ID from the table named after its runtime type, returning
            // that ID when a row was affected and -1 otherwise.
            long result = _engine.Delete("delete " + tablename + " where ID = " + Id);
            if (result > 0)
            {
                return Id;
            }
            return -1;
        }

        #endregion

        #region 取得指定的数据，通过一串SQL语句，以DataTable形式返回最终结果

        /// <summary>
        /// 获取数据类型
        /// </summary>
        /// <param name="sql">选择标准</param>
        public virtual DataTable GetDataTable(string sql)
        {
           string path = XY.MD5(sql);//MD5
            //获取缓存
            object list = XY.Cache.Get(path);
            //判断
            if (list == null)
            {
                // Same 30-minute cache scheme as GetDataSetBase, storing the DataTable itself.
                DataTable dt = _engine.Query(sql);
                //缓存30分钟
                XY.Cache.Add(path, dt, new TimeSpan(0, 30, 0));
                try
                {
                    return dt;
                }
                catch
                {
                    return null;
                }

            }
            else
            {
                //取出数据
                try
                {
                    return (DataTable)list;
                }
                catch
                {
                    return null;
                }
            }

        }

        #endregion


        #region 扩展取得指定的数据

        /// <summary>
        /// 获取数据类型
        /// </summary>
        public DataTable GetTable(string selfSql)
        {
            // Goes through GetDataTable, so results are cached the same way.
            return GetDataTable(selfSql);
        }

        /// <summary>
        /// 获取数据类型
        /// </summary>
        public DataSet GetDataSet(string selfSql)
        {
            // Goes through GetDataSetBase, so results are cached the same way.
            return GetDataSetBase(selfSql);
        }
        #endregion
    }
}
