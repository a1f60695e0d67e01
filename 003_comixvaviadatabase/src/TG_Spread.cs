/*
 * Maps between SQL Server tables and model objects by reflection, and adds lookups and writes for
 * spread users and tg_Spread_Admin rows. Reads take XY.MD5 of the SQL text as a key; when
 * XY.Cache.Get gives null they run the query through the engine, turn the DataTable into objects
 * and store them with a 30-minute TimeSpan, so the same text later returns the stored list. Writes
 * build INSERT, UPDATE or DELETE text from an object's properties, treating a property named ID as
 * the key. Methods that change tg_Spread_Admin then delete the key of yanzheng's query text, so
 * its next call queries again.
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
    public class tg_Spread
    {
        /// <summary>
        /// Each tg_Spread instance gets its own engine from the factory, and every query here
        /// except SpreadUserBase's update goes through it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The key comes from the exact SQL text, so two calls share a stored result only when
            // their strings match character for character.
            string key = XY.MD5(sql);
            object cacheObj = XY.Cache.Get(key);

            if (cacheObj == null)
            {
                DataTable originalData = _engine.Query(sql);
                IList<T> datas = DataTableToList<T>(originalData);
                XY.Cache.Add(key, datas, new TimeSpan(0, 30, 0));

                return datas;
            }
            // The cast to List<T> holds because the stored value is the list built by
            // DataTableToList on the miss path.
            return (List<T>)cacheObj;
        }

        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            //当页码小于1时 默认为第一页
            if (pageIndex <= 0) pageIndex = 1;
            // The caller's whereAndOrderby is spliced after the table name inside the subquery,
            // and rows are always numbered by ID descending. Example: pageSize 10 and pageIndex 3
            // keep rows with row > 30, and top 10 returns rows 31 to 40.
            string sql = String.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string key = XY.MD5(sql);
            // The total is stored under a second key next to the page, so a later hit can return
            // both without querying.
            string key_count = key + "_count";
            object cacheObj = XY.Cache.Get(key);

            if (cacheObj == null)
            {
                // The same clause is spliced into the count query, so it must read correctly after
                // the table name in both statements.
                string countsql = String.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                DataTable originalData = _engine.Query(sql);
                DataTable CountSource = _engine.Query(countsql);

                IList<T> datas = DataTableToList<T>(originalData);

                try
                {
                    // If the count result has no row or its value cannot convert, the catch leaves
                    // count at 0 instead of failing the read.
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
            // If the count entry is gone while the page is still stored, Get gives null and
            // Convert.ToInt32(null) gives 0.
            count = Convert.ToInt32(obj);
            return (IList<T>)cacheObj;
        }

        #region DataTable搞到List

        /// <summary>
        /// Builds one T per row through Assembly.CreateInstance on T's full name, so T needs a
        /// public parameterless constructor. Every public property of T needs a column of the same
        /// name in the table, because dataRow[propName] is read for each one.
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
                        // Boolean columns are compared as text: "0" or "FALSE" in any case gives
                        // false, and any other text gives true.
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
                        // DBNull becomes null; other values are set as returned, so the column
                        // type must already fit the property type.
                        if (dataRow.IsNull(propName))
                        {
                            prop.SetValue(t, null, null);
                        }
                        else
                        {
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
            // Matches on Type.Name exactly: typeof(int).Name is "Int32" and takes the unquoted
            // branch. A string or DateTime property, or an int? whose Type.Name is "Nullable`1",
            // falls to the default and is quoted.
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
            // Doubling single quotes lets the value sit inside a '...' literal; null stays null,
            // and concatenating it adds no text.
            return value == null ? null : value.Replace("'", "''");
        }

        internal string Append<T>(T entity)
        {

            // Column names and values are built in the same property order, so the nth field
            // always pairs with the nth value.
            StringBuilder Fields = new StringBuilder();
            StringBuilder Values = new StringBuilder();

            //获取对像名
            string tableName = entity.GetType().Name;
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
                // Brackets let property names that are reserved words still work as column names.
                Fields.Append("[" + proName + "],");

                if (proinfo.PropertyType.Name == "Boolean")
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

                if (AppendSpr(proinfo.PropertyType))
                {
                    // A null in a quoted-type property becomes the NULL keyword instead of a
                    // quoted empty string.
                    Values.Append(value == null ? "NULL," : "'" + value.ToString().Replace("'", "''") + "'" + ",");
                }
                else
                {
                    Values.Append(value + ",");
                }

            }

            //去除最后一个逗号
            string fs = Fields.ToString();
            // Each field and value ends with a comma, so the last one is cut here; this needs at
            // least one property besides ID, or Substring gets length -1 and throws.
            fs = fs.Substring(0, fs.Length - 1);
            append += fs;
            append += ")VALUES(";
            //去除最后一个逗号
            string vs = Values.ToString();
            vs = vs.Substring(0, vs.Length - 1);
            append += vs + ")";
            // Example: a Foo with ID, Name "O'Neil" and Active true gives insert into Foo
            // ([Name],[Active])VALUES('O''Neil',1) ; SELECT SCOPE_IDENTITY(), so the batch also
            // returns the identity the insert created.
            return append + " ; SELECT SCOPE_IDENTITY()";
        }
        /// <summary>
        /// Returns -2 when the object has no property named ID in any case, and 0 when that
        /// property is null, since Convert.ToInt64 of null is 0.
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
            // Uses the declared T rather than entity.GetType(), unlike Append, so the table name
            // and property list come from T.
            Type type = typeof(T); //反射实例化泛型
            string sql = "update " + type.Name + " set ";//插入sql语句头
            string wf = " ";
            string wl = "";//sql语句的替换部分
            //获取 T 类型的所有公共的属性集合，逐个循环添加
            foreach (PropertyInfo prop in type.GetProperties())
            {
                if (prop.Name.ToUpper() == "ID")
                {
                    // The WHERE clause is set whenever ID is reached, whatever its position; if T
                    // has no ID property, wl stays empty and the UPDATE has no WHERE clause.
                    wl = " where ID = " + prop.GetValue(entity, null);
                    continue;
                }
                object val = new object();
                val = prop.GetValue(entity, null);
                // Null properties are left out of SET, so this update keeps the column's current
                // value rather than writing NULL.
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
            // Example: ID 5, Name "a", Count 3 gives update Foo set  [Name] = 'a',[Count] = 3
            // where ID = 5.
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

            // The ID is read from the object, not the database, so a successful update returns the
            // ID the caller supplied.
            var itemId = FindItemId(item);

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

            // Example: a Foo with ID 7 gives delete Foo where ID = 7; it returns 7 when a row is
            // affected, otherwise -1.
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

        #region SpreadUserBase
        public tg_SpreadUser GetSpreadUser(int Id)
        {

            var s = GetDatas<tg_SpreadUser>("select * from tg_SpreadUser where Spread_ID= " + Id);
            if (s.Count > 0)
            {
                return s[0];
            }
            else
            {
                return null;
            };
        }

        public tg_SpreadUser GetSpreadUserID(int Id)
        {

            // The trailing empty string leaves the SQL identical to GetSpreadUser's, so both
            // methods share one stored result for the same Id.
            var s = GetDatas<tg_SpreadUser>("select * from tg_SpreadUser where Spread_ID= " + Id + "");
            if (s.Count > 0)
            {
                return s[0];
            }
            else
            {
                return null;
            };
        }
       public tg_SpreadUser GetSpreadUserID(string Id)
        {

            // Quoting the id makes this text differ from the int overloads, so it is stored under
            // its own key.
            var s = GetDatas<tg_SpreadUser>("select * from tg_SpreadUser where Spread_ID= '" + EscapeSql(Id) + "' ");
            if (s.Count > 0)
            {
                return s[0];
            }
            else
            {
                return null;
            };
        }


        /// <summary>
        /// 查询推广员帐号
        /// </summary>
        public string GetSpreadUserBase(string uid)
        {
            // DataTableToList sets every property of tg_Spread_Admin, so this select must list a
            // column for each one, including Account from the joined xy_users row.
            var s = GetDatas<model.tg_Spread_Admin>("SELECT     dbo.tg_Spread_Admin.id, dbo.tg_Spread_Admin.SpreadID, dbo.tg_Spread_Admin.UserID, dbo.tg_Spread_Admin.UserName, dbo.tg_Spread_Admin.IP," +
            "dbo.tg_Spread_Admin.GameID, dbo.tg_Spread_Admin.GameName, dbo.tg_Spread_Admin.ServerID, dbo.tg_Spread_Admin.ServerName,"+
            "dbo.tg_Spread_Admin.date_ZC, dbo.xy_users.Account FROM dbo.tg_Spread_Admin INNER JOIN dbo.xy_users ON dbo.tg_Spread_Admin.SpreadID = dbo.xy_users.ID where tg_Spread_Admin.UserID= '" + EscapeSql(uid) + "' ");
            if (s.Count > 0)
            {
                string sj = s[0].Account.ToString() ?? "";
                return sj;
            }
            else
            {
                return null;
            };
        }

        /// <summary>
        /// 根据用户名查询推广机构
        /// </summary>
        public model.tg_Spread_Admin GetSpreadBase(string name)
        {
            var s = GetDatas<model.tg_Spread_Admin>("select * from tg_Spread_Admin where UserID=(select id from xy_users where Account = '" + EscapeSql(name) + "')");
            if (s.Count > 0)
            {
                return s[0];
            }
            else
            {
                return null;
            };
        }
        /// <summary>
        /// 根据用户ID查询推广机构是否存在
        /// </summary>
        public model.tg_Spread_Admin yanzheng(int name)
        {
            // This exact text is the one SpreadUserBase and SpreadUserBaseAdd delete after
            // writing, so any change to it must be made in all three places.
            var s = GetDatas<model.tg_Spread_Admin>("select * from tg_Spread_Admin where UserID= " + name + "");
            if (s.Count > 0)
            {
                return s[0];
            }
            else
            {
                return null;
            };
        }

        /// <summary>
        /// 绑定推广
        /// </summary>
        public long SpreadUserBase(int uid, string baseId)
        {
            // The update goes through General.EngineSql rather than _engine, and 200 is returned
            // whatever that call does.
            string strsql = string.Format("update tg_Spread_Admin set SpreadID= '{0}' where UserID = {1} ; ", EscapeSql(baseId), uid);

            var xy = new General();
            xy.EngineSql(strsql);
            // Deleting the key of yanzheng's text makes the next yanzheng call for this uid run
            // the query again.
            XY.Cache.Delete(XY.MD5("select * from tg_Spread_Admin where UserID= " + uid));
            return 200;
        }

        public void SpreadUserBaseAdd(int uid, int baseId, string username)
        {
            var model = new model.tg_Spread_Admin()
            {
                ServerID = 0,
                ServerName = "新建推广",
                GameName = "新建推广",
                GameID = 0,
                UserName = username,
                UserID = uid,
                Account = username,
                date_ZC = DateTime.Now,
                IP = XY.ClientIp,
                SpreadID = baseId
            };

            // yanzheng decides insert or update: with no row, Add inserts a new one; otherwise the
            // found ID is copied so UpdateBase's WHERE clause targets that row.
            var query = yanzheng(uid);
            if (query == null)
            {
                Add(model);
            }
            else
            {
                model.ID = query.ID;
                Update(model);
            }
            XY.Cache.Delete(XY.MD5("select * from tg_Spread_Admin where UserID= " + uid));

        }



        #endregion

        #region 推广员管理

        #region 列表
        /// <summary>
        /// 推广员列表
        /// <param name="pageSize">一页的容量</param>
        /// <param name="pageIndex">当前页数</param>
        /// <returns>若为null则查询失败, 反之查询成功</returns>
        /// </summary>
        public IList<tg_SpreadUser> GetSpread_Apply(int pageSize, int pageIndex, out int count)
        {
            // A blank clause pages over the whole table and counts every row, both stored for 30
            // minutes under keys from this text.
            return GetDatas<tg_SpreadUser>("tg_SpreadUser", pageSize, pageIndex, " ", out count);
        }

        #endregion


        #endregion

    }
}
