/*
 * Reads xy_slides rows, and rows of any other entity type, and writes entities back, building SQL
 * from entity properties by reflection and running it on the engine returned by
 * EngineFactory.CreateEngine. List reads build a key with XY.MD5 of the SQL text. When
 * XY.Cache.Get returns null, they query the engine, map the rows to objects with DataTableToList,
 * and store the list with XY.Cache.Add for 30 minutes. Writes build their statements with Append,
 * UpdateBase, FindItemId and FindTableName, and AppendSpr decides which values are quoted. SQL
 * here does not pass through SecuritySql.Security, and the paged read reuses General.SplitOrderBy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.ixvavia.model;
using com.ixvavia.engine;
using com.ixvavia.DB.Interface;
using System.Data;


namespace com.ixvavia.database
{
    public class Slider
    {
        /// <summary>
        /// Each Slider instance gets its own engine when it is constructed, and every query and
        /// write below runs through it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        #region 用户操作
         
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The caller's SQL is used unchanged, both as the query and as the source of the key.
            // Identical text within 30 minutes returns the stored list without querying.
            string key = XY.MD5(sql);
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(table);
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            return (List<T>)data;
        }

        public virtual IList<T> GetDatas<T>(string tableName,int pageSize,int pageIndex,string whereAndOrderby,out  int count) where T : IModelContext
        {
            // Zero or negative page numbers are treated as page 1, so the offset
            // pageSize*(pageIndex-1) is never negative.
            if (pageIndex<=0)
	            {
                    pageIndex = 1;
	            }
            string orderbySql;
            string whereSql = General.SplitOrderBy(whereAndOrderby, out orderbySql);
            // The key is built from the same format string and arguments as the SQL below. The two
            // must stay identical, or a stored page would never be found again.
            string key = XY.MD5(string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1}) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, orderbySql, tableName, whereSql, pageSize, pageIndex));
            string keyCount = key + "_count";
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                var  SQL = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1}) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, orderbySql, tableName, whereSql, pageSize, pageIndex);
                // The count reuses the filter without the order that SplitOrderBy removed. For
                // "where State=1 order by Sort asc", the count is "select count(*) from T where
                // State=1 ".
                string CountSql = string.Format(@"select count(*) from {0} {1}", tableName, whereSql);
                DataTable table = _engine.Query(SQL);
                DataTable countTable = _engine.Query(CountSql);
                try
                {
                    // A missing row or a value that will not convert leaves the total at 0 instead
                    // of throwing.
                    count = Convert.ToInt32(countTable.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> list = DataTableToList<T>(table);
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(keyCount, count, new TimeSpan(0, 30, 0));
                return list; 
            }
            else
            {
                // If only the count entry is gone, Convert.ToInt32 of null yields 0 while the
                // stored page is still returned.
                object dataCount = XY.Cache.Get(keyCount);
                count = Convert.ToInt32(dataCount);
                return (IList<T>)data;
            }
        }

        /// <summary>
        /// 将数据表中表值转换为指定对象的集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Builds one new T per row and fills every public property from the column with the
            // same name. Because the DataRow indexer throws for an unknown column, each public
            // property of T needs a matching column in the result.
            System.Type type = typeof(T);
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                // The instance is created by full name from T's own assembly, which uses the
                // type's parameterless constructor.
                var obj = assembly.CreateInstance(type.FullName);
                var entity = (T)obj;
                System.Reflection.PropertyInfo[] propertys = entity.GetType().GetProperties();
                foreach (var prop in propertys)
                {
                    string pname = prop.Name;
                    if (prop.PropertyType.Name == "Boolean")
                    {
                        // Only "0" or "false" in any letter case give false. Every other value
                        // gives true, including a database NULL, whose text is empty.
                        if (dr[pname].ToString().ToUpper() == "0"||dr[pname].ToString().ToUpper()=="FALSE")
                        {
                            prop.SetValue(entity, false, null);
                        }
                        else {
                            prop.SetValue(entity, true, null);
                        }
                    }
                    else
                    {

                        // A database NULL becomes null on the property instead of being passed
                        // through as a DBNull object.
                        if (dr.IsNull(pname))
                        {
                            prop.SetValue(entity, null, null);
                        }
                        else {
                            // The column value is assigned as it is, with no conversion, so its
                            // runtime type must fit the property's type.
                            prop.SetValue(entity, dr[pname], null);
                        }
                    }
                }
                list.Add(entity);
            }
            return list;
        }
        public virtual DataSet GetDataSet(string sql)
        {
            string key = XY.MD5(sql);
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                // The DataSet is stored whole, so later calls with the same SQL text get back the
                // same object.
                DataSet result = _engine.QueryDataSet(sql);
                XY.Cache.Add(key, result, new TimeSpan(0, 30, 0));
                try
                {
                    return result;
                }
                catch {
                    return null;
                }
            }
            
            try
            {
              return (DataSet)data;   
            }
            catch
            {
                return null;
            }
            
        }    
        #endregion
        #region 生产语句

        /// <summary>
        /// 对象非文本判断
        /// </summary>
        /// <param name="type">判断类型</param>
        /// <returns>ture to true;false to false </returns>
        bool AppendSpr(Type type)
        {
            // Matches on the CLR type name. False means the value is written into the SQL bare, as
            // for Int32, Int64, Decimal, Double or Boolean. Any name not listed, such as String,
            // DateTime or Nullable`1, falls to the default and is quoted.
            switch (type.Name)
            {
                #region Boolean
                case "Boolean": return false;
                case "bool": return false;
                #endregion
                #region int32
                case "int": return false;
                case "Int": return false;
                case "Int16": return false;
                case "Int32": return false;
                case "Int64": return false;
                #endregion
                #region uint32
                case "uint": return false;
                case "uInt": return false;
                case "uInt16": return false;
                case "uInt32": return false;
                case "uInt64": return false;
                case "UInt": return false;
                case "UInt16": return false;
                case "UInt32": return false;
                case "UInt64": return false;
                #endregion
                #region
                case "decimal": return false;
                case "Decimal": return false;
                #endregion
                #region
                case "float": return false;
                case "Float": return false;
                #endregion
                #region
                case "double": return false;
                case "Double": return false;
                #endregion
                #region
                case "long": return false;
                #endregion
                default:
                    return true;
            }
        }

        /// <summary>
        /// 生产实体插入语句
        /// </summary>
        /// <typeparam name="T">实体类型&模型基类</typeparam>
        /// <param name="entity">实体值</param>
        /// <returns>插入语句</returns>
        internal string Append<T>(T entity )
        {
            #region Sql 分布组合
            // Column names and values go into separate builders within one loop, so the nth column
            // always lines up with the nth value.
            StringBuilder sqlStatement = new StringBuilder();
            StringBuilder sqlValues = new StringBuilder();
            // The table name is the entity's runtime type name.
            string tableName = entity.GetType().Name;
            string insertSql = "insert into " + tableName + " (";
            #endregion

            #region 获取类型属性
            System.Reflection.PropertyInfo[] propertys = entity.GetType().GetProperties();
            foreach (var item in propertys)
            {
                string itemName = item.Name;
                // A property named ID, in any letter case, is left out so that the database
                // assigns the key.
                if (itemName.ToUpper() == "ID")
                {
                    continue;
                }
                object itemValue = item.GetValue(entity, null);
                sqlStatement.Append("[" + itemName+ "],");
                if (item.PropertyType.Name == "Boolean")
                {
                    // Booleans become 1 or 0 before the quoting check. Because AppendSpr reports
                    // Boolean as unquoted, they are written bare.
                    if (itemValue.ToString().ToUpper() == "TRUE")
                    {
                        itemValue =1;
                    }
                    else {
                        itemValue =0;
                    }
                }
                if (itemValue == null)
                {
                    // A null property is written as the SQL keyword NULL, not as a quoted empty
                    // string.
                    sqlValues.Append("NULL,");
                }
                else if (AppendSpr(item.PropertyType))
                {
                    // Text-like values are quoted, with any single quote doubled, so "It's" is
                    // written as 'It''s'.
                    sqlValues.Append("'" + itemValue.ToString().Replace("'","''") + "',");
                }
                else
                {
                    // Numbers are joined in through their default string form, without quotes.
                    sqlValues.Append(itemValue + ",");
                }
            }
            #endregion

            #region 实际生产语法
            string sqlStatements = sqlStatement.ToString();
            // Removes the trailing comma. This requires at least one property other than ID, or
            // the length here would be zero.
            sqlStatements = sqlStatements.Substring(0, sqlStatements.Length - 1);
            insertSql += sqlStatements;
            insertSql += ")VALUES(";
            sqlStatements = sqlValues.ToString();
            sqlStatements = sqlStatements.Substring(0, sqlStatements.Length - 1);
            insertSql += sqlStatements + ")";
            #endregion

            #region Sql Select select last items
            // For an entity type News with Title "It's" and Hits 3, the result is "insert into
            // News ([Title],[Hits])VALUES('It''s',3) ; SELECT SCOPE_IDENTITY()". The final select
            // yields the identity value created by that insert.
            return insertSql + @" ; " + @"SELECT SCOPE_IDENTITY()";
            #endregion
        }

        /// <summary>
        /// 查找实体ID
        /// </summary>
        /// <typeparam name="T">实体类型&模型基类</typeparam>
        /// <param name="item">实际实体</param>
        /// <returns>实体Id</returns>
        internal static long FindItemId<T>(T item)
        {
            // Returns -2 when the type has no property named ID. Otherwise it returns that
            // property's value as a long, where a null value becomes 0 through Convert.ToInt64.
            long result = -2;
            System.Reflection.PropertyInfo[] propertys = item.GetType().GetProperties();
            foreach (var item1 in propertys)
            {
                string itemName = item1.Name;
                if (itemName.ToUpper() != "ID")
                {
                    continue;
                }
                object itemValue = item1.GetValue(item, null);
                result = Convert.ToInt64(itemValue);
                break;
            }
            return result;

        }

        /// <summary>
        /// 只生成Update部分SQL语句
        /// </summary>
        /// <typeparam name="T">实体类型&模型基类</typeparam>
        /// <param name="entity">实体</param>
        /// <returns>Update部分SQL语句</returns>
        internal string UpdateBase<T>( T  entity)
        {
            // The table name and property list come from the compile-time T, while Append and
            // FindTableName use the runtime type.
            Type type = typeof(T);
            string updateSql = "update " + type.Name + " set ";
            string sql = " ";
            string whereSql = "";
            System.Reflection.PropertyInfo[] propertys = type.GetProperties();
            foreach (System.Reflection.PropertyInfo item in propertys)
            {
                string itemName = item.Name;
                if (itemName.ToUpper() == "ID")
                {
                    // The ID property becomes the where clause and is never placed in the set
                    // list.
                    whereSql = " where ID = " + item.GetValue(entity, null);
                    continue;
                }
                object itemValue = new object();
                itemValue = item.GetValue(entity, null);
                // Null properties are skipped, so their columns keep their current values in the
                // row.
                if (itemValue == null) continue;
                if (item.PropertyType.Name == "Boolean")
                {
                    // Booleans are written as 1 or 0, matching how Append stores them.
                    if (Convert.ToBoolean(itemValue))
                    {
                        itemValue = 1;
                    }
                    else
                    {
                        itemValue = 0;
                    }
                }

                if (AppendSpr(item.PropertyType))
                {
                    sql += "[" + itemName + "] = '" + itemValue.ToString().Replace("'","''") + "'";
                }
                else
                {
                    sql += "[" + itemName + "] = " + itemValue;
                }
                sql += ",";
            }
            // Trims the last comma. With Title "a", Hits 2 and ID 7 on type News, the result is
            // "update News set  [Title] = 'a',[Hits] = 2 where ID = 7".
            sql = sql.Remove(sql.Length - 1, 1);
            updateSql = updateSql + sql + whereSql;
            return updateSql;
        }
        #endregion

        #region 运营业务

        /// <summary>
        /// 添加实体
        /// </summary>
        /// <typeparam name="T">实体类型&模型基类</typeparam>
        /// <param name="item">实体</param>
        /// <returns>成功返回正值，否则小于或等于0</returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Append(item);
            // The insert statement ends with SCOPE_IDENTITY, and whatever value the engine's
            // Append returns is passed straight back.
            return _engine.Append(sql);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <typeparam name="T">实体类型&模型基类</typeparam>
        /// <param name="item">实体</param>
        /// <returns>成功返回正值，否则小于或等于0</returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = UpdateBase(item);
            int result = _engine.Update(sql);
            // A positive update result returns the entity's own ID; anything else returns -1.
            long resId = FindItemId(item);
            if (result > 0)
            {
                return resId;
            }
            return -1;
        }
        #endregion

        #region 辅助方法


        /// <summary>
        /// 查实实体表名
        /// </summary>
        /// <typeparam name="T">模型类型</typeparam>
        /// <param name="item">实体</param>
        /// <returns>表名</returns>
        internal static  string FindTableName<T>(T item )
        {
            string tableName = item.GetType().Name;
            return tableName;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <typeparam name="T">实体类型&模型基类</typeparam>
        /// <param name="item">实体</param>
        /// <returns>成功返回&lt;=0，否则返回其实ID值 </returns>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long resId = FindItemId(item);
            string tableName = FindTableName(item);
            // The row is matched by the ID found through reflection. If the type has no ID
            // property, that value is -2.
            long result = _engine.Delete("delete " + tableName + " where ID = " + resId);
            if (result > 0)
                return resId;
            return -1;
        }

        public virtual long Delete<T>(long id) where T : IModelContext
        {
            Type type = typeof(T);
            long result = 0;
            // The value -999 deletes every row of the table named after T, because the statement
            // has no where clause.
            if (id ==-999)
            {
                result = _engine.Delete("delete " + type.Name);
            }
            else {
                result = _engine.Delete("delete " + type.Name + " where ID = " + id);
            }
            if (result > 0)
                return id;
            return -1;
        }
        #endregion
        #region 输出实体

        public IList<xy_slides> GetSlides(com.ixvavia.common.Enums.SliderType sy)
        {
            // Only "bbs" and "index" are distinguished. Any other SliderType value falls into the
            // index branch.
            string sql = "select * from xy_slides where [Page] = ";
            switch (sy)
            {
                case com.ixvavia.common.Enums.SliderType.bbs:
                    sql += " 'bbs' ";
                    break;
                case com.ixvavia.common.Enums.SliderType.index:
                default:
                    // Only the index query is ordered, newest ID first. The bbs rows come back in
                    // whatever order the database returns them.
                    sql += " 'index'  order by ID desc";
                    break;
            }
            return GetDatas<xy_slides>(sql);
        }
        public IList<xy_slides> GetSlidesVip()
        { 
            string sql = "select * from xy_slides where [Page] =  'vip'";
            return GetDatas<xy_slides>(sql);
        }
        public IList<xy_slides> GetSlidesGPstyle()
        {
            string sql = "select * from xy_slides where [Page] =  'GPstyle'";
            return GetDatas<xy_slides>(sql);
        }
        //盒子动画轮播
        public IList<xy_slides> GetSlidesHezi()
        {
            string sql = "select * from xy_slides where [Page] =  'hezi'";
            return GetDatas<xy_slides>(sql);
        }

        public xy_slides GetSlides(int id)
        {
            // The query is built from the numeric id and run through GetDatas2. The first row is
            // returned, or null when there is none.
            var slidList = GetDatas2<xy_slides>("select * from xy_slides where ID=" + id);
            if (slidList.Count>0)
	            {
		            return slidList[0];

	            }
            return null;
        }

        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // Same keyed lookup and 30-minute storage as GetDatas(string), so both methods share
            // entries for identical SQL text.
            string key = XY.MD5(sql);
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(table);
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            return (List<T>)data;
        }
        #endregion
    }
}
