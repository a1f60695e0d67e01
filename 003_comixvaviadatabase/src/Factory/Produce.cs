/*
 * Turns model objects into SQL text, and table rows back into model objects, by reflection over
 * public properties. The class name serves as the table name, and the property named ID, in any
 * letter case, serves as the key. Update and Append read each property value, write Booleans as 1
 * or 0, and use AppendSpr to decide whether a value is quoted. CfServers sends their output to the
 * engine and uses FindItemId to report which row it updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Data;

namespace com.ixvavia.database.Factory
{
    internal class Produce
    {
        /// <summary>
        /// Returns false for the listed type names, meaning the value goes into the SQL unquoted.
        /// Anything else is quoted, such as String, DateTime or a nullable number whose type name
        /// is Nullable`1. Matching uses Type.Name, which yields CLR names like Int32 and Boolean.
        /// </summary>
        private static bool AppendSpr(Type type)
        {
            switch (type.Name)
            {
                case "Boolean":
                case "bool":
                #region 数字类型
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
                #endregion
                    return false;
                default:
                    return true;
            }
        }

        internal static Int64 FindItemId<T>(T item)
        {
            // Returns -2 when no property is named ID in any letter case. Otherwise it returns the
            // first such property's value converted to Int64.
            Int64 itemId = -2;
            PropertyInfo[] piInfos = item.GetType().GetProperties();
            foreach (PropertyInfo pi in piInfos)
            {
                string name = pi.Name;
                if (name.ToUpper() != "ID")
                    continue;
                object value = pi.GetValue(item, null);
                itemId = Convert.ToInt64(value);
                break;
            }
            return itemId;
        }

        internal static string FindTableName<T>(T item)
        {
            // Uses the runtime type name, so a subclass yields its own name rather than the name
            // of T.
            string tableName = item.GetType().Name;
            return tableName;
        }


        internal static string Update<T>(T entity)
        {
            // Takes the table name and property list from the declared T, whereas Append uses the
            // runtime type.
            Type t = typeof(T);
            string sql = "update " + t.Name + " set ";
            string sqlA = " ";
            string sqlB = "";

            PropertyInfo[] pi = t.GetProperties();
            for (int i = 0; i < pi.Length; i++)
            {
                PropertyInfo p = pi[i];
                if (p.Name.ToUpper() == "ID")
                {
                    // The ID property supplies the where clause instead of a set entry; for
                    // example, ID 7 gives " where ID = 7".
                    sqlB = " where ID = " + p.GetValue(entity, null);
                }
                else
                {
                    object value = new object();
                    value = p.GetValue(entity, null);
                    // Null properties are left out of the set list, so their columns stay
                    // unchanged and a caller can update only the fields it assigned.
                    if (value == null)
                    {
                        continue;
                    }
                    if (p.PropertyType.Name == "Boolean")
                    {
                        if (Convert.ToBoolean(value))
                        {
                            value = 1;
                        }
                        else
                        {
                            value = 0;
                        }
                    }
                    // For example, Name O'Neil and Count 3 give [Name] = 'O''Neil',[Count] = 3,
                    // and the trailing comma is removed after the loop.
                    if (AppendSpr(p.PropertyType))
                    {
                        sqlA += "[" + p.Name + "] = '" + value.ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        sqlA += "[" + p.Name + "] = " + value;
                    }
                    sqlA += ",";
                }
            }
            sqlA = sqlA.Remove(sqlA.Length - 1, 1);
            sql += sqlA + sqlB;
            return sql;
        }
        #region 增加一条数据
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <typeparam name="T">modal</typeparam>
        /// <param name="entity">modal</param>
        /// <returns>0或大于0</returns>
        /// <param name="shieldColumn">a column left out of the insert, or null</param>
        internal static string Append<T>(T entity, string shieldColumn = null)
        {
            StringBuilder strColumn = new StringBuilder();
            StringBuilder strColumnValue = new StringBuilder();
            string tableName = entity.GetType().Name;

            string sql = "insert into " + tableName + " (";
            PropertyInfo[] pi = entity.GetType().GetProperties();
            foreach (PropertyInfo p in pi)
            {
                string name = p.Name;
                // The ID column and the optional shieldColumn, compared case-insensitively, are
                // left out of both the column list and the value list.
                if (name.ToUpper() == "ID" || (shieldColumn != null && name.ToUpper() == shieldColumn.ToUpper()))
                {
                    continue;
                }
                object value = p.GetValue(entity, null);
                // A null value is written as an empty string, which is quoted when the type is not
                // one of AppendSpr's listed types.
                if (value == null)
                {
                    value = "";
                }
                strColumn.Append("[" + name + "],");
                if (p.PropertyType.Name == "Boolean")
                {
                    // A Boolean's text is compared with TRUE, so true becomes 1 and false becomes
                    // 0, both written unquoted.
                    if (value.ToString().ToUpper() == "TRUE")
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                }
                if (AppendSpr(p.PropertyType))
                {
                    strColumnValue.Append("'" + value.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    strColumnValue.Append(value + ",");
                }
            }
            string sqlA = strColumn.ToString();
            sqlA = sqlA.Substring(0, sqlA.Length - 1);
            sql += sqlA;
            sql += ")VALUES(";
            sqlA = strColumnValue.ToString();
            sqlA = sqlA.Substring(0, sqlA.Length - 1);
            sql = sql + sqlA + ")";
            // SELECT SCOPE_IDENTITY() after the insert makes the batch return the identity value
            // that this insert generated.
            return sql + " ; SELECT SCOPE_IDENTITY()";
        }
        #endregion 增加一条数据

        /// <summary>
        /// Uses the same mapping as CfServers.DataTableToList. It creates one T per row with the
        /// parameterless constructor and fills each public property from the column of the same
        /// name. Booleans are false only for 0 or FALSE, and database nulls become null.
        /// </summary>
        internal static IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly AssemblyList = System.Reflection.Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                T model = Activator.CreateInstance<T>();
                T o = model;
                PropertyInfo[] piInfos = o.GetType().GetProperties();
                foreach (PropertyInfo pi in piInfos)
                {
                    string name = pi.Name;
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                        {
                            pi.SetValue(o, false, null);
                        }
                        else
                        {
                            pi.SetValue(o, true, null);
                        }

                    }
                    else
                    {
                        if (row.IsNull(name))
                        { 
                            pi.SetValue(o, null, null); 
                        }
                        else
                        {
                            pi.SetValue(o, row[name], null);
                        }
                    }
                }
                list.Add(o);
            }


            return list;
        }
    }
}
