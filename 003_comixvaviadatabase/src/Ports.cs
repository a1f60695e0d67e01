/*
 * Maps model classes to SQL Server tables by reflection. Reads run raw SQL through _engine and
 * turn each DataTable row into a T by matching column names to public property names. The result
 * is stored under a key derived from the SQL text, so a repeated identical query is answered from
 * XY.Cache instead of the engine. Writes build insert, update and delete statements from the
 * entity's type name and property values, treating a property named ID as the identity key. Add,
 * Update and Delete are the public write entry points, while GetPort and GetPortByGameId are thin
 * lookups over GetDatas for the xy_ports table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.ixvavia.DB.Interface;
using System.Data;
using System.Data.SqlClient;
using com.ixvavia.engine;
using com.ixvavia.model;
using System.Reflection;

namespace com.ixvavia.database
{
    public class Ports
    {
        /// <summary>
        /// Created once per Ports instance and shared by every query and write this class issues.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        public virtual IList<T> GetDatas<T>(string sql) where T:IModelContext
        {
            string key = XY.MD5(sql);        
            object o = XY.Cache.Get(key);

            // On a non-null hit the stored list is returned without querying; the cast to List<T>
            // holds because the miss branch stores the List<T> built by DataTableToList.
            if (o == null)
            {
                DataTable ds = _engine.Query(sql);
                IList<T> results = DataTableToList<T>(ds);
                // Stored with a 30-minute TimeSpan; the paged overload and GetDataSet use the same
                // key and lifetime pattern.
                XY.Cache.Add(key, results, new TimeSpan(0, 30, 00));
                return results;
            }
            return (List<T>)o;
        }
        /// <summary>
        /// 分页
        /// </summary>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Page numbers are 1-based; zero or a negative index becomes the first page.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            string orderbySql;
            string whereSql = General.SplitOrderBy(whereAndOrderby, out orderbySql);
            // With pageSize 10 and pageIndex 3, the inner query numbers the filtered rows by the
            // extracted order-by, and the outer filter keeps row > 10 * (3 - 1) = 20, so top 10
            // returns rows 21 to 30. The order-by part must be non-empty because ROW_NUMBER
            // requires one.
            string searchSql = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1}) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, orderbySql, tableName, whereSql, pageSize, pageIndex);         
            string id = XY.MD5(searchSql);
            // The total count is stored under the page key plus a suffix, so a hit on the page can
            // also supply count without a second query.
            string countId = id + "_count"; 


            object obj = XY.Cache.Get(id);
            if (obj == null)
            {
                // Uses the same where part but no paging, so it gives the total number of matching
                // rows rather than the page size.
                string countSql = string.Format(@"select count(*) from {0} {1}", tableName, whereSql);
                DataTable ds =_engine.Query(searchSql);
                DataTable countDs =_engine.Query(countSql);
                try
                {
                    // Any failure reading the first cell, such as an empty result, yields a count
                    // of 0 instead of an exception.
                    count = Convert.ToInt32(countDs.Rows[0][0]);
                }
                catch { count = 0; }
                IList<T> results = DataTableToList<T>(ds);
                XY.Cache.Add(id, results, new TimeSpan(0, 30, 00));
                XY.Cache.Add(countId, count, new TimeSpan(0, 30, 00));
                return results;
            }
            else
            {
                object counts = XY.Cache.Get(countId);
                // If the count entry is absent, Convert.ToInt32 of null gives 0 while the page
                // itself is still returned.
                count = Convert.ToInt32(counts);
                return (IList<T>)obj;
            }
        }
        /// <summary>
        /// 将Datatable转换为对象
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Each row gets a fresh instance created by type name from T's own assembly, which
            // needs a public parameterless constructor. Every public property of T must have a
            // same-named column, since dr[name] throws for a missing column.
            Type typeinfo = typeof(T);
            Assembly asm = Assembly.GetAssembly(typeinfo);

            IList<T> results = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object obj = asm.CreateInstance(typeinfo.FullName);
                T model = (T)obj;
                PropertyInfo[] pinfo = model.GetType().GetProperties();
                foreach (PropertyInfo field in pinfo)
                {
                    string name = field.Name;
                    #region bool判断

                    if (field.PropertyType.Name == "Boolean")
                    {
                        // Text is compared upper-cased, so "0", "false" and "False" give false;
                        // any other text, such as "1" or "True", gives true.
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            field.SetValue(model, false, null);
                        }
                        else
                        {
                            field.SetValue(model, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(name))
                        {
                            field.SetValue(model, null, null);
                        }
                        else
                        {
                            // The column value is assigned unconverted, so its CLR type must match
                            // the property type, for example an Int32 column for an Int32
                            // property.
                            field.SetValue(model, dr[name], null);
                        }
                    }
                    #endregion
                }
                results.Add(model);
            }
            return results;
        }
        /// <summary>
        /// Same lookup-then-store pattern as GetDatas, but it keeps the whole DataSet from the
        /// engine, which can hold several result tables.
        /// </summary>
        public virtual DataSet GetDataSet(string sql)
        {
            string id = XY.MD5(sql);
            object obj = XY.Cache.Get(id);
            if (obj == null)
            {
                DataSet ds = _engine.QueryDataSet(sql);
                XY.Cache.Add(id, ds, new TimeSpan(0, 30, 00));
                try
                {
                    return ds;
                }
                catch { return null; }
            }
            else
            {
                try
                {
                    return (DataSet)obj;
                }
                catch { return null; }
            }
        }
        /// <summary>
        /// 判断是否需要拼接上' ' 符号
        /// </summary>
        private bool AppendSpr(Type type)
        {
            // Decides by Type.Name whether a value is written quoted. Int32 or Decimal give false,
            // so the number is inlined bare. Boolean gives false because callers first turn it
            // into 1 or 0. Anything else, such as String or DateTime, gives true and is quoted.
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
        /// 添加自动拼接SQL语句
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder ins_key = new StringBuilder();
            StringBuilder ins_value = new StringBuilder();
            // The table name is the runtime type's name, so an entity of class xy_ports inserts
            // into xy_ports.
            string TableName = entity.GetType().Name;
            #region 创建insert语句
            string insertSql = @"insert into " + TableName + " (";
            //获取类型的字段集合
            PropertyInfo[] arrayPro = entity.GetType().GetProperties();
            foreach (PropertyInfo field in arrayPro)
            {
                string name = field.Name;
                if (name.ToUpper() == "ID")
                {
                    //值类型ID 是自增类型,数据库不需要赋值
                    continue;
                }
                object value = field.GetValue(entity, null);
                ins_key.Append("[" + name + "],");
                //判断是否需要拼接上' '符号  
                #region 主要是分析字段类型进行处理

                if (field.PropertyType.Name == "Boolean")
                {
                    // Booleans become 1 or 0 before the null check, so they are written as bare
                    // numbers rather than quoted text.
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
                    ins_value.Append("NULL,");
                }
                else if (AppendSpr(field.PropertyType))
                {
                    // Single quotes are doubled, so it's is written as 'it''s'.
                    ins_value.Append("'" + value.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    ins_value.Append(value + ",");
                }
                #endregion

            }
            //去掉拼接出来的末尾，
            string inskey = ins_key.ToString();
            // If no property other than ID exists, the builder is empty and Substring with length
            // -1 throws ArgumentOutOfRangeException.
            inskey = inskey.Substring(0, inskey.Length - 1);
            insertSql += inskey;
            insertSql += ")VALUES(";
            //去掉拼接出来的末尾，
            string insvalue = ins_value.ToString();
            insvalue = insvalue.Substring(0, insvalue.Length - 1);
            insertSql = insertSql + insvalue + ")";
            // Added as a second statement in the same batch, so the engine receives the identity
            // value generated by this insert.
            insertSql += " ; SELECT SCOPE_IDENTITY()";

            #endregion

            return insertSql;

        }

        /// <summary>
        /// 获取ID主键
        /// </summary>
        internal static Int64 FindItemId<T>(T item)
        {
            // -2 is returned when the type has no property named ID in any letter case; a null ID
            // value converts to 0.
            Int64 itemid = -2;
            PropertyInfo[] arrayPro = item.GetType().GetProperties();
            foreach (PropertyInfo field in arrayPro)
            {
                string name = field.Name;
                if (name.ToUpper() == "ID")
                {
                    //目前ID 唯一
                    object value = field.GetValue(item, null);
                    itemid = Convert.ToInt64(value);
                    break;
                }
            }
            return itemid;
        }
        /// <summary>
        /// 自动拼接更新语句
        /// </summary>
        internal string UpdateBase<T>(T entity)
        {
            // Unlike Append, the table and properties come from the declared type T rather than
            // the runtime type.
            Type typeinfo = typeof(T);
            string TableName = typeinfo.Name;
            //创建修改语句
            string UpdateSql = "update " + TableName + " set ";
            string ins_value = " ";
            string where = "";
            //获取类型的字段集合           
            foreach (PropertyInfo field in typeinfo.GetProperties())
            {
                string name = field.Name;
               if (name.ToUpper() == "ID")
                {
                    where = " where ID = " + field.GetValue(entity, null);
                    continue;//判断KEY 隔过
                }
               var value = new object();
               value = field.GetValue(entity, null);
               if(value== null){
                   // Null properties are skipped, so they leave that column unchanged instead of
                   // writing NULL as Append does.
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

               if (AppendSpr(field.PropertyType))
               {
                   ins_value += "[" + field.Name + "] = '" + value.ToString().Replace("'", "''") + "'";

               }
               else
               {
                   ins_value += "[" + field.Name + "] = " + value;
               }

               ins_value += ",";
            }
            //去掉拼接出来的末尾，
            ins_value = ins_value.Remove(ins_value.Length - 1, 1);
            // An entity with ID 5, Name "a" and Active true yields "update T set  [Name] =
            // 'a',[Active] = 1 where ID = 5"; the where clause goes last wherever ID sits among
            // the properties.
            UpdateSql = UpdateSql + ins_value + where;
            return UpdateSql;


        }

        /// <summary>
        /// 增加【外部调用入口】
        /// </summary>
        public virtual Int64 Add<T>(T item)where T:IModelContext
        {
            //自动生成Sql
            string insertSql = Append<T>(item);
            //调用集成方法        
            return _engine.Append(insertSql);
        }
        /// <summary>
        /// 修改【外部调用方法】
        /// </summary>
        public virtual Int64 Update<T>(T item) where T:IModelContext
        {
            //自动生成Sql
            string UpdateSql = UpdateBase<T>(item);

            int ret = _engine.Update(UpdateSql);
            Int64 itemid = FindItemId<T>(item);
            // The entity's ID is returned only when the engine reports at least one affected row;
            // otherwise -1.
            if (ret > 0)
            {
                return itemid;
            }
            return -1;
           
        }
        /// <summary>
        /// 获得表名
        /// </summary>
        internal static string FindTableName<T>(T item)
        {         
              string name = item.GetType().Name;
              return name;
        }
        /// <summary>
        /// 删除当行数据【外部调用方法】
        /// </summary>
        /// <returns>返回影响行数大于0表示删除成功 否则删除失败</returns>
        public virtual Int64 Delete<T>(T item) where T:IModelContext
        {            
            Int64 itemid = FindItemId<T>(item);
            string table = FindTableName<T>(item);
            // The table comes from the runtime type name and the row is matched only by ID; other
            // property values play no part.
            Int64 count = _engine.Delete("delete " + table + " where ID = " + itemid);
            if (count > 0)
            {
                return itemid;
            }
            return -1;
        }
        /// <summary>
        /// 返回一个port，依据该ID
        /// </summary>
        /// <param name="Id">port表id</param>
        public xy_ports GetPort(int Id)
        {
            // Goes through GetDatas, so a repeated lookup of the same Id reuses the stored list.
            // With several matching rows only the first is returned, and no rows gives null.
            IList<xy_ports> l = GetDatas<xy_ports>("select * from xy_ports where ID= " + Id);
            if (l.Count > 0)
            {
                return l[0];
            }
            return null;
        }
        /// <summary>
        /// 返回一个port，依据該GameId
        /// </summary>
        /// <param name="gameId">游戏Id，来源與管理後台，非xy_Gameport表Id字段</param>
        public xy_ports GetPortByGameId(int gameId)
        {
            // Matches on the GameId column instead of ID; as with GetPort, the first row or null
            // is returned.
            IList<xy_ports> l = GetDatas<xy_ports>("select * from xy_ports where GameId= " + gameId);
            if (l.Count > 0)
            {
                return l[0];
            }
            return null;
        }
            }
}
