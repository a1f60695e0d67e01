/*
 * Reads slides and the shop logo setting, and writes xy_configuration rows, through one IDataBase
 * engine. GetDatas2 keys XY.Cache by the MD5() of the SQL text and, on a miss, maps rows onto
 * models with DataTableToList. Update and Add hand SQL built by Produce to the engine. SetConfig
 * reads the current row straight from the engine, then updates it. If no row exists or the update
 * reports nothing changed, it inserts a new one instead.
 */
using com.ixvavia.common.Enums;
using com.ixvavia.database.Factory;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace com.ixvavia.database
{
    /**
     * 
     * 数据库 轮播图操作 类
     * 
     */
    public class ShopSlider
    {
        /// <summary>
        /// 连接数据库的 access 和 sql server 二合一第三方数据库 工具接口
        /// </summary>
        IDataBase _engine = EngineFactory.CreateEngine();
        /// <summary>
        /// 同类型方法的第二个
        /// 仅缓存而已,且 缓存时间加长到30分钟
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public IList<T> GetDatas2<T>(string sql)
             where T : IModelContext
        {
            // On a miss the mapped list is stored for 30 minutes and returned; on a hit the stored
            // object is cast back to List<T>. No write in this class calls XY.Cache.Clear.
            string key = sql.MD5();
            object changshi = XY.Cache.Get(key);
            if (changshi == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> tList = DataTableToList<T>(table);
                XY.Cache.Add(key, tList, new TimeSpan(0, 30, 0));
                return tList;
            }
            return (List<T>)changshi;
        }

        /// <summary>
        /// 从 dataTble 中 反射出 指定列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table)
            where T : class
        {
            // One T per row, made through a public parameterless constructor. Each public property
            // comes from its like-named column, and a missing column makes the indexer throw.
            // Booleans are false only for "0" or "false", and DBNull becomes null.
            Type type = typeof(T);

            Assembly asm = Assembly.GetAssembly(type);
            IList<T> ps = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object ttem = asm.CreateInstance(type.FullName);
                T tableItem = (T)ttem;
                PropertyInfo[] pps = tableItem.GetType().GetProperties();
                foreach (PropertyInfo pp in pps)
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
                ps.Add(tableItem);
            }
            return ps;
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
            // Returns Produce.FindItemId's value when the engine reports at least one changed row,
            // and -1 otherwise.
            string ssql = Produce.Update<T>(item);
            int count = _engine.Update(ssql);

            long itemId = Produce.FindItemId(item);

            if (count > 0)
            {
                return itemId;
            }
            return -1;
        }
        /// <summary>
        /// 添加信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // Returns what _engine.Append gives for the Produce.Append text; SetConfig treats any
            // value above 0 as success.
            string ssql = Produce.Append<T>(item);
            return _engine.Append(ssql);
        }

        /// <summary>
        /// 取得轮播图
        /// </summary>
        /// <param name="sy"></param>
        /// <returns></returns>
        public IList<xy_slides> GetSlides(SliderType sy)
        {
            // Slides are read through GetDatas2 and filtered on the Page column.
            string sql = "select * from xy_slides where [Page] = ";
            switch (sy)
            {
                default:
                    break;
            }
            sql = sql + " 'shopIndex' ";
            return GetDatas2<xy_slides>(sql);
        }

        /// <summary>
        /// [get_config_v]
        /// 取得相关的系统配置设置
        /// </summary>
        /// <returns>返回这个配置的默认值</returns>
        public xy_configuration GetLogo()
        {
            // Newest xy_configuration row whose Key is 'shopLogo', read through the cache; null
            // when none.
            IList<xy_configuration> strs = GetDatas2<xy_configuration>("select top 1 * from xy_configuration where [Key]='shopLogo' order by ID desc");

            if (strs.Count > 0)
            {
                return strs[0];
            }
            return null;
        }

        /// <summary>
        /// 简化的设置配置文件
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_value"></param>
        /// <returns></returns>
        public bool SetConfig(string _key, string _value)
        {
            // The lookup uses _key trimmed and with single quotes doubled, while a newly inserted
            // row keeps _key exactly as given.
            IList<xy_configuration> strs = DataTableToList<xy_configuration>(_engine.Query("select top 1 * from xy_configuration where [Key]='" + _key.Trim().Replace("'", "''") + "'"));
            if (strs.Count > 0)
            {
                xy_configuration item = strs[0];
                item.Value = _value;

                // The lookup above bypasses the thirty-minute cache, so a row that was just added
                // is seen here and updated.
                long upcount = Update<xy_configuration>(item);
                if (upcount > 0)
                {
                    return true;
                }
            }
            // Reached when no row exists or Update returned 0 or less, so in both cases a new row
            // with isdelete false is inserted.
            var value = new xy_configuration()
            {
                Value = _value,
                isdelete = false,
                Key = _key
            };
            // True only when Add returns a positive value.
            return Add(value) > 0;
        }

    }
}
