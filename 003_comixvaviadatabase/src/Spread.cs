using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    /// <summary>
    ///推广 扩士db功能类
    /// </summary>
    public class Spread
    {
        private readonly IDataBase _engine = EngineFactory.CreateEngine();     
        public virtual IList<T> GetDatas<T>(string sql)
                  where T : IModelContext
        {
            string md5sql = XY.MD5(sql);
            //检查是否有缓存
            object result = XY.Cache.Get(md5sql);
            if (result == null)
            {
                DataTable table = this._engine.Query(sql);

                var list = this.DataTableToList<T>(table);
 
                    XY.Cache.Add(md5sql, list, new TimeSpan(0, 30, 0));
               
                return list;
            }
            else
                return (List<T>)result;
        }

        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="whereAndOrderby">条件(and) 并排序(OEDER BY) </param>
        /// <param name="count">返回条数</param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count)
           where T : IModelContext
        {
            if (pageIndex <= 0) pageIndex = 1;
            string orderbySql;
            string whereSql = General.SplitOrderBy(whereAndOrderby, out orderbySql);
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1}) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, orderbySql, tableName, whereSql, pageSize, pageIndex);

            //设置缓存KEy为sql
            string md5sql1 = XY.MD5(sql);
            //条数也记号
            string md5sql2 = md5sql1 + "_count";

            //检查是否有缓存
            object result = XY.Cache.Get(md5sql1);
            if (result == null)
            {
                string sql_count = string.Format("select count(*) from {0} {1}", tableName, whereSql);

                DataTable table = this._engine.Query(sql);
                DataTable table_count = this._engine.Query(sql_count);

                #region 处理count条数
                try
                { count = Convert.ToInt32((table_count.Rows[0][0])); }
                catch { count = 0; } 
                #endregion

                var list = this.DataTableToList<T>(table);

                XY.Cache.Add(md5sql1, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(md5sql2, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                //处理count条数
                object result2 = XY.Cache.Get(md5sql2);
                count = Convert.ToInt32(result2);
                return (IList<T>)result;
            }
        }

        /// <summary>
        /// 将DataTable 生成为对应的实体类集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table">返回来的DataTable</param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table)
             where T : class
        {
            Type type = typeof(T);
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(type);
            IList<T> result = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                object obj = assembly.CreateInstance(type.FullName);
                var table1 = obj as T;
                System.Reflection.PropertyInfo[] propertyInfos = table1.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo in propertyInfos)
                {
                    string name = propertyInfo.Name;
                    if (propertyInfo.PropertyType.Name == "Boolean")
                    {
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                            propertyInfo.SetValue(table1, false, null);
                        else
                            propertyInfo.SetValue(table1, true, null);
                    }
                    else
                    {
                        if (row.IsNull(name))
                            propertyInfo.SetValue(table1, null, null);
                        else
                            propertyInfo.SetValue(table1, row[name], null);
                    }

                }

                result.Add(table1);
            }


            return result;
        }

        /// <summary>
        /// 直接返回DataSet数据 方便连表后处理一些需要的着的数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual DataSet GetDataSet(string sql)
        {
            string md5sql = XY.MD5(sql);
            //检查是否有缓存
            object result = XY.Cache.Get(md5sql);
            if (result == null)
            {
                DataSet DS = this._engine.QueryDataSet(sql);
                XY.Cache.Add(md5sql, DS, new TimeSpan(0, 30, 0));
                try
                {
                    return DS;
                }
                catch { return null; }
            }
            else
            {
                try
                {
                    return (DataSet)result;
                }
                catch { return null; }
            }
        }

        private Boolean AppendSpr(Type type)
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

        internal String Append<T>(T entity)
        {
            var builder = new System.Text.StringBuilder();
            var buildVal = new System.Text.StringBuilder();

            string tableName = entity.GetType().Name;
            string sql = "insert into " + tableName + " (";
            PropertyInfo[] propertys = entity.GetType().GetProperties();
            foreach (var it in propertys)
            {
                string name = it.Name;
                if (name.ToUpper() == "ID")//如果主键
                    continue;
                object value = it.GetValue(entity, null);
                builder.Append("[" + name + "],");
                if (it.PropertyType.Name == "Boolean")
                {
                    if (value.ToString().ToUpper() == "TRUE")
                        value = 1;
                    else
                        value = 0;
                }

                if (AppendSpr(it.PropertyType))
                    buildVal.Append(value == null ? "NULL," : "'" + value.ToString().Replace("'", "''") + "',");
                else
                    buildVal.Append(value + ",");
            }

            string strsql = builder.ToString();
            strsql = strsql.Substring(0, strsql.Length - 1);
            sql += strsql;

            sql += ")VALUES(";
            strsql = buildVal.ToString();
            strsql = strsql.Substring(0, strsql.Length - 1);
            sql += strsql + ")";


            return sql + " ; SELECT SCOPE_IDENTITY()";
        }



        #region 创建增加入数据库方法
        /// <summary>
        /// 增
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">需要增加的添加的泛型类</param>
        /// <returns>id</returns>
        public virtual long Add<T>(T item)
           where T : IModelContext
        {
            string script = Append(item);
            return this._engine.Append(script);
        }
        #endregion

        internal static long FindItemId<T>(T item)
        {
            long result = -2;
            PropertyInfo[] propertys = item.GetType().GetProperties();
            foreach (var it in propertys)
            {
                string name = it.Name;
                if (name.ToUpper() != "ID")//如果主键
                    continue;
                object value = it.GetValue(item, null);
                result = Convert.ToInt64(value);
                break;
            }
            return result;
        }

        #region 修改函数
        internal String UpdateBase<T>(T entity)
        {
            Type type = typeof(T);
            string tableName = type.Name;
            string strsql = "update " + tableName + " set ";
            string strsql_builder = " ";
            string big_af = "";
            PropertyInfo[] pr = type.GetProperties();
            foreach (PropertyInfo it in pr)
            {
                if (it.Name.ToUpper() == "ID")
                {
                    big_af = " where ID = " + it.GetValue(entity, null);
                    continue;
                }

                object value = new object();
                value = it.GetValue(entity, null);

                if (value == null)
                    continue;

                if (it.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(value))
                        value = 1;
                    else
                        value = 0;
                }

                if (AppendSpr(it.PropertyType))
                    strsql_builder += "[" + it.Name + "] = '" + value.ToString().Replace("'", "''") + "'";
                else
                    strsql_builder += "[" + it.Name + "] = " + value;
                strsql_builder += ",";
            }

            strsql_builder = strsql_builder.Remove(strsql_builder.Length - 1, 1);

            strsql = strsql + strsql_builder + big_af;


            return strsql;
        }
        #endregion

        #region 修改并且返回修改ID
        /// <summary>
        /// 修改并且返回修改ID
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Update<T>(T item)
             where T : IModelContext
        {
            string script = UpdateBase(item);
            int count = this._engine.Update(script);

            long id = FindItemId(item);
            if (count > 0)
                return id;

            return -1;
        }
        #endregion



        internal static String FindTableName<T>(T item)
        {
            string tableName = item.GetType().Name;
            return tableName;
        }

        public virtual long Delete<T>(T item)
           where T : IModelContext
        {
            long id = FindItemId(item);
            string tableName = FindTableName(item);

            long vaule = this._engine.Delete("delete " + tableName + " where ID = " + id);
            if (vaule > 0)
                return id;

            return -1;
        }



        #region 添加推广数据
        public xy_SpreadUser GetSpreadUser(int Id)
        {
            IList<xy_SpreadUser> list = GetDatas<xy_SpreadUser>("select * from xy_SpreadUser where Spread_ID= " + Id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public xy_SpreadUser GetSpreadUserID(int Id)
        {
            IList<xy_SpreadUser> list = GetDatas<xy_SpreadUser>("select * from xy_SpreadUser where Spread_ID= " + Id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        public xy_SpreadUser GetSpreadUserID(string Id)
        {
            IList<xy_SpreadUser> list = GetDatas<xy_SpreadUser>("select * from xy_SpreadUser where Spread_ID= '" + (Id ?? "").Replace("'", "''") + "' ");
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        #endregion


        #region
        public string GetSpreadUserBase(string uid)
        {
            IList<com.ixvavia.model.xy_Spread_Admin> list = GetDatas<xy_Spread_Admin>("SELECT     dbo.xy_Spread_Admin.id, dbo.xy_Spread_Admin.SpreadID, dbo.xy_Spread_Admin.UserID, dbo.xy_Spread_Admin.UserName, dbo.xy_Spread_Admin.IP,"
                + "dbo.xy_Spread_Admin.GameID, dbo.xy_Spread_Admin.GameName, dbo.xy_Spread_Admin.ServerID, dbo.xy_Spread_Admin.ServerName,"
                + "dbo.xy_Spread_Admin.date_ZC, dbo.xy_users.Account FROM dbo.xy_Spread_Admin INNER JOIN" +
                " dbo.xy_users ON dbo.xy_Spread_Admin.SpreadID = dbo.xy_users.ID where xy_Spread_Admin.UserID= '" + (uid ?? "").Replace("'", "''") + "' ");
            if (list.Count > 0)
            {

                string account = list[0].Account.ToString() == null ? "" : list[0].Account.ToString();
                return account;
            }
            return null;
        }


        public xy_Spread_Admin GetSpreadBase(string name)
        {
            XY.Cache.Clear();
            IList<xy_Spread_Admin> list = GetDatas<xy_Spread_Admin>("select * from xy_Spread_Admin where UserID=(select id from xy_users where Account = '" + (name ?? "").Replace("'", "''") + "')");
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public model.tg_Spread_Admin tg_GetSpreadBase(string name)
        {

            IList<model.tg_Spread_Admin> list = GetDatas<model.tg_Spread_Admin>("select * from tg_Spread_Admin where UserID=(select id from xy_users where Account = '" + (name ?? "").Replace("'", "''") + "')");
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public xy_Spread_Admin yanzheng(int name)
        {
            IList<xy_Spread_Admin> list = GetDatas<xy_Spread_Admin>("select * from xy_Spread_Admin where UserID= "+ name );
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        //推广设置 给数据库添加推广信息         
        public long SpreadUserBase(int uid, string baseId)
        {

            string script = string.Format("update xy_Spread_Admin set SpreadID= '{0}' where UserID = {1} ; ", (baseId ?? "").Replace("'", "''"), uid);
            General gen = new General();
            gen.EngineSql(script);
            XY.Cache.Delete(XY.MD5("select * from xy_Spread_Admin where UserID= " + uid));
            return 200;
        }
        public void SpreadUserBaseAdd(int uid, int baseId, string username)
        {
            xy_Spread_Admin op = new xy_Spread_Admin()
            {
                ServerID = 0,
                ServerName="新建推广",
                GameName = "新建推广",  
                GameID = 0,
                UserName = username,
                UserID = uid,
                Account = username,
                date_ZC = DateTime.Now,
                IP = XY.ClientIp,
                SpreadID = baseId
            };
            xy_Spread_Admin su= yanzheng(uid);
            if (su == null)
            {
                Add(op);
            }
            else
            { 
                op.ID = su.ID;
                Update(op); 
            }
            XY.Cache.Delete(XY.MD5("select * from xy_Spread_Admin where UserID= " + uid));
        }
        #endregion

        #region 申请推广
        /// <summary>
        /// 申请推广
        /// </summary>
        /// <param name="pageSize">每页条数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="count">总数</param> 
        /// <returns>申请推广列表</returns>
        public IList<xy_SpreadUser> GetSpread_Apply(int pageSize, int pageIndex, out int count)
        {
            return GetDatas<xy_SpreadUser>("xy_SpreadUser", pageSize, pageIndex, " ", out count);
        }
        #endregion
    }
}
