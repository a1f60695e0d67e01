using System;
namespace com.ixvavia.database
{
using com.ixvavia.DB.Interface;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using com.ixvavia.database.Factory;
using System.Text.RegularExpressions;
using com.ixvavia.engine;
using com.ixvavia.model;
public   class Account
	{
private readonly IDataBase _engine = EngineFactory.CreateEngine();	
		public  virtual object GetObject(string sql)
        {
              string s = XY.MD5(sql);
              object cached = XY.Cache.Get(s);
              if (cached==null)
              {
                    DataTable dt = _engine.Query(sql);
                    if(dt.Rows.Count==0)
                    {
                          return null;
                    }
                    XY.Cache.Add(s, dt.Rows[0][0], new TimeSpan(0, 30, 0));
                    try{
                          return dt.Rows[0][0];
                    }
                    catch
                    {
                          return null;
                    }
              }
              else
              {
                    try{
                           return cached;
                    }
                    catch
                    {
                         return null;
                    }                    
              }

        }

  public virtual  long Update<T>(T item) where T : com.ixvavia.DB.Interface.IModelContext
        {
            var s = Produce.Update(item);
            var intcount= this._engine.Update(s);
            var id = Produce.FindItemId(item);
            if (intcount > 0)
            {
                return id;
            }
            else
                return -1; 
        }
  public virtual  long Add<T>(T item) where T : com.ixvavia.DB.Interface.IModelContext
        {
            var sql = Produce.Append(item);
            return this._engine.Append(sql);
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
private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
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
      public IList<T> GetDatas2<T>(string sql) where T : IModelContext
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
    
      public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (whereAndOrderby.ToLower().Contains("where"))
            {
                whereAndOrderby = whereAndOrderby + " and isdelete = 0 ";
            }
            else
            {
                whereAndOrderby = whereAndOrderby + " where isdelete = 0 ";
            }
            return GetDatas1<T>("xy_users", pageSize, pageIndex, whereAndOrderby, out count);
        }
        /// <summary>
        /// 推广员登陆
        /// </summary>
        public xy_SpreadUser GetSpUserByAccount(string account)
        {
            var a = GetDatas2<xy_SpreadUser>("select * from xy_SpreadUser where UserName='" + EscapeSql(account) + "'");
            if (a.Count > 0)
                return a[0];
            return null;
        }

        public tg_SpreadUser tg_GetSpUserByAccount(string account)
        {
            var a = GetDatas2<tg_SpreadUser>("select * from tg_SpreadUser where UserName='" + EscapeSql(account) + "'");
            if (a.Count > 0)
                return a[0];
            return null;
        }
        
