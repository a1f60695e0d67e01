/*
 * Writes xy_useronline data through one IDataBase engine, with no caching involved. EngineSql
 * hands any SQL text to _engine.Delete and returns the affected count as int. Add builds an INSERT
 * with Append, where AppendSpr decides quoting, and runs it with _engine.Append. Leave writes a
 * stay time with a raw UPDATE through EngineSql.
 */
using System;
using System.Linq;
using System.Text;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using System.Reflection;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    /**
     * 
     * 用来管理，清理 用户在线时间 列表操作
     * 
     */
    public class UserOnline
    {
        /// <summary>
        /// A readonly engine created per instance; every statement in the class runs on it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        /// <summary>
        /// sql 直接操作数据库
        /// </summary>
        /// <param name="selSql"></param>
        /// <returns></returns>
        public virtual int EngineSql(string selSql)
        {
            // Any SQL text, not only DELETE, goes through _engine.Delete, and the long result is
            // cast to int.
            return (int)_engine.Delete(selSql);
        }

        /// <summary>
        /// 特别针对 实体对象的 insert sql 生成语句
        /// ADO 数据库添加 操作
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // The batch ends by selecting SCOPE_IDENTITY() cast to bigint; the method returns
            // whatever _engine.Append yields for it.
            string ssql = Append<T>(item);
            return _engine.Append(ssql);
        }

        /// <summary>
        /// 指定 Type 类型的 符合 值类型 带单引号 ''
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool AppendSpr(Type type)
        {
            // Returns false (unquoted) for Boolean and the listed numeric names and true for any
            // other Type.Name, so strings, DateTime and nullable types such as int? are quoted.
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
        /// ADO 数据库添加 操作
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        internal string Append<T>(T entity)
        {
            // Skips the ID property, writes every other public property as a bracketed column, and
            // keeps names and values paired in one loop. Example: Foo {ID=1, Pages="a'b",
            // Count=30} gives insert into Foo ([Pages],[Count])VALUES('a''b',30) ; SELECT
            // CAST(SCOPE_IDENTITY() AS bigint).
            StringBuilder nameAppend = new StringBuilder();
            StringBuilder valueAppend = new StringBuilder();
            string tname = entity.GetType().Name;
            string aksql = "insert into " + tname + " (";

            PropertyInfo[] propertyInfos = entity.GetType().GetProperties();
            foreach (PropertyInfo item in propertyInfos)
            {
                string propName = item.Name;
                if (propName.ToUpper() == "ID")
                    continue;
                object propValue = item.GetValue(entity, null);
                nameAppend.Append("[" + propName + "],");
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

                // The null check comes before AppendSpr, so a null value of any type is written as
                // NULL.
                if (propValue == null)
                {
                    valueAppend.Append("NULL,");
                }
                else if (AppendSpr(item.PropertyType))
                {
                    // Embedded quotes are doubled.
                    valueAppend.Append("'" + propValue.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    valueAppend.Append(propValue + ",");
                }
            }

            string name = nameAppend.ToString();
            // Removes the trailing comma; an entity with only an ID property leaves the builder
            // empty and makes Substring throw.
            name = name.Substring(0, name.Length - 1);
            aksql = aksql + name;
            aksql += ")VALUES(";
            string value = valueAppend.ToString();
            value = value.Substring(0, value.Length - 1);
            aksql = aksql + value + ")";

            //加入一条判断的语句,返回本次 insert 获取数据的 id地址
            return aksql += " ; SELECT CAST(SCOPE_IDENTITY() AS bigint)";
        }
        /// <summary>
        /// 找到指定 实体 对象中 属性 name = Id 的实例， 获取 Id 的值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static long FindItemId<T>(T item)
        {
            // Returns -2 when no property is named ID in any case; otherwise the value goes
            // through Convert.ToInt64, where null gives 0.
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
        /// 添加指定记录 到 idleline
        /// </summary>
        /// <param name="uline"></param>
        public void Leave(xy_useronline uline)
        {
            // Sets stayTime on every row whose BasePage and Pages both match the given object. A
            // null text becomes '' through the "" + concatenation, quotes are doubled, and
            // stayTime is written unquoted. The count returned by EngineSql is discarded, so
            // nothing signals when no row matched.
            EngineSql("UPDATE [xy_useronline] SET [stayTime] = "
                + uline.stayTime + " where BasePage='" + ("" + uline.BasePage).Replace("'", "''")
                + "' and Pages='" + ("" + uline.Pages).Replace("'", "''") + "'");
        }
    }
}
