/*
 * Reads and writes the bbs_bk, bbs_qx and bbs_jy tables through an engine from EngineFactory.
 * Typed reads map each result row onto a model by property name, and both typed and DataSet reads
 * are cached in XY.Cache for 30 minutes under the MD5 of the SQL text. Generic Add, Update and
 * Delete build their SQL by reflection, with the type name as table and the ID property picking
 * the row. The name-based methods for bbs_jy and bbs_qx write their statements directly and return
 * 200 or -1, or the table's highest id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using System.Data;
using System.Reflection;
using com.ixvavia.model;

namespace com.ixvavia.database.bbs
{
    public class bk
    {
        /// <summary>
        /// One engine per instance carries every query and write in this class.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        /// <summary>
        /// 获取多条记录，目前的缓存机制，先放在这里
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The cache key is the hash of the exact SQL and is shared with GetDataSet; a hit is
            // cast back to List<T>.
            var key = sql.MD5();
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                var dt = _engine.Query(sql);
                var source = DataTableToList<T>(dt);
                XY.Cache.Add(key, source, new TimeSpan(0, 30, 0));//默认缓存30分钟
                return source;
            }
            else
                return (List<T>)cache;
        }

        /// <summary>
        /// 将table转成IList<T>类型。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            var type = typeof(T);
            var assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                // T needs a public parameterless constructor, found through the assembly that
                // defines T.
                var ent = assembly.CreateInstance(type.FullName);
                var obj = (T)ent;

                var properties = obj.GetType().GetProperties();
                foreach (var property in properties)
                {
                    var columnName = property.Name;
                    if (property.PropertyType.Name == "Boolean")
                    {
                        // 0 or FALSE in any case gives false; all other values, including the
                        // empty text of a NULL column, give true.
                        if (row[columnName].ToString().ToUpper() == "0" || row[columnName].ToString().ToUpper() == "FALSE")
                            property.SetValue(obj, false, null);
                        else
                            property.SetValue(obj, true, null);
                    }
                    else
                    {

                        // Values are assigned as read, so column and property types must match,
                        // and a property with no column of its name makes the row lookup throw.
                        if (row.IsNull(columnName))
                            property.SetValue(obj, null, null);
                        else
                            property.SetValue(obj, row[columnName], null);
                    }


                }
                list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// 获取多条记录，目前的缓存机制，先放在这里
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual DataSet GetDataSet(string sql)
        {
            var key = sql.MD5();
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                var dt = _engine.QueryDataSet(sql);
                XY.Cache.Add(key, dt, new TimeSpan(0, 30, 0));//默认缓存30分钟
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
                try
                {
                    // An object under this key that is not a DataSet fails the cast, which is
                    // caught and gives null.
                    return (DataSet)cache;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// True means quote the value; Boolean and the listed numeric type names are written bare,
        /// and any other type name, including Nullable`1, is quoted.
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
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlEscape(string value)
        {
            // Doubles single quotes so the value stays one literal; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 查找Entity中的id，匹配数据表中的id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static long FindItemId<T>(T item)
        {
            // -2 marks a type with no ID property; a null ID converts to 0.
            long id = -2;


            var properties = item.GetType().GetProperties();
            foreach (var property in properties)
            {
                var columnName = property.Name;
                if (columnName.ToUpper() != "ID")
                    continue;
                var value = property.GetValue(item, null);

                id = Convert.ToInt64(value);
                break;

            }
            return id;
        }

        /// <summary>
        /// INSERT INTO Votecontents (cid, title, sel)  VALUES ('47', '你喜欢什么颜色？', '红;黄;蓝;黑;白');
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        internal string Append<T>(T entity)
        {
            StringBuilder strField = new StringBuilder();
            StringBuilder strValues = new StringBuilder();
            // The table name is the entity's runtime type name, and a property named ID in any
            // case is left out.
            string table_name = entity.GetType().Name;
            string sql = "insert into " + table_name + " (";

            var properties = entity.GetType().GetProperties();
            foreach (var property in properties)
            {
                var columnName = property.Name;
                if (columnName.ToUpper() == "ID")
                    continue;//默认是已经设置成自动增长了的，所以这里不用处理。
                var value = property.GetValue(entity, null);
                strField.Append("[" + columnName + "],");

                if (property.PropertyType.Name == "Boolean")
                {
                    if (value.ToString().ToUpper() == "TRUE")
                        value = 1;
                    else
                        value = 0;
                }
                if (AppendSpr(property.PropertyType))
                {
                    // A property named exactly Gameid, in that letter case, is written without
                    // quotes even when its type would be quoted, so its text must already read as
                    // SQL, such as a number.
                    if (property.Name == "Gameid")
                    {
                        strValues.Append(value + ",");
                    }
                    else
                    {
                        // For other quoted types null becomes NULL and single quotes are doubled.
                        strValues.Append(value == null ? "NULL," : "'" + value.ToString().Replace("'", "''") + "',"); //加单引号
                    }

                }
                else
                    strValues.Append(value + ",");

            }
            string fields = strField.ToString();
            // Needs at least one property besides ID, or the builder is empty and Substring with
            // length -1 throws.
            fields = fields.Substring(0, fields.Length - 1);//去掉最后一个','分隔符
            sql += fields;
            sql += ")VALUES(";

            fields = strValues.ToString();
            fields = fields.Substring(0, fields.Length - 1);//去掉最后一个','分隔符
            sql += fields + ")";
            // The batch returns the new row's identity through SCOPE_IDENTITY.
            sql += " ; SELECT SCOPE_IDENTITY()";//取得最后一个
            return sql;
        }


        internal string UpdateBase<T>(T entity)
        {
            // Table name and property list come from T, not from the runtime type of the entity.
            var type = typeof(T);

            var sql = "update " + type.Name + " set ";
            var sqlSet = " "; var where = "";

            var properties = type.GetProperties();
            foreach (var property in properties)
            {
                var columnName = property.Name;
                if (columnName.ToUpper() == "ID")
                {
                    where = " where ID = " + property.GetValue(entity, null);//修改。
                    continue;
                }
                var value = new object();
                value = property.GetValue(entity, null);
                // Null properties are skipped, so those columns keep their stored values.
                if (value == null)
                    continue;//忽略空的值。
                if (property.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(value))
                        value = 1;
                    else
                        value = 0;

                }

                // Example: a String Name of O'Neil gives [Name] = 'O''Neil', an Int32 of 30 gives
                // its bare number, and a true Boolean gives 1.
                if (AppendSpr(property.PropertyType))
                    sqlSet += "[" + columnName + "] = '" + value.ToString().Replace("'", "''") + "'";//加单引号
                else
                    sqlSet += "[" + columnName + "] = " + value;
                sqlSet += ",";
            }
            // Removes the comma after the last assignment.
            sqlSet = sqlSet.Remove(sqlSet.Length - 1, 1);
            sql = sql + sqlSet + where;
            return sql;
        }

        /// <summary>
        /// 增加一条记录。
        /// </summary>
        /// <param name="item"></param>
        /// <returns>返回新纪录的ID值</returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            var sql = Append<T>(item);
            return _engine.Append(sql);
        }

        /// <summary>
        /// 更新一条记录。
        /// </summary>
        /// <param name="item"></param>
        /// <returns>如果更新成功，则返回传进来的对象的id。如果更新失败则返回负数</returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            var sql = UpdateBase<T>(item);
            // Returns the item's ID when more than zero rows changed, otherwise -1.
            var result = _engine.Update(sql);
            var id = FindItemId<T>(item);
            if (result > 0)
                return id;
            return -1;
        }

        /// <summary>
        /// 根据item获取对应的表名，如果ModelContext里的类型名和实际数据库表名不同，此处可以修改此处的获取方法。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static string FindTableName<T>(T item)
        {
            string tablename = item.GetType().Name;

            return tablename;
        }

        /// <summary>
        /// 根据Entity删除对应数据库中的记录。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns>删除失败则返回负数，成功则返回删除记录的ID。</returns>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long id = FindItemId(item);
            string tablename = FindTableName(item);
            // Without an ID property the id is -2, and the delete targets that value.
            long result = _engine.Delete("delete " + tablename + " where ID = " + id);
            if (result > 0)
                return id;

            return -1;
        }

        /// <summary>
        /// 根据Id获取板块的实体类
        /// </summary>
        /// <param name="Id">板块id</param>
        /// <returns></returns>
        public bbs_bk GetBK(int Id)
        {
            // Cached for 30 minutes under this SQL's hash, so edits to the row may not show until
            // the entry expires.
            var source = GetDatas<bbs_bk>("select * from bbs_bk where id= " + Id + "");
            if (source.Count > 0)
                return source[0];
            return null;

        }
        /// <summary>
        /// 查询板块列表实体
        /// </summary>
        /// <param name="gameId">游戏id</param>
        /// <returns></returns>
        public IList<bbs_bk> GetBKList(int gameId)
        {
            // Only rows with jibie 2 for the given gameid; also cached.
            var sourse = GetDatas<bbs_bk>("select * from bbs_bk where jibie =2 and gameid= " + gameId);
            return sourse;
        }
        public DataSet GetGameBK(string gameid)
        {
            string sql = "select bkname,gameid,IsDelete,id ,jibie,img from  bbs_bk ";
            long gid;
            // A filter is added only for text that parses as a long and is not 0 or -1; null,
            // empty or non-numeric input lists all rows. Example: 12 gives where gameid=12, abc
            // gives no filter.
            if (gameid != "0" && gameid != "-1" && gameid != "" && gameid != null && long.TryParse(gameid, out gid))
            {
                sql = sql + " where gameid=" + gid + " ";
            }
            // Rows are ordered by gameid, then id.
            sql += "order by gameid,id";
            DataSet dataSet = GetDataSet(sql);
            return dataSet;

        }
        public DataSet GetGameBZ()
        {
            string sql = "select xaing,name from  bbs_qx ";
            sql += "order by id";
            DataSet dataSet = GetDataSet(sql);
            return dataSet;

        }

        public DataSet GetbbsJY()
        {
            string sql = "select name,id from  bbs_jy ";
            sql += "order by id";
            DataSet dataSet = GetDataSet(sql);
            return dataSet;

        }
        /// <summary>
        /// 删除家园
        /// </summary>
        /// <param name="users">以逗号分隔的家园id</param>
        /// <returns>如果删除成功，则返回200。如果删除失败则返回负数</returns>
        public virtual long GetJYgai(string users)
        {
            // Keeps only digits and commas from the input, so 3, 7;x becomes 3,7 and is used as
            // the id list; null becomes empty.
            string ids = new string((users ?? "").Where(ch => (ch >= '0' && ch <= '9') || ch == ',').ToArray());
            // The affected row count decides the result: more than zero gives 200, otherwise -1.
            var result = _engine.Update("delete bbs_jy where id in (" + ids + ")");
            if (result > 0)
                return 200;
            return -1;
        }

        public virtual long GetJYAdd(string users)
        {
            users = SqlEscape(users);
            // Inserts the name only if no row has it yet; the trailing select returns the highest
            // id in bbs_jy whether or not a row was inserted.
            var result = _engine.Append("if not exists (select * from bbs_jy where name='" + users + "')  insert into bbs_jy (name)values('" + users + "'); SELECT max(id) FROM bbs_jy");
            return result;
        }

        public virtual long GetAdd(string users, string quan)
        {
            users = SqlEscape(users);
            quan = SqlEscape(quan);
            // Inserts the name with its xaing value only if the name is absent, then returns the
            // highest id in bbs_qx either way.
            var sql = "if not exists (select * from bbs_qx where name='" + users + "')  insert into bbs_qx (name,xaing)values('" + users + "','" + quan + "'); SELECT max(id) FROM bbs_qx";
            var result = _engine.Append(sql);
            return result;
        }

        public virtual long Getgai(string users, string quan)
        {
            // Changes xaing on every row with this name; 200 if any row changed, else -1.
            var result = _engine.Update("update bbs_qx set xaing='" + SqlEscape(quan) + "' where name='" + SqlEscape(users) + "'");
            if (result > 0)
                return 200;
            return -1;
        }
        public DataSet GetGameBKzhu()
        {
            // ROW_NUMBER over id modulo 2 gives shu values alternating 1, 0, 1 in id order for
            // rows with jibie 1, while the rows themselves come back ordered by gameid, then id.
            string sql = "select ROW_NUMBER() OVER(order by id)%2 as shu,id,bkname,img from  bbs_bk where jibie=1";
            sql += "order by gameid,id";
            DataSet dataSet = GetDataSet(sql);
            return dataSet;

        }

    }
}
