/*
 * Manages recycle-bin records in xy_recycle and restores or purges the rows they point to. It
 * builds its own INSERT, UPDATE and DELETE text by reflection over model properties, using the
 * model type name as table name and property names as column names. Reads go through XY.Cache
 * keyed by XY.MD5 of the SQL, with a 30-minute TimeSpan; writes go straight to _engine. CallBack
 * and DeleteData map a Recycles value to a table and run one statement against the row whose id is
 * recycle.DataId. Only when that touches a row does EngCommend delete the xy_recycle entry itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;
using System.Data;
using System.Reflection;
using System.Collections;


namespace com.ixvavia.database
{
    public class Recycle
    {
        /// <summary>
        /// One engine per Recycle instance, created by the field initializer; every method here
        /// uses it.
        /// </summary>
        readonly IDataBase _engine = EngineFactory.CreateEngine();


        /// <summary>
        /// The cache key depends only on the SQL text, and a hit is cast back to List&lt;T&gt;, the
        /// type DataTableToList builds.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            string key = XY.MD5(sql);
            var reval = XY.Cache.Get(key);
            if (reval == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> models = DataTableToList<T>(dt);
                XY.Cache.Add(key, models, new TimeSpan(0, 30, 0));
                return models;
            }
            return (List<T>)reval;
        }

        //分页操作
        public virtual IList<T> GetDatas<T>(
            string tableName,
            int pageSize,
            int pageIndex,
            string whereAndOrderby,
            out int count)
            where T : IModelContext
        {
            // Example: pageSize 20 and pageIndex 2 keep rows numbered above 20 * (2 - 1) = 20
            // under ID descending, so TOP 20 returns rows 21 to 40. A pageIndex of 0 or less is
            // treated as 1.
            if (pageIndex <= 0) pageIndex = 1;
            //存储准结果
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a" +
                " where a.row >( {4} * ({5}-1))",
                pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);


            string key = XY.MD5(sql);//生成结果key

            // The total is cached next to the page under the page key plus "_count", so a cache
            // hit can still fill count.
            string countKey = key + "_count";
            var reval = XY.Cache.Get(key);
            if (reval == null)
            {
                //生成总记录数的sql,并存储起来
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                DataTable dtre = _engine.Query(sql);
                DataTable dtct = _engine.Query(countsql);
                // A count query with no row, or with a value Convert.ToInt32 rejects, gives count
                // 0.
                try
                {
                    count = Convert.ToInt32(dtct.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }

                IList<T> models = DataTableToList<T>(dtre);
                //加进缓存
                XY.Cache.Add(key, models, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));

                return models;
            }
            else
            {
                //从缓存中获取总数
                var tmp = XY.Cache.Get(countKey);
                // A missing _count entry gives Convert.ToInt32(null), which is 0, even when the
                // page list is found.
                count = Convert.ToInt32(tmp);

                return (IList<T>)reval;
            }

        }

        /// <summary>
        /// T is created through Assembly.CreateInstance, so it needs a public parameterless
        /// constructor. Every public property needs a column of the same name, and non-bool values
        /// are assigned without conversion.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> models = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object o = assembly.CreateInstance(type.FullName);
                T model = (T)o;
                PropertyInfo[] properties = model.GetType().GetProperties();
                foreach (PropertyInfo info in properties)
                {
                    string name = info.Name;
                    // Only "0" or "false" in any case maps to false. A NULL column has empty text
                    // and maps to true.
                    if (info.PropertyType.Name == "Boolean")
                    {
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            info.SetValue(model, false, null);
                        }
                        else
                        {
                            info.SetValue(model, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(name))
                        {
                            info.SetValue(model, null, null);
                        }
                        else
                        {

                            info.SetValue(model, dr[name], null);
                        }
                    }
                }
                models.Add(model);
            }
            return models;
        }

        public virtual DataSet GetDataSet(string sql)
        {
            // Keyed only on the SQL text. If GetDatas stored a list under the same SQL, the
            // (DataSet) cast below throws inside the try and this returns null.
            string key = XY.MD5(sql);
            var reval = XY.Cache.Get(key);
            if (reval == null)
            {
                // The DataSet is stored on every miss, even when it holds no rows.
                DataSet ds = _engine.QueryDataSet(sql);

                XY.Cache.Add(key, ds, new TimeSpan(0, 30, 0));
                try
                {
                    return ds;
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
                    return (DataSet)reval;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 添加时 该值是追加sql语句后面的值 (string不转换 int float double不转换)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool AppendSpr(Type type)
        {
            // Returns true when a value must be written quoted. The switch compares Type.Name,
            // such as Int32 or Boolean, so Single, Byte, DateTime, nullable numbers (Nullable`1)
            // and any other unlisted type fall to default and are quoted.
            string _typename = type.Name;
            switch (_typename)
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
        /// Uses the runtime type's name as the table and its public properties as columns, skipping
        /// any property named ID in any case. Example: a type Demo with ID, Name = O'Neil and
        /// IsShow = true gives insert into Demo ([Name],[IsShow])VALUES('O''Neil',1) followed by
        /// the identity select.
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder values1 = new StringBuilder();
            StringBuilder values2 = new StringBuilder();
            string tableName = entity.GetType().Name;
            var insertText = "insert into " + tableName + " (";
            #region append
            PropertyInfo[] properties = entity.GetType().GetProperties();
            foreach (PropertyInfo info in properties)
            {
                string name = info.Name;
                if (name.ToUpper() == "ID")
                {
                    continue;
                }
                object value = info.GetValue(entity, null);

                values1.Append("[" + name + "],");


                // bool values become 1 or 0. AppendSpr leaves Boolean unquoted, so they go in as
                // bare digits.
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
                if (AppendSpr(info.PropertyType))
                {

                    // A null value of a quoted type becomes SQL NULL; any other value is wrapped
                    // in single quotes with inner quotes doubled.
                    values2.Append(value == null ? "NULL," : "'" + value.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    values2.Append(value + ",");

                }

            }
            //去掉后面多的','
            string tempVal = values1.ToString();
            // Drops the trailing comma. This needs at least one non-ID property, since
            // Substring(0, -1) on an empty list throws ArgumentOutOfRangeException.
            tempVal = tempVal.Substring(0, tempVal.Length - 1);
            insertText += tempVal;
            insertText += ")VALUES(";
            tempVal = values2.ToString();
            tempVal = tempVal.Substring(0, tempVal.Length - 1);
            insertText = insertText + tempVal + ")";

            // SCOPE_IDENTITY() is the identity value just inserted in this scope, so the second
            // statement selects the new row's id.
            return insertText + " ; SELECT id FROM " + tableName + " WHERE id = SCOPE_IDENTITY()";// 返回的是先添加再去检索id
            #endregion
        }

        /// <summary>
        /// Reads the first property named ID in any case through Convert.ToInt64. A type with no
        /// such property gives -2, and a null ID gives 0.
        /// </summary>
        internal static long FindItemId<T>(T item)
        {
            long id = -2;
            PropertyInfo[] properties = item.GetType().GetProperties();
            foreach (PropertyInfo info in properties)
            {
                string name = info.Name;
                if (name.ToUpper() != "ID")
                {
                    continue;
                }
                object obj1 = info.GetValue(item, null);
                id = Convert.ToInt64(obj1);
                break;
            }
            return id;
        }

        internal string UpdateBase<T>(T entity)
        {
            // Unlike Append, the table name and property list come from the static type T, not the
            // runtime type of entity.
            Type type = typeof(T);
            string updateText = "update " + type.Name + " set ";
            string values = " ";
            string id = "";
            PropertyInfo[] properties = type.GetProperties();

            foreach (PropertyInfo info in properties)
            {
                if (info.Name.ToUpper() == "ID")
                {
                    // The ID property supplies the WHERE clause. If T has no ID property, id stays
                    // empty and the statement has no WHERE, so it applies to every row.
                    id = " where ID = " + info.GetValue(entity, null);
                    continue;
                }

                object obj1 = new object();
                obj1 = info.GetValue(entity, null);
            
                // Null properties are left out of the SET list, so this method cannot set a column
                // to NULL.
                if (obj1 == null)
                {
                    continue;
                }
                if (info.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(obj1))
                    {
                        obj1 = 1;
                    }
                    else
                    {
                        obj1 = 0;
                    }
                }
                // Same quoting rule as Append: quoted types get single quotes with inner quotes
                // doubled, and the others are written bare.
                if (AppendSpr(info.PropertyType))
                {
                    values += "[" + info.Name + "] = " + "'" + obj1.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    values += "[" + info.Name + "] = " + obj1;
     
                }
                values += ",";
            }


            //删除后面多余的,

            values = values.Remove(values.Length - 1, 1);
            // Example: Demo with ID 5, Name = x and IsShow = false gives "update Demo set  [Name]
            // = 'x',[IsShow] = 0 where ID = 5" once the trailing comma is removed.
            updateText += values + id;
            return updateText;
        }

        public virtual long Add<T>(T item)
            where T : IModelContext
        {
            string sql = Append(item);            
            return _engine.Append(sql);            
        }
        /// <summary>
        /// Returns the item's own ID when the update changed a row, otherwise -1. The ID is read
        /// from the item even when the update fails.
        /// </summary>
        public  virtual long Update<T>(T item)
            where T : IModelContext
        {
            string sql = UpdateBase(item);
            int i = _engine.Update(sql);

            long itemId = FindItemId(item);

            if (i > 0)
            {
                return itemId;
            }

            return -1;
        }

        /// <summary>
        /// 从泛型T中得到表名字
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static string FindTableName<T>(T item)
        {
            string tabelname = item.GetType().Name;

            return tabelname;
        }

        /// <summary>
        /// The table name comes from the runtime type. An item without an ID property sends where
        /// ID = -2.
        /// </summary>
        public virtual long Delete<T>(T item)
            where T : IModelContext
        {
            long id = FindItemId<T>(item);
            string tablename = FindTableName<T>(item);

            long i = _engine.Delete("delete " + tablename + " where ID = " + id);

            if (i > 0)
            {
                return id;
            }

            return -1;
        }

        public virtual long Delete<T>(long id)
          where T : IModelContext
        {
            Type type = typeof(T);

            long i = 0;
            // An id of -999 deletes every row of the table named after T; success then returns
            // -999, and failure returns -1.
            if (id == -999)
            {
                i = _engine.Delete("delete " + type.Name);
            }
            else
            {
                i = _engine.Delete("delete " + type.Name + " where ID = " + id);
            }
            if (i > 0)
            {
                return id;
            }
            return -1;
        }
        /// <summary>
        /// 复杂sql语句，更新，插入或删除，全部表
        /// </summary>
        /// <param name="selSql"></param>
        /// <returns></returns>
        public virtual int EngineSql(string selSql)
        {
            // Sends any statement through _engine.Delete and casts the long row count to int.
            return (int)_engine.Delete(selSql);
        }

        #region for page

        public IList<xy_recycle> GetDatas(int pagesize, int pageindex, out int count)
        {
            // Pages all of xy_recycle with no filter, newest ID first.
            return GetDatas<xy_recycle>("xy_recycle", pagesize, pageindex, "", out count);
        }

        #endregion

        /// <summary>
        /// 从sql数据查询xy_recyle得到model
        /// </summary>
        /// <param name="id">标识ID</param>
        /// <returns></returns>
        public xy_recycle DataBack(int id)
        {
            // Returns null when no xy_recycle row has this id.
            var list = GetDatas<xy_recycle>("select * from xy_recycle where id=" + id);
            if (list.Count > 0)
            {
                xy_recycle re = list[0];
                return re;
            }
            return null;
        }

        /// <summary>
        /// 恢复回收站的数据
        /// </summary>
        /// <param name="rtype"></param>
        /// <param name="recycle"></param>
        /// <returns></returns>
        public common.Enums.RecyclesBack CallBack(common.Enums.Recycles rtype, xy_recycle recycle)
        {
            // Restoring clears isdelete on row recycle.DataId of the mapped table. The recycle
            // entry is removed only if that update changed a row.
            string tableName = GetTableName(rtype);
            string Sql = string.Format("update {0} set isdelete = 0 where id ={1}", tableName, recycle.DataId);
            return EngCommend(recycle, Sql);
        }
        /// <summary>
        /// 执行数据更新，删除回收站已恢复数据
        /// </summary>
        /// <param name="recycle"></param>
        /// <param name="Sql"></param>
        /// <returns></returns>
        private common.Enums.RecyclesBack EngCommend(xy_recycle recycle, string Sql)
        {
            // The data statement runs first; if it affects no row, the recycle entry stays and
            // Failed is returned. If it succeeds but deleting the xy_recycle row fails, Failed is
            // returned while the first change remains.
            int val = EngineSql(Sql);
            if (val > 0)
            {
                // Delete returns the id on success, so this test also needs recycle.ID to be
                // positive. The long is cast to int.
                val = (int)Delete<xy_recycle>((long)recycle.ID);
                if (val > 0)
                {
                    return common.Enums.RecyclesBack.Sole; //处理成功
                }
            }
            return common.Enums.RecyclesBack.Failed; //处理失败
        }

        private static string GetTableName(common.Enums.Recycles rtype)
        {
            // A Recycles value without a case leaves the name empty, and the statement built from
            // it then names no table.
            string tableName = "";
            switch (rtype)
            {
                case common.Enums.Recycles.Games:
                    tableName = "xy_games";
                    break;
                case common.Enums.Recycles.Servers:
                    tableName = "cynelios";
                    break;
                case common.Enums.Recycles.Users:
                    tableName = "xy_users";
                    break;
                case common.Enums.Recycles.Product:
                    tableName = "xy_product";
                    break;
                case common.Enums.Recycles.PCategory:
                    tableName = "xy_pCategory";
                    break;
                case common.Enums.Recycles.POrder:
                    tableName = "xy_porder";
                    break;
                case common.Enums.Recycles.PriceList:
                    tableName = "xy_prize_notes";
                    break;
                case common.Enums.Recycles.VitualSale:
                    tableName = "xy_VitualProduct";
                    break;
            }
            return tableName;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="rtype"></param>
        /// <param name="recycle"></param>
        /// <returns></returns>
        public common.Enums.RecyclesBack DeleteData(common.Enums.Recycles rtype, xy_recycle recycle)
        {
            string tableName = GetTableName(rtype);
            // Removes the data row outright, unlike CallBack, which only resets isdelete. It then
            // clears the recycle entry through EngCommend.
            string Sql = string.Format("delete {0} where id ={1}", tableName, recycle.DataId);
            return EngCommend(recycle, Sql);
        }
    }
}
