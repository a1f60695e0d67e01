/*
 * Looks up one row of xy_rules by user id and operation key, and adds or updates records by
 * getting SQL from Produce and running it on its own engine. Reads go through a 30 minute XY.Cache
 * entry keyed by the MD5 of the SQL text, and result rows are mapped onto model objects by
 * matching property names to column names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.database.Factory;
using System.Data;
using System.Reflection;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    /// <summary>
    /// 规则类
    /// </summary>
    public class Rules
    {
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        #region 增加
        /// <summary>
        /// 增加一条记录。
        /// </summary>
        /// <param name="item"></param>
        /// <returns>返回新纪录的ID值</returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // The statement comes from Produce.Append, and the engine's Append result is returned
            // unchanged.
            var sql = Produce.Append<T>(item);
            return _engine.Append(sql);
        }
        #endregion

        #region 修改
        /// <summary>
        /// 更新一条记录。
        /// </summary>
        /// <param name="item"></param>
        /// <returns>如果更新成功，则返回传进来的对象的id。如果更新失败则返回负数</returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            // Returns the item's ID from Produce.FindItemId when the engine reports more than zero
            // affected rows, otherwise -1.
            var sql = Produce.Update<T>(item);
            var result = _engine.Update(sql);
            var id = Produce.FindItemId<T>(item);
            if (result > 0)
                return id;
            return -1;
        }
        #endregion
        public IList<T> GetDatas2<T>(string sql) where T:IModelContext
        {
            // Identical SQL text hits the same entry for 30 minutes; a hit is cast back to
            // List<T>, the type the miss path stores.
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
                    // 0 or FALSE in any case gives false; any other value, including the empty
                    // text of a NULL column, gives true.
                    if (property.PropertyType.Name == "Boolean")
                    {
                        if (row[columnName].ToString().ToUpper() == "0" || row[columnName].ToString().ToUpper() == "FALSE")
                            property.SetValue(obj, false, null);
                        else
                            property.SetValue(obj, true, null);
                    }
                    else
                    {

                        // Other values are assigned without conversion, and every public property
                        // needs a column of the same name.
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
        /// 根据ID获建站规则
        /// </summary>
        /// <param name="uid">用户Id</param>
        /// <param name="key">操作键值</param>
        /// <returns></returns>
        public xy_rules GetRules(long uid, string key)
        {
            // Quotes in the key are doubled; a null key adds nothing to the string, so it matches
            // OperationKey = ''. Only the first matching row is returned, or null when none match.
            var sql= "select * from xy_rules where UserId =" +uid+" and OperationKey = '" + (key == null ? null : key.Replace("'", "''"))+"'";
            var source = GetDatas2<xy_rules>(sql);
            if (source.Count > 0)
                return source[0];
            return null;

        }

    }
}
