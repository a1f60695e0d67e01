/*
 * Moves model objects, notably xy_qdday rows, between SQL text and one IDataBase engine made per
 * instance. Reads build a query string and pass it to GetDatas or GetDataSet, which compute an
 * XY.MD5 key of that string and run the query only when XY.Cache.Get returns null for it, handing
 * the fresh result to XY.Cache.Add for 30 minutes. DataTableToList turns rows into objects by
 * reflection. Writes go the other way: Append and UpdateBase build insert and update text from
 * public properties, AppendSpr decides which values get quotes, and Add, Update and Delete send
 * the text to the engine. The date, score and count lookups call XY.Cache.Delete on their own key
 * before reading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using System.Data;
using System.Data.SqlClient;
using com.ixvavia.database.Factory;
using com.ixvavia.engine;
using System.Reflection;

namespace com.ixvavia.database
{
    /*类表示说明：qdday 数据库访问层,所有对qdday的操作都在该类中。
     */
      public  class qdday 
    {
         /// <summary>
         /// Every query and command of this instance goes through this single engine from
         /// EngineFactory.CreateEngine.
         /// </summary>
         private readonly IDataBase _engine = EngineFactory.CreateEngine();
                  
         public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
         {
             // The key depends only on the exact SQL text, so two queries differing by a space get
             // separate entries.
             string key = XY.MD5(sql);
             object data = XY.Cache.Get(key);
             if (data == null)
             {
                 DataTable table = _engine.Query(sql);
                 IList<T> list = DataTableToList<T>(table);
                 XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                 return list;
             }
             // On a hit, the object stored under the key is cast back to List<T>. This relies on
             // this method having stored a List<T> under that key.
             return (List<T>)data;
         }
                            
                
        #region 数据业务

        /// <summary>
        /// 将数据表中表值转换为指定对象的集合
        /// </summary>
        /// <typeparam name="T">指定的对象类型</typeparam>
        /// <param name="table">数据表源</param>
        /// <returns>指定对象的集合</returns>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Each row yields one new T. The type is created by full name from its own assembly,
            // so it needs a public parameterless constructor.
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                var obj = assembly.CreateInstance(type.FullName);
                var entity = (T)obj;
                PropertyInfo[] propertys = entity.GetType().GetProperties();
                // Every public property must have a column of the same name, because the DataRow
                // indexer throws for an unknown column. Extra columns are ignored.
                foreach (PropertyInfo prop in propertys)
                {
                    string pname = prop.Name;
                    if (prop.PropertyType.Name == "Boolean")
                    {
                        // Only "0" or "false" in any case map to false. Any other text maps to
                        // true, including the empty string a DBNull gives. So "1" gives true, and
                        // so does a NULL column.
                        if (dr[pname].ToString().ToUpper() == "0" || dr[pname].ToString().ToUpper() == "FALSE")
                        {
                            prop.SetValue(entity, false, null);
                        }
                        else
                        {
                            prop.SetValue(entity, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(pname))
                        {
                            // A NULL column sets the property to null. A non-null value is
                            // assigned as the raw column object, so its type must fit the property
                            // or SetValue throws.
                            prop.SetValue(entity, null, null);
                        }
                        else
                        {
                            prop.SetValue(entity, dr[pname], null);
                        }
                    }
                }
                list.Add(entity);
            }
            return list;
        }
        #endregion

                  /// <summary>
                  /// Follows the same keyed pattern as GetDatas but stores and returns the whole
                  /// DataSet.
                  /// </summary>
                  public virtual DataSet GetDataSet(string sql)
         {
             string key = XY.MD5(sql);
             object data = XY.Cache.Get(key);
             if (data == null)
             {
                 DataSet result = _engine.QueryDataSet(sql);
                 XY.Cache.Add(key, result, new TimeSpan(0, 30, 0));
                 try
                 {
                     return result;
                 }
                 catch
                 {
                     return null;
                 }
             }

             try
             {
                 // If the object stored under this key is not a DataSet, the cast fails and null
                 // is returned.
                 return (DataSet)data;
             }
             catch
             {
                 return null;
             }

         }    
        #region 生产语句

        /// <summary>
        /// 对象非文本判断
        /// </summary>
        /// <param name="type">判断类型</param>
        /// <returns>ture to true;false to false </returns>
        bool AppendSpr(Type type)
        {
            // The match uses Type.Name, which for CLR types is "Boolean", "Int32", "Decimal",
            // "Double" and similar. Those return false, and the value is written bare. Anything
            // else returns true and is quoted, including "String", "DateTime", "Single" and
            // "Nullable`1". So an int? property is written as '5'.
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
            StringBuilder sqlStatement = new StringBuilder();
            StringBuilder sqlValues = new StringBuilder();
            // The table name is the entity's runtime class name, the same rule FindTableName uses.
            string tableName = entity.GetType().Name;
            string insertSql = "insert into " + tableName + " (";
            #endregion

            #region 获取类型属性
            PropertyInfo[] propertys = entity.GetType().GetProperties();
            foreach (var item in propertys)
            {
                string itemName = item.Name;
                // The ID column is left out of the insert, and properties holding null are
                // skipped, so the database supplies those columns.
                if (itemName.ToUpper() == "ID")
                {
                    continue;
                }
                object itemValue = item.GetValue(entity, null);
                if (itemValue == null) continue;
                // The column name and its value are appended in the same iteration, so the two
                // lists stay paired whatever order GetProperties returns.
                sqlStatement.Append("[" + itemName+ "],");
                if (item.PropertyType.Name == "Boolean")
                {
                    if (itemValue.ToString().ToUpper() == "TRUE")
                    {
                        itemValue =1;
                    }
                    else {
                        itemValue =0;
                    }
                }
                if (AppendSpr(item.PropertyType))
                {
                    // Single quotes inside the value are doubled. For example, Name="O'Neil"
                    // becomes 'O''Neil'.
                    sqlValues.Append("'" + itemValue.ToString().Replace("'","''") + "',");
                }
                else
                {
                    sqlValues.Append(itemValue + ",");
                }
            }
            #endregion

            #region 实际生产语法
            string sqlStatements = sqlStatement.ToString();
            // This drops the trailing comma. If every property was ID or null, the string is empty
            // and Substring throws ArgumentOutOfRangeException.
            sqlStatements = sqlStatements.Substring(0, sqlStatements.Length - 1);
            insertSql += sqlStatements;
            insertSql += ")VALUES(";
            sqlStatements = sqlValues.ToString();
            sqlStatements = sqlStatements.Substring(0, sqlStatements.Length - 1);
            insertSql += sqlStatements + ")";
            #endregion

            #region Sql Select select last items
            // SCOPE_IDENTITY() is appended so the same batch also returns the identity generated
            // by this insert. For example: insert into Foo ([Name],[Age])VALUES('O''Neil',3) ;
            // SELECT SCOPE_IDENTITY().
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
            // The method returns -2 when the type has no property named ID in any case. A null ID
            // value converts to 0.
            long result = -2;
            PropertyInfo[] propertys = item.GetType().GetProperties();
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
            // Unlike Append, this uses the compile-time T, not the runtime type, for both the
            // table name and the property list.
            Type type = typeof(T);
            string updateSql = "update " + type.Name + " set ";
            string sql = " ";
            string whereSql = "";
            PropertyInfo[] propertys = type.GetProperties();
            foreach (PropertyInfo item in propertys)
            {
                string itemName = item.Name;
                if (itemName.ToUpper() == "ID")
                {
                    // The where clause is built from the ID property wherever it appears in the
                    // loop. Without an ID property, no where clause is added.
                    whereSql = " where ID = " + item.GetValue(entity, null);
                    continue;
                }
                object itemValue = new object();
                itemValue = item.GetValue(entity, null);
                if (itemValue == null) continue;
                if (item.PropertyType.Name == "Boolean")
                {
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
                    // Quoting follows AppendSpr exactly as in Append. For example, Name="a",
                    // Age=3, ID=7 gives: update Foo set  [Name] = 'a',[Age] = 3 where ID = 7.
                    sql += "[" + itemName + "] = '" + itemValue.ToString().Replace("'","''") + "'";
                }
                else
                {
                    sql += "[" + itemName + "] = " + itemValue;
                }
                sql += ",";
            }
            // This removes the final comma. If no column was added, it removes the leading space
            // instead.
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
            // The insert batch from Append, including the SCOPE_IDENTITY select, is passed as-is,
            // and the engine's result is returned unchanged.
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
            // The ID is read from the entity itself. The method returns that ID when at least one
            // row changed, otherwise -1.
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
            // This builds, for example, "delete Foo where ID = 5" from the runtime class name and
            // the ID property. It returns the ID when the engine reports more than zero, otherwise
            // -1.
            long result = _engine.Delete("delete " + tableName + " where ID = " + resId);
            if (result > 0)
                return resId;
            return -1;
        }
        #endregion
        #region 输出实体

   

        public xy_qdday GetQdday(int Id)
        {
            // Id is an int, so the text holds only digits. The first matching row is returned, or
            // null when none match.
            var qddayList = GetDatas<xy_qdday>("select * from xy_qdday where ID= " + Id);
            if (qddayList.Count>0)
	            {
		            return qddayList[0];

	            }
            return null;
        }
        #endregion
        /// <summary>
        /// 判断当天是否已认领
        /// </summary>
        /// <param name="date"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public xy_qdday GetQddayByDate(DateTime date,int userid)
        {
            // The DateTime is turned into text with the current culture's default format, so the
            // column comparison depends on that format.
            var sqlstr = "select * from xy_qdday where datetime= '" + date + "' and userid=" + userid;
            // This uses the same XY.MD5 key that GetDatas derives from this exact string, and it
            // must come before GetDatas so the query is not answered from the stored entry.
            XY.Cache.Delete(XY.MD5(sqlstr));
            var qddayList = GetDatas<xy_qdday>(sqlstr);
            if (qddayList.Count > 0)
            {
                return qddayList[0];

            }
            return null;
        }
        /// <summary>
        /// 获取当前最后的得分
        /// </summary>
        /// <returns></returns>
        public xy_qdday GetQddayByScore(int userid)
        {
            // Rows are sorted newest first, so element 0 is the user's most recent record.
            var sqlstr = "select * from xy_qdday  where userid=" + userid + " order by datetime desc";
            XY.Cache.Delete(XY.MD5(sqlstr));
            var qddayList = GetDatas<xy_qdday>(sqlstr);
            if (qddayList.Count > 0)
            {
                return qddayList[0];

            }
            return null;

        }
        /// <summary>
        /// 获取当前天数和签到总     userid=""查询全部
        /// </summary>
        /// <returns></returns>
        public DataSet GetQddays(string userid)
        {
            // This always returns one row with columns count and sumscore. isnull makes sumscore 0
            // when the user has no rows.
            var sqlstr = " select count(*)count,isnull(sum(score),0)sumscore from xy_qdday  where 1=1 ";
            // An empty string skips the filter and totals all users. A null userid still adds the
            // filter, with UserID=''.
            if (userid != "")
            {
                sqlstr += " and UserID='" + (userid ?? "").Replace("'", "''") + "'";
            }
            XY.Cache.Delete(XY.MD5(sqlstr));
            var qddayList = GetDataSet(sqlstr);
            return qddayList;
        
        }
    

    }
}
