using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    public class votes
    {
        private IDataBase _engine = EngineFactory.CreateEngine();


        #region 删除数据
        /// <summary>
        /// 删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id">记录ID，-999时删除全部</param>
        /// <returns>错误返回-1 正确返回删除记录ID</returns>
        public virtual long Delete<T>(long id)
           where T : IModelContext
        {
            Type type = typeof(T);
            long vaule = 0;
            if (id == -999)
                vaule = this._engine.Delete("delete " + type.Name);
            else
                vaule = this._engine.Delete("delete " + type.Name + " where ID = " + id);
            if (vaule > 0)
                return id;
            return -1;
        }
        #endregion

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
            string script = Factory.Produce.Append(item);
            return this._engine.Append(script);
        }
        #endregion

        #region 通过SLQ返回泛型集合
        /// <summary>
        /// 执行SQL语句，返回泛型集合
        /// </summary>
        /// <typeparam name="T">返回类</typeparam>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        public IList<T> GetDatas2<T>(string sql)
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
            {
                return (List<T>)result;
            }
        }
        #endregion

        #region  将DataTable 生成为对应的实体类集合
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
        #endregion

        #region 获取数据
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="whereAndOrderby">条件(and) 并排序(OEDER BY) </param>
        /// <param name="count">返回条数</param>
        /// <returns></returns>
        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count)
           where T : IModelContext
        {
            if (pageIndex <= 0) pageIndex = 1;
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);

            //设置缓存KEy为sql
            string md5sql1 = XY.MD5(sql);
            //条数也记号
            string md5sql2 = md5sql1 + "_count";

            //检查是否有缓存
            object result = XY.Cache.Get(md5sql1);
            if (result == null)
            {
                string sql_count = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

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
        #endregion

        #region   投票修改
        /// <summary>
        /// 修改
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Update<T>(T item)
            where T : IModelContext
        {
            string script = Factory.Produce.Update(item);
            //执行命令看是否成功
            int cont = this._engine.Update(script);
            //根据ID查找出 条数
            long id = Factory.Produce.FindItemId(item);
            if (cont > 0)
                return id;
            return -1;
        }
        #endregion 
        #region 按票数分页获取数据
        /// <summary>
        /// 按票数排序分页获取数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="whereAndOrderby">条件(and) 并排序(OEDER BY) </param>
        /// <param name="count">返回条数</param>
        /// <returns></returns>
        public IList<T> GetDatas5<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count)
            where T : IModelContext
        {
            if (pageIndex <= 0) pageIndex = 1;
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "Votes", tableName, whereAndOrderby, pageSize, pageIndex);

            //设置缓存KEy为sql
            string md5sql1 = XY.MD5(sql);
            //条数也记号
            string md5sql2 = md5sql1 + "_count";

            //检查是否有缓存
            object result = XY.Cache.Get(md5sql1);
            if (result == null)
            {
                string sql_count = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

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
        #endregion 
        #region 分页查询投票记录
        /// <summary>
        /// 查询投票
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public IList<vote_log> getVoteXQ(int pageSize, int pageIndex, out int count, int uid)
        {
            return GetDatas1<vote_log>("vote_log", pageSize, pageIndex, " where UId=" + uid, out count);
        }
        #endregion 

        #region 根据名字跟编号查询数据
        /// <summary>
        /// 查询数据图片
        /// </summary>
        /// <param name="name"></param>
        /// <param name="account"></param>
        /// <returns></returns>
        public IList<vote_photos> GetImgByAN(string name, string account, int pageSize, int pageIndex, out int count)
        {
            string whereSql = " where 1=1";

            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(account))
            {
                whereSql = whereSql + " and Name='" + name.Replace("'", "''") + "' and Account='" + account.Replace("'", "''") + "'";
            }

            return GetDatas1<vote_photos>("vote_photos", pageSize, pageIndex, whereSql, out count);
        }
        #endregion 
        #region 根据ID查询直播记录
        /// <summary>
        /// 根据Id查询直播
        /// </summary>
        /// <param name="id">用户ID</param>
        /// <returns>查询的数据</returns>
        public xy_live GetLiveById(int id)
        {
            IList<xy_live> list = this.GetDatas2<xy_live>("select *  from  xy_live where UserId=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        #endregion 
         
        #region 查询解封需要的记录
        /// <summary>
        /// 查询解封需要的记录
        /// </summary>
        /// <returns></returns>
        public vote_rules GetVipvotes()
        {
            IList<vote_rules> list = this.GetDatas2<vote_rules>("select top 1 *  from  vote_rules");
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        #endregion

        #region 获取用户的点赞
        /// <summary>
        /// 获取用户的点赞
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public IList<vote_log> getVoteT(int uid)
        {
            return this.GetDatas2<vote_log>("select * from vote_log " +
                                            " where UId=" + uid + " and DATEDIFF(DAY,'" + DateTime.Now + "',Time)=0");
        }
        #endregion

        #region 根据ID获取用户
        public vote_user GetUserById(int id)
        {
            IList<vote_user> list = this.GetDatas2<vote_user>("select *  from vote_user where ID=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        #endregion

        #region 根据UId获取用户
        public vote_user GetUserByUId(int id)
        {
            IList<vote_user> list = this.GetDatas2<vote_user>("select *  from vote_user where UId=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        #endregion

        #region 获取轮播图列表
        /// <summary>
        /// 获取轮播图列表
        /// </summary>
        /// <returns></returns>
        public IList<vote_slides> getAllSlides()
        {
            return this.GetDatas2<vote_slides>("select * from vote_slides order by ID desc");
        }
        #endregion

        #region  查询规则
        /// <summary>
        /// 查询规则
        /// </summary>
        /// <returns></returns>
        public vote_rules GetVrules()
        {
            IList<vote_rules> list = this.GetDatas2<vote_rules>("select top 1 *  from  vote_rules");
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        #endregion

        #region 根据名字跟编号查询用户数据
        /// <summary>
        /// 根据名字跟编号查询用户
        /// </summary>
        /// <param name="name"></param>
        /// <param name="account"></param>
        /// <returns></returns>
        public xy_users GetUserByAN(string name, string account)
        {
            string sql2 = "select *  from xy_users where Account='" + (account ?? "").Replace("'", "''") + "' and Name='" + (name ?? "").Replace("'", "''") + "' order by ID desc";

            IList<xy_users> list = this.GetDatas2<xy_users>(sql2);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        #endregion

        #region 获取列表数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <returns></returns>
        public IList<vote_user> getAllUserByVotes(int pageSize,int pageIndex,out int count)
        {
            return GetDatas5<vote_user>("vote_user", pageSize, pageIndex, "", out count);
        }
        #endregion

        #region 声明IList
        /// <summary>
        /// 分页查询vote_user
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<vote_user> GetLists(int pageSize, int pageIndex, out int count)
        {
            return GetDatas1<vote_user>("vote_user", pageSize, pageIndex, "", out count);
        }
        #endregion

        #region 声明IList
        /// <summary>
        /// 分页查询vote_photos
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <param name="account"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public IList<vote_photos> GetLists(int pageSize, int pageIndex, out int count, string account, string name)
        {

            string whereAndOrderby = " where 1=1";

            if (!string.IsNullOrEmpty(account))
            {
                whereAndOrderby = whereAndOrderby + " and Account='" + account.Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(name))
            {
                whereAndOrderby = whereAndOrderby + " and Name='" + name.Replace("'", "''") + "'";
            }

            return GetDatas1<vote_photos>("vote_photos", pageSize, pageIndex, whereAndOrderby, out count);
        }
        #endregion
    }
}
