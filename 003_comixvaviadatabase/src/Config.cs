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
    /// config表
    /// </summary>
    public class Config
    {

        private readonly IDataBase _engine = EngineFactory.CreateEngine();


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

        /// <summary>
        /// 执行SQL语句获取第一行第一列的值
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        public virtual object GetObject(string sql)
        {
            string md5sql = XY.MD5(sql);
            //检查是否有缓存
            object result = XY.Cache.Get(md5sql);
            if (result == null)
            {
                DataTable table = this._engine.Query(sql);
                if (table.Rows.Count == 0)
                    {//没有数据直接跳出
                        return null;
                    }
                XY.Cache.Add(md5sql, table.Rows[0][0], new TimeSpan(0,30,0));
                try
                { //返回 
                    return table.Rows[0][0];
                }
                catch { return null; }
            }
            else
            {
                try
                {
                    return result;
                }
                catch { return null; }
            }
        }

        /// <summary>
        /// 更新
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

        #region 添加
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item)
         where T : IModelContext
        {
            string sql = Factory.Produce.Append(item);
            return this._engine.Append(sql);
        }
        #endregion



        /// <summary>
        /// 获取系统相关信息
        /// </summary>
        /// <param name="_key">比如(writing_setting_auto_intercept)</param>
        /// <returns>字符串</returns>
        public string GetConfig(string _key)
        {

            if (XY.Cache.Get(_key) == null)
            {
                var result = GetObject("select top 1 [Value] from xy_configuration where [Key]='" + _key.Trim().Replace("'", "''") + "'");
                if (result != null)
                {
                    XY.Cache.Add(_key, result, new TimeSpan(24*10, 0, 0));
                    return result.ToString();
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return XY.Cache.Get(_key).ToString(); 
            }
        }

        #region 设置config参数
        /// <summary>
        /// 获取设置config参数
        /// </summary>
        /// <param name="_key">Key的值</param>
        /// <param name="_value">值</param>
        /// <returns></returns>
        public bool SetConfig(string _key, string _value)
        {   

            IList<xy_configuration> list = DataTableToList<xy_configuration>(this._engine.Query("select top 1 * from xy_configuration where [Key]='" + _key.Trim().Replace("'", "''") + "'"));
            if (list.Count > 0)
            {
                xy_configuration item = list[0];
               
                int valuenum = 0;
                if (_key == "sys_user_name_length" || _key == "sys_user_password_length")
                {
                    try
                    {
                        valuenum = int.Parse(_value);
                    }
                    catch (Exception)
                    {
                       
                        throw;
                    }
                    item.Value = valuenum.ToString();
                }
                else
                {
                    item.Value = _value; 
                }               
                long s = Update(item);
                if (s > 0)
                    return true;
            }
            xy_configuration c = new xy_configuration
            {
                Value = _value,
                isdelete = false,
                Key=_key
            };
            long z = Add(c);
            {
                if (z > 0)
                    return true;
            }
            return false;
        }
        #endregion

        public xy_configuration GetScore_reg(string strwhere) {

            if (strwhere.Trim() != "")
            {
                IList<xy_configuration> list = GetDatas2<xy_configuration>("select * from xy_configuration where [Key]='" + strwhere.Replace("'", "''") + "'");
                if (list.Count > 0)
                {
                    return list[0];
                }
                
            }
            else
            {
                IList<xy_configuration> list = GetDatas2<xy_configuration>("select * from xy_configuration");
                if (list.Count > 0)
                {
                    return list[0];
                } 
            }
            
            return null;
        }
    }


}
