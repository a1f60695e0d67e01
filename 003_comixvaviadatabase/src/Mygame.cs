namespace com.ixvavia.database
{
using com.ixvavia.DB.Interface;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

using com.ixvavia.database.Factory;

using com.ixvavia.engine;



using com.ixvavia.model;
using System.Text;


    using System;
    public class MyGame
    {
 
 
private readonly IDataBase _engine = EngineFactory.CreateEngine();	
 
	      

 

        #region get datas
        
        public  virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {            
            var key = XY.MD5(sql);
            var value = XY.Cache.Get(key);
            if (value == null)
            {
                var dataTable = _engine.Query(sql);
                  var list = DataTableToList<T>(dataTable);
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
            
                return (List<T>)value;
            }
        }

        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
           
            if (pageIndex <= 0)
                pageIndex = 1;
           var sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize,"ID", tableName, whereAndOrderby, pageSize, pageIndex);
            var key = XY.MD5(sql);
            var key_count = key + "_count";
            var value = XY.Cache.Get(key);
            if (value == null)
            {
                var countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                var dataTable = _engine.Query(sql);
                var countDataTable = _engine.Query(countsql);
                try
                {
                    count = Convert.ToInt32(countDataTable.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                var list = DataTableToList<T>(dataTable);
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(key_count, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                var countvalue = XY.Cache.Get(key_count);
                count = Convert.ToInt32(countvalue);
                return (IList<T>)value;
            }
 
        }

        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            var type = typeof(T);
            var asm = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                var entity = (T)asm.CreateInstance(type.FullName);
              
                foreach (PropertyInfo property in entity.GetType().GetProperties())
                {
                    var name = property.Name;
                    
                    if (property.PropertyType.Name == "Boolean")
                    {
                         if (row[name].ToString().ToUpper() == "0"||row[name].ToString().ToUpper() == "FALSE") 
                            property.SetValue(entity, false, null); 
                         else  
                            property.SetValue(entity, true, null); 
                        continue;
                    }
                    
                    if (row.IsNull(name))
                        property.SetValue(entity, null, null);
                    else
                        property.SetValue(entity, row[name], null);
                }

                list.Add(entity);
               
            }

            return list;
        }

        public virtual DataSet GetDataSet(string sql)
        {
            string s = XY.MD5(sql);
            object cached = XY.Cache.Get(s);
            if (cached == null)
            {
                DataSet ds = _engine.QueryDataSet(sql);
                XY.Cache.Add(s, ds, new TimeSpan(0, 30, 0));
                try
                {
                    return ds;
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
                    return (DataSet)cached;
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion
        #region Insert, create sql
        private bool AppendSpr(Type type)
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
           internal string Append<T>(T entity)
        {

            StringBuilder strList = new StringBuilder();
            StringBuilder paramsList = new StringBuilder();
            string tablename = entity.GetType().Name;
            string sql = "insert into " + tablename + " (";
            PropertyInfo[] ProList = entity.GetType().GetProperties();
            foreach (PropertyInfo p in ProList)
            {
                string name = p.Name;
                if (name.ToUpper() == "ID")
                {
                    continue;
                }
                var o = p.GetValue(entity, null);
                strList.Append("[" + name + "],");
                if (p.PropertyType.Name == "Boolean")
                {
                    if (o.ToString().ToUpper() == "TRUE")
                        o = 1;
                    else
                        o = 0;
                }
                if (AppendSpr(p.PropertyType))
                {
                    paramsList.Append(o == null ? "NULL," : "'" + o.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    paramsList.Append(o + ",");
                }
            }
            string tempSql = strList.ToString();
            tempSql = tempSql.Substring(0, tempSql.Length - 1);
            sql += tempSql;
            sql += ")VALUES(";
            tempSql = paramsList.ToString();
            tempSql = tempSql.Substring(0, tempSql.Length - 1);
            sql = sql + tempSql + ")";
            return sql + " ; SELECT SCOPE_IDENTITY()";
        }

        internal static long FindItemId<T>(T item)
        {
            long id = -2;
            PropertyInfo[] ProList = item.GetType().GetProperties();
            foreach (PropertyInfo p in ProList)
            {
                string name = p.Name;
                if (name.ToUpper() != "ID")
                {
                    continue;
                }
                var o = p.GetValue(item, null);
                id = Convert.ToInt64(o);
                break;

            }
            return id;
        }
        internal string UpdateBase<T>(T entity)
        {

            var type = typeof(T);
            var sql = "update " + type.Name + " set ";
            var str = " ";
            var where = "";
            foreach (var property in type.GetProperties())
            {
                if (property.Name.ToUpper() == "ID")
                {
                    where = " where ID = " + property.GetValue(entity, null);
                    continue;
                }
                var tempName = new object();
                tempName = property.GetValue(entity, null);
                if (tempName == null)
                {
                    continue;
                }

                if (property.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(tempName))
                    {
                        tempName = 1;
                    }
                    else
                    {
                        tempName = 0;
                    }
                }
                if (AppendSpr(property.PropertyType))
                {
                    str += "[" + property.Name + "] = '" + tempName.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    str += "[" + property.Name + "] = " + tempName + "";
                }
                str += ",";

            }
            str = str.Remove(str.Length - 1, 1);
            sql = sql + str + where;
            return sql;
        }
        #endregion
        public virtual long Add<T>(T item) where T : com.ixvavia.DB.Interface.IModelContext
        {
            var sql = Append(item);
            return this._engine.Append(sql);
        }
        public void Append(xy_mygame mygame)
        {
            var sql = string.Format("select * from xy_mygame where UserId={0} and GameId={1} and ServerId={2}", mygame.UserId, mygame.GameId, mygame.ServerId);
            IList<xy_mygame> lst = GetDatas<xy_mygame>(sql);
            if (lst.Count > 0)
            {
                xy_mygame my = lst[0];
                my.LastJoin = (XY.NowTime);
                Update<xy_mygame>(my);
            }
            else
            {
                mygame.LastJoin = (XY.NowTime);
                Add(mygame);
            }
        }

        public  virtual  long Update<T>(T item) where T : com.ixvavia.DB.Interface.IModelContext
        {
            var sql = this.UpdateBase(item);
            var intcount = this._engine.Update(sql);            
            var pkid = FindItemId(item);
            if (intcount >0)
            {
                return pkid;
            }
            else
                return -1;
        }
        internal static string FindTableName<T>(T item)
        {
            var type = item.GetType().Name;
            return type;
        }
        
        public virtual long Delete<T>(T item) where T : com.ixvavia.DB.Interface.IModelContext
        {
            var pkid = FindItemId(item);
            var tableName = FindTableName(item);
            long numberOfEffect = this._engine.Delete("delete " + tableName + " where ID = " + pkid);
            if (numberOfEffect>0)
            {
                return pkid;
            }
            else
                return -1;
        }



    /// <summary>
    /// 根据UID取我的游戏
    /// </summary>
    /// <param name="shougroup">0不显示组游戏，1显示</param>
       public IList<xy_games> GetMyGame(int uid,int shougroup)
        {
            string sql = "select * from xy_games where id in (select gameid from xy_mygame where UserId =" + uid + "  group by gameid ) and isdelete=0";
            if (shougroup == 0)
                sql += " and ShowGroup=1";
            return GetDatas<xy_games>(sql);
       }
      
    }
}
