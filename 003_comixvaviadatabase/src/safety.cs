using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    public class safety
    {
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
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

        #region 安全保护
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string script = Factory.Produce.Update(item);
            int count = this._engine.Update(script);
            long id = Factory.Produce.FindItemId(item);
            if (count > 0)
                return id;
            return -1;
        }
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
        #region  根据IP获取角色信息
        /// <summary>
        /// 根据IP获取角色信息
        /// </summary>
        /// <param name="item">用户IP</param>
        /// <returns>角色信息</returns>
        public xy_safety GetRol(string item)
        {
            IList<xy_safety> list = GetDatas2<xy_safety>("select top 1 * from xy_safety where [AccIp]='" + (item ?? "").Replace("'", "''") + "' order by id desc");
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        #endregion
        #region  角色IP安全日志
        /// <summary>
        /// 角色IP安全日志
        /// </summary>
        /// <param name="item">当前IP</param>
        /// <param name="rol">数据类型（LoginIP）</param>
        /// <returns>角色信息</returns>
        public xy_safety_log GetLog(string item, string rol)
        {
            string sql = "select top 1 * from xy_safety_log where [AccIp]='" + (item ?? "").Replace("'", "''") + "' and DataType='" + (rol ?? "").Replace("'", "''") + "' order by id desc";
            XY.Cache.Delete(XY.MD5(sql));
            IList<xy_safety_log> list = GetDatas2<xy_safety_log>(sql);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
         
        #endregion 
    }
}
