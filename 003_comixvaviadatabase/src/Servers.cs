/*
 * Reads and writes the cynelios server table and other models through one IDataBase engine. Reads
 * run through GetDatas(sql), the two paged methods and GetDataSet. Each keys XY.Cache by the MD5()
 * of the SQL text and queries only when Get returns null, and DataTableToList maps rows onto
 * models by reflection. Inserts and updates are built from a model's public properties by Append
 * and UpdateBase, with AppendSpr deciding which values are quoted. FindItemId and FindTableName
 * supply the ID and table for Update and Delete. None of the writes here call XY.Cache.Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using System.Data;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    /**
     * 
     * 提供区服信息的操作
     * 
     */
    public class Servers
    {
        /// <summary>
        /// Created per instance and shared by every query and write in this class.
        /// </summary>
        IDataBase _engine = EngineFactory.CreateEngine();

        public virtual IList<T> GetDatas<T>(string sql)
            where T :IModelContext
        {
            // The key is the MD5() of the exact SQL text. On a miss the mapped list is stored for
            // 30 minutes and returned; on a hit the stored object is cast back to List<T>.
            string key = sql.MD5();
            object datas = XY.Cache.Get(key);
            if (datas == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> tDatas = DataTableToList<T>(table);
                XY.Cache.Add(key, tDatas, new TimeSpan(0, 30, 0));
                return tDatas;
            }
            else
            {
                return (List<T>)datas;

            }
        }

        public virtual IList<T> GetDatasStart<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count)
            where T : IModelContext
        {
            // A pageIndex of 0 or less is treated as page 1.
            if (pageIndex <= 0)
                pageIndex = 1;
            // Rows are numbered by StartDate descending, with ties broken by ID descending, and
            // the page is the top pageSize rows numbered above pageSize*(pageIndex-1); pageSize 20
            // and pageIndex 2 give rows 21 to 40. whereAndOrderby is pasted after the table name
            // in both this query and the count query, so it must read correctly in both, e.g. "
            // where isdelete=0 and GameId=5".
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc,ID desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                pageSize.ToString(), "StartDate", tableName, whereAndOrderby, pageSize, pageIndex);
            string key = sql.MD5();
            // The total count is stored beside the page under the page key plus "_count", so both
            // entries come from the same SQL text and share the 30-minute span.
            string keycount = key + "_count";
            object datas = XY.Cache.Get(key);

            if (datas == null)
            {
                string sqlc = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable table = _engine.Query(sql);
                DataTable tablec = _engine.Query(sqlc);
                try
                {
                    // If the count cannot be read or converted it falls back to 0, and the page is
                    // still mapped, stored and returned.
                    count = Convert.ToInt32(tablec.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> tDatas = DataTableToList<T>(table);
                XY.Cache.Add(key, tDatas, new TimeSpan(0, 30, 0));
                XY.Cache.Add(keycount, count, new TimeSpan(0, 30, 0));
                return tDatas;
            }
            else
            {
                // On a page hit the count comes from the companion entry; Convert.ToInt32(null) is
                // 0, so a missing count entry yields 0 while the page is still returned.
                object _count = XY.Cache.Get(keycount);
                count = Convert.ToInt32(_count);
                return (IList<T>)datas;

            }
        }

        /// <summary>
        /// 通用的 分页方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="whereAndOrderby"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count)
            where T : IModelContext
        {
            // Same flow as GetDatasStart, but rows are numbered by ID descending only; pageSize 10
            // and pageIndex 1 give a bound of 10*0 = 0 and thus rows 1 to 10.
            if (pageIndex <= 0)
                pageIndex = 1;
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                pageSize.ToString(), "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string key = sql.MD5();
            string keycount = key + "_count";
            object datas = XY.Cache.Get(key);

            if (datas == null)
            {
                string sqlc = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable table = _engine.Query(sql);
                DataTable tablec = _engine.Query(sqlc);
                try
                {
                    count = Convert.ToInt32(tablec.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> tDatas = DataTableToList<T>(table);
                XY.Cache.Add(key, tDatas, new TimeSpan(0, 30, 0));
                XY.Cache.Add(keycount, count, new TimeSpan(0, 30, 0));
                return tDatas;
            }
            else
            {
                object _count = XY.Cache.Get(keycount);
                count = Convert.ToInt32(_count);
                return (IList<T>)datas;
                
            }
        }

        /// <summary>
        /// 从指定的 table 中 反射出 指定泛型的 db 对象列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T>  DataTableToList<T>(DataTable table)
            where T : class
        {
            // Makes one T per row, which needs a public parameterless constructor, and fills every
            // public property from the column of the same name; a property with no column makes
            // the DataRow indexer throw. Booleans are false only for "0" or "false" in any case
            // and true otherwise. Other properties take null for DBNull, or else the column value,
            // which must match the property type.
            Type type =  typeof(T);

            Assembly asm = Assembly.GetAssembly(type);
            IList<T> ps = new List<T>();
            foreach(DataRow dr in table.Rows)
            {
                object ttem =  asm.CreateInstance(type.FullName);
                T tableItem = (T)ttem;
                PropertyInfo[] pps = tableItem.GetType().GetProperties();
                foreach(PropertyInfo pp in pps)
                {
                    string propertyName = pp.Name;

                    if (pp.PropertyType.Name == "Boolean")
                    {
                        if (dr[propertyName].ToString().ToUpper() == "0" || dr[propertyName].ToString().ToUpper() == "FALSE")
                        {
                            pp.SetValue(tableItem, false, null);
                        }
                        else
                        {
                            pp.SetValue(tableItem, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(propertyName))
                        { 
                            pp.SetValue(tableItem, null, null);
                        }
                        else
                        {
                            pp.SetValue(tableItem, dr[propertyName], null);
                        }
                    }
                }
                // Row order is kept, so the SQL ordering is the list ordering.
                ps.Add(tableItem);
            }
            return ps;
        }

        public virtual System.Data.DataSet GetDataSet(string sql)
        {
            // Stores the whole DataSet under the MD5() of the SQL text for 30 minutes. On a hit
            // the stored object is cast to DataSet; if the key holds something else, such as the
            // list GetDatas stores for the same SQL text, the cast throws and null is returned.
            string key = sql.MD5();
            object changshi = XY.Cache.Get(key);
            if (changshi == null)
            {
                System.Data.DataSet table = _engine.QueryDataSet(sql);
                XY.Cache.Add(key, table, new TimeSpan(0, 30, 0));
                try
                {
                    return table;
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
                    return (System.Data.DataSet)changshi;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 指定 Type 类型的 符合 值类型 带单引号 ''
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool AppendSpr(Type type)
        {
            // Decides by Type.Name whether Append and UpdateBase quote a value: false (unquoted)
            // for Boolean and the listed numeric names, true for any other name. Type.Name is the
            // CLR name, so Int32 and Decimal are unquoted while string, DateTime and int? (whose
            // Name is Nullable`1) are quoted.
            switch (type.Name)
            {
                case "Boolean":
                case "bool":
                    {
                        return false;
                    }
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
                    {
                        return false;
                    }
                default:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// 对 实体对象 的 insert 生成 sql 语句
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        internal string Append<T>(T entity)
        {
            // Builds an INSERT from every public property of the entity's runtime type except one
            // named ID in any case, which is left for the database to assign. Names and values are
            // appended in the same loop, so they stay paired whatever order GetProperties returns.
            // Example: Foo {ID=5, Name="O'Neil", Count=3, Active=true} gives insert into Foo
            // ([Name],[Count],[Active])VALUES('O''Neil',3,1) ; SELECT SCOPE_IDENTITY().
            StringBuilder nameAppend = new StringBuilder();
            StringBuilder valueAppend = new StringBuilder();
            string tname = entity.GetType().Name;
            string aksql = "insert into " + tname + " (";

            PropertyInfo[] propertyInfos =  entity.GetType().GetProperties();
            foreach (PropertyInfo item in propertyInfos)
            {
                string propName = item.Name;
                if (propName.ToUpper() == "ID")
                    continue;
                object propValue = item.GetValue(entity, null);
                nameAppend.Append("[" + propName + "],");
                // Booleans become 1 or 0 and then pass unquoted, since AppendSpr returns false for
                // Boolean.
                if (item.PropertyType.Name == "Boolean")
                {
                    if (propValue.ToString().ToUpper() == "TRUE")
                    {
                        propValue = 1;
                    }
                    else
                    {
                        propValue = 0;
                    }
                }

                if (AppendSpr(item.PropertyType))
                {
                    // Quoted values have every single quote doubled, and a null quoted value is
                    // written as NULL.
                    valueAppend.Append(propValue == null ? "NULL," : "'" + propValue.ToString().Replace("'","''") + "',");
                }
                else
                {
                    valueAppend.Append(propValue + ",");
                }
            }

            string name = nameAppend.ToString();
            // Drops the trailing comma; if ID is the only property the builder is empty and
            // Substring(0, -1) throws.
            name = name.Substring(0, name.Length - 1);
            aksql = aksql + name;
            aksql += ")VALUES(";
            string value = valueAppend.ToString();
            value = value.Substring(0, value.Length - 1);
            aksql = aksql + value + ")";

            //加入一条判断的语句,返回本次 insert 获取数据的 id地址
            return aksql += " ; SELECT SCOPE_IDENTITY()";
        }
        /// <summary>
        /// 找到指定 实体 对象中 属性 name = Id 的实例， 获取 Id 的值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static long FindItemId<T>(T item)
        {
            // Returns -2 when the type has no property named ID in any case. Otherwise it returns
            // the first such value through Convert.ToInt64, which gives 0 for null.
            long itemid = -2;
            PropertyInfo[] props = item.GetType().GetProperties();

            foreach (PropertyInfo prop in props)
            {
                string pn = prop.Name;
                if (pn.ToUpper() != "ID")
                {
                    continue;
                }

                object ov = prop.GetValue(item, null);
                itemid = Convert.ToInt64(ov);
                break;
            }

            return itemid;
        }

        /// <summary>
        /// 对 实体对象 的 update 生成 sql 语句
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        internal string UpdateBase<T>(T entity)
        {
            // Uses the static type T, not the runtime type, for the table name and the properties.
            // Properties holding null are skipped, so this SQL never sets a column to NULL. The ID
            // property becomes the WHERE clause, and without one the statement has no WHERE.
            // Example: Foo {ID=7, Name="a", Note=null, Active=false} gives "update Foo set  [Name]
            // = 'a',[Active] = 0 where ID = 7" for that property order.
            Type type = typeof(T);

            string ssql = "update " + type.Name + " set ";
            string paramss = " ";
            string whereiw = "";
            foreach (PropertyInfo item in type.GetProperties())
            {
                if (item.Name.ToUpper() == "ID")
                {
                    
                    whereiw = " where ID = " + item.GetValue(entity, null);
                    continue;
                }
                
                object o= new object();
                o =  item.GetValue(entity, null);
                if (o == null)
                {
                    continue;
                }
                if (item.PropertyType.Name == "Boolean")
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

                if (AppendSpr(item.PropertyType))
                {
                    paramss = paramss + "[" + item.Name + "] = '" + o.ToString().Replace("'","''")  + "'";
                }
                else
                {
                    paramss = paramss + "[" + item.Name + "] = " + o ;
                }

                paramss = paramss + ","; 
            }
            // Removes the comma after the last assignment.
            paramss = paramss.Remove(paramss.Length - 1, 1);
            ssql = ssql + paramss + whereiw;
            return ssql;
        }

        /// <summary>
        /// 添加信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // Runs the INSERT batch from Append, whose final select is SCOPE_IDENTITY(); the
            // return value is whatever _engine.Append yields for that batch.
            string ssql = Append<T>(item);
            return _engine.Append(ssql);
        }

        /// <summary>
        /// 更新一条记录, 
        /// 系统根据 ID 进行对比
        /// ID = -1 出现错误
        /// ID = -2 出现PropertyName=ID的属性name,但是没有进行赋值,不知道ID是多少
        /// ID响应的是实际要修改的ID
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Update<T>(T item)
            where T : IModelContext
        {
            // On success the id comes from FindItemId, so it is -2 when T has no ID property; a
            // count of 0 returns -1 regardless.
            string ssql = UpdateBase(item);
            int count = _engine.Update(ssql);

            long itemId = FindItemId(item);

            if (count > 0)
            {
                return itemId;
            }
            return -1;
        }
        /// <summary>
        /// 获取对应对象的 tablename
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static string FindTableName<T>(T item)
        {
            // The table name is the runtime class name, so a derived model maps to a table named
            // after the subclass.
            Type type = item.GetType();
            string st = type.Name;
            return st;
        }

        /// <summary>
         /// 根据game id 取得最适合的 serverid
         /// </summary>
         /// <param name="gid"></param>
         /// <returns></returns>
        public string GetServerid(int gid)
        {
            // Picks the highest-id non-deleted server of the game whose State is NORMAL, NEW or
            // FLUENT and whose StartDate is before now. Now is embedded with DateTime.ToString(),
            // so its text follows the current culture's format. Returns the first column of that
            // row as text, or "" when nothing matches; this read is not cached.
            System.Data.DataSet dt = _engine.QueryDataSet("select top 1 * from cynelios where GameId = "+gid + " and State in('NORMAL','NEW','FLUENT')  and IsDelete=0 and StartDate<'" + DateTime.Now.ToString() +"' order by id desc");
            if (dt.Tables[0].Rows.Count > 0)
            {
                return dt.Tables[0].Rows[0][0].ToString();
            }
            return "";
        }
        /// <summary>
        /// 删除指定记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Delete<T>(T item)
            where T : IModelContext
        {
            // ID and table come from the item by reflection, so an item without an ID property
            // deletes where ID = -2. Returns the item's id when a row was deleted and -1
            // otherwise.
            long itemId = FindItemId(item);
            string itemTableName = FindTableName(item);

            long r = _engine.Delete("delete " + itemTableName + " where ID = " + itemId);

            if (r > 0)
            {
                return itemId;
            }
            return -1;
        }

        /// <summary>
        /// 获取区服信息
        ///  2013,3,21,修改
        /// </summary>
        /// 
        /// <param name="gid">游戏ID</param>
        /// <param name="count">总记录数</param>
        /// <returns></returns>
        public IList<cynelios> GetServerByGid(int gid, int pagesize, int pageindex, out int count)
        {
            // Lists the non-deleted servers of a game, paged by ID descending through the cached
            // paged GetDatas.
            string wheresql = " where isdelete=0 and  GameId=" + gid ;
            return GetDatas<cynelios>("cynelios",pagesize,pageindex,wheresql,out count);
            
        }
        /// <summary>
        /// 获取区服URL信息
        /// </summary>
        /// 
        /// <param name="gid">游戏ID</param>
        /// <param name="count">总记录数</param>
        /// <returns></returns>
        public IList<cynelios> GetUrlByGid(int gid,int pagesize, out int count)
        {
            string wheresql = " where isdelete=0 and  GameId=" + gid ;
            // Always reads page 1, so only the newest pagesize servers by ID come back, together
            // with the full count.
            return GetDatas<cynelios>("cynelios", pagesize, 1, wheresql, out count);

        }
        /// <summary>
        /// 获取区服信息
        ///  2013,3,21,修改
        /// </summary>
        /// 
        /// <param name="gid">游戏ID</param>
        /// <param name="count">总记录数</param>
        /// <returns></returns>
        public IList<cynelios> GetServerByGidWeb(int gid, int pagesize, int pageindex, bool readAll, out int count)
        {
            string wheresql = "";
            // Unless readAll is set, only servers with ShowGroup=1 are listed. That filter follows
            // the isdelete and GameId conditions, and paging through GetDatasStart orders by
            // StartDate.
            if (!readAll)
            {
                wheresql = " and ShowGroup=1 ";
            }
            wheresql = " where isdelete=0  and  GameId=" + gid + wheresql;
            return GetDatasStart<cynelios>("cynelios", pagesize, pageindex, wheresql, out count);
        }
        /// <summary>
        /// 获取区服信息
        /// </summary>
        /// <param name="Id">区服ID</param>
        /// <returns></returns>
        public IList<cynelios> GetDatasById(int Id)
        {
            // Returns a list that is empty when no row has that ID.
            return GetDatas<cynelios>("select * from cynelios where ID= "+ Id + "");
        }

        /// <summary>
        /// 获取区服的历史地址
        /// 2013年5月12日
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public IList<yx_url> Getdizhilian(int Id)
        {
            // Yields one row per distinct pair of youxiurl.fu and server Name for the game, each
            // with the constant id 1. Every public property of yx_url must be among the columns
            // id, fu and Name for DataTableToList to fill it.
            return GetDatas<yx_url>("select 1 as id,youxiurl.fu,cynelios.Name from youxiurl inner join cynelios  on  youxiurl.fu=cynelios.ID where youxiurl.game=" + Id + " group by youxiurl.fu,cynelios.Name");
        }

        /// <summary>
        /// [recommend]
        /// 取得 指定游戏id 的 最新 server
        /// 二次升级
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public cynelios GetMostServer(string p)
        {
            long gameId;
            // If p does not parse, gameId stays 0 and the query looks up game 0.
            long.TryParse(p, out gameId);
            // Newest shown, non-deleted server whose State is neither WILLSTART nor MAINTENANCE;
            // null when none.
            IList<cynelios> sLists = GetDatas<cynelios>("select top 1 * from cynelios where [GameId]=" + gameId + " and [isdelete]=0 and [ShowGroup]=1 and [State]!='WILLSTART' and [State]!='MAINTENANCE' and [State]!='MAINTENANCE'  order by id desc");
            if (sLists.Count > 0)
            {
                return sLists[0];
            }
            return null;
        }

        /// <summary>
        /// [recommend]
        /// 取得 serverid = 指定游戏id 的 指定 server (name)
        /// 二次升级
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="gid"></param>
        /// <returns></returns>
        public cynelios GetMostServerByName(string Name, int gid)
        {

            // A null Name is matched as ''; this lookup does not filter on isdelete or ShowGroup.
            IList<cynelios> sLists = GetDatas<cynelios>("select top 1 * from cynelios where [Name]='" + (Name ?? "").Replace("'", "''") + "' and [GameId]=" + gid);
            if (sLists.Count > 0)
            {
                return sLists[0];
            }
            return null;
        }

        /// <summary>
        /// [recommend]
        /// 取得 指定游戏id server (serverid)
        /// 二次升级
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="gid"></param>
        /// <returns></returns>
        public cynelios GetMostServer(string sid, int gid)
        {
            // Matched on the ServerNumber text rather than ID, newest first, with a null sid
            // matched as ''.
            IList<cynelios> sLists = GetDatas<cynelios>("select top 1 * from cynelios where [GameId]= " + gid + " and [isdelete]=0 and [ServerNumber]='" + (sid ?? "").Replace("'", "''") + "' order by id desc");
            if (sLists.Count > 0)
            {
                return sLists[0];
            }
            return null;
        }

        /// <summary>
        /// 获取最新的所有游戏的指定数量的已开服务器
        /// </summary>
        /// <param name="scount"></param>
        /// <returns></returns>
        public IList<cynelios> GetDatasCounts(int scount)
        {
            // Only servers already started (StartDate before the database's GETDATE()), latest
            // start first; a scount of 0 yields an empty list.
            return GetDatas<cynelios>("select top " + scount + " * from cynelios where StartDate<GETDATE() order by  StartDate desc;");
        }

        /// <summary>
        /// 获取最新的所有游戏的指定数量的服务器
        /// </summary>
        /// <param name="scount"></param>
        /// <returns></returns>
        public IList<cynelios> GetDatasCountss(int scount)
        {
            // Same as GetDatasCounts without the start-date filter, so servers not yet started are
            // included.
            return GetDatas<cynelios>("select top " + scount + " * from cynelios order by  StartDate desc;");
        }

    }
}