        public xy_users xinxi(string sql)
        {
            var a = GetDatas2<xy_users>(sql);
            if (a.Count > 0)
                return a[0];
            return null;
        }
        public xy_users GetUserByAccount(string account)
        {
            var a = GetDatas2<xy_users>("select * from xy_users where Account='" + EscapeSql(account) + "'");
            if (a.Count > 0)
                return a[0];
            else
            {
                a = GetDatas2<xy_users>("select * from xy_users where TestAccount='" + EscapeSql(account) + "'");
                if (a.Count > 0)
                    return a[0];
            }
            return null;
        }
          public xy_UCenter UC_idGetAccount(string UC_id)
        {
            var a = GetDatas2<xy_UCenter>("select * from xy_UCenter where UC_uid='" + EscapeSql(UC_id) + "'");
            if (a.Count > 0)
                return a[0];
            return null;
        }
        public xy_rol GetRoleByUserid(string userid)
        {
            var a = GetDatas2<xy_rol>("select * from xy_rol where uid='" + EscapeSql(userid) + "'");
            if (a.Count > 0)
                return a[0];
            return null;
        }
        public xy_users GetUserByAccount(int id)
        {
              var a = GetDatas2<xy_users>("select * from xy_users where ID="+id);
              if (a.Count > 0)
                    return a[0];
              return null;
        }
        public IList<xy_users> GetUser()
        {
            return GetDatas2<xy_users>("select * from xy_users where isdelete=0 and [State] = " + 3);
        }
        public xy_user_fields GetUserFieldById(int id)
        {
            string sql= "select * from xy_user_fields where UserId=" + id;
            XY.Cache.Delete(XY.MD5(sql));
            var a = GetDatas2<xy_user_fields>(sql);
            if (a.Count > 0)
            {
                return a[0];
            }
            return null;
        }
        public xy_Spread_Admin GetSpreadById(int id)
        {
            string sql = "select * from xy_Spread_Admin where UserID=" + id;
            XY.Cache.Delete(XY.MD5(sql));
            var a = GetDatas2<xy_Spread_Admin>(sql);
            if (a.Count > 0)
            {
                return a[0];
            }
            return null;
        }
        public xy_SpreadUser GetSpreadUserById(int id)
        {
            var a = GetDatas2<xy_SpreadUser>("select * from xy_SpreadUser where Spread_ID="+id);
            if (a.Count > 0)
            {
                return a[0];
            }
            return null;
        }
        public xy_Recharge_Bl GetRechargeById(int id)
        {
            var a = GetDatas2<xy_Recharge_Bl>("select * from xy_Recharge_Bl where UserID=" + id);
            if (a.Count > 0)
            {
                return a[0];
            }
            return null;
        }
        public IList<xy_users> GetNewUsers(int pagesize, int index, out int count)
        {
            return GetDatas1<xy_users>("xy_users", pagesize, index, " where isdelete=0 and  [State] = " + 3 + " ", out count);
        }
        public IList<xy_users> GetUsers(int pagesize, int index, out int count)
        {
            return GetDatas1<xy_users>("xy_users", pagesize, index, " where isdelete=0 and  [State] != " + 3 + " ", out count);
        }
        public IList<xy_users> Seach(string account, string ID, string name, string state, DateTime? start, DateTime? end, string user_select_group, int size, int index, out int count)
        {
            string sql = " where [isdelete]=0 " + (string.IsNullOrEmpty(state) ? "and [state]= " + 200 + " " : "");
            if (!string.IsNullOrEmpty(account))
            {
                string f = "or";
                account = account.Replace("，", ",");
                string[] arr = account.Split(',');
                sql += " and (1=1 ";
                for (int i = 0; i < arr.Count(); i++)
                {
                    if (i == 0)
                        f = "and";
                    else
                        f = "or";
                    if (arr[i].ToString() != "")
                        sql += f + "[Account] like '%" + EscapeSql(arr[i]) + "%' ";
                }
                sql += ") ";
            }
            if (!string.IsNullOrEmpty(user_select_group) && user_select_group != "-1")
            {
                sql += " and [Group] ='" + EscapeSql(user_select_group) + "' ";
            }
            if (!string.IsNullOrEmpty(ID))
            {
                ID = ID.Replace("，", ",");
                ID = string.Join(",", Regex.Replace(ID, "[^0-9,]", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                sql += " and [ID] in (" + (ID == "" ? "0" : ID) + ")";
            }
            if (!string.IsNullOrEmpty(name))
            {
                string f = "or";
                name = name.Replace("，", ",");
                string[] arr = name.Split(',');
                sql += " and (1=1 ";
                for (int i = 0; i < arr.Count(); i++)
                {
                    if (i == 0)
                        f = "and";
                    else
                        f = "or";
                    if (arr[i].ToString() != "")
                        sql += f + " [name] like '%" + EscapeSql(arr[i]) + "%' ";
                }
                sql += ") ";
            }
            if (!string.IsNullOrEmpty(state))
            {
                switch (state)
                {
                    case "正常用户":
                        state = "200";
                        break;
                    case "挂失用户":
                        state = "4";
                        break;
                    case "新注册用户":
                        state = "3";
                        break;
                    case "删除用户":
                        state = "2";
                        break;
                    case "锁定用户":
                        state = "1";
                        break;
                }
                sql += " and [state] ='" + EscapeSql(state) + "' ";
            }
            return GetDatas1<xy_users>("xy_users", size, index, sql, out count);
        }
	}
}
