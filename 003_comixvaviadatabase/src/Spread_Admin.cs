/*
 * Maps entity objects to SQL Server tables through one engine per instance. GetDatas, GetDatasRen
 * and GetDataSet call XY.Cache.Get with XY.MD5 of the SQL text; when it returns null they run the
 * query and add the result for 30 minutes. Append and UpdateBase use reflection to turn an
 * entity's public properties into INSERT and UPDATE text, with AppendSpr deciding which values are
 * quoted. Add, Update and Delete run that text and report an ID. The remaining methods build
 * filters for xy_Spread_Admin and xy_Recharge_Bl and hand them to these readers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using com.ixvavia.engine;
using System.Reflection;

namespace com.ixvavia.database
{
    // this is all about database accessing

    public class Spread_Admin
    {
        /// <summary>
        /// 全局connection
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();


        /// <summary>
        /// On a null lookup the query runs and its list is added under the key with a 30-minute
        /// TimeSpan. A later call with the same SQL text returns the stored object without
        /// querying.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            string Key = XY.MD5(sql);
            object o = XY.Cache.Get(Key);
            if (o == null)
            {
                DataTable tabledataSource = _engine.Query(sql);

                IList<T> result = this.DataTableToList<T>(tabledataSource);

                XY.Cache.Add(Key, result, new TimeSpan(0, 30, 0));

                return result;
            }
            else
            {
                // Entries this method adds are the List<T> built by DataTableToList, so this cast
                // holds for them.
                return ((List<T>)o);
            }
        }


        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }

            // Returns rows pageSize*(pageIndex-1)+1 through pageSize*pageIndex in ID-descending
            // order; for example, pageSize 20 and pageIndex 2 give rows 21 to 40. whereAndOrderby
            // is placed right after the table name, so it must be empty or begin with where.
            string sql = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);

            string Key = XY.MD5(sql);
            string countKey = Key + "_count";

            object o = XY.Cache.Get(Key);

            if (o == null)
            {
                string sqlCount = string.Format(@"select count(*) from {0} {1}",
                                 tableName, whereAndOrderby);
                DataTable tabledataSource = _engine.Query(sql);
                DataTable tablecountSource = _engine.Query(sqlCount);
                try
                {
                    // A count result with no row or an unconvertible cell falls to the catch and
                    // yields 0.
                    count = Convert.ToInt32(tablecountSource.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> result = this.DataTableToList<T>(tabledataSource);
                XY.Cache.Add(Key, result, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));
                return result;
            }
            else
            {

                // If the count entry is missing, Convert.ToInt32(null) gives 0 while the list is
                // still returned.
                object c = XY.Cache.Get(countKey);
                count = Convert.ToInt32(c);
                return ((IList<T>)o);
            }
        }

        /// <summary>
        /// Uses the same paging SQL, count query and 30-minute storing as the paged GetDatas. Its
        /// keys are identical too, so both share entries for the same arguments.
        /// </summary>
        public virtual IList<T> GetDatasRen<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }

            string sql = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);

            string Key = XY.MD5(sql);
            string countKey = Key + "_count";

            object o = XY.Cache.Get(Key);

            if (o == null)
            {
                string sqlCount = string.Format(@"select count(*) from {0} {1}",
                                 tableName, whereAndOrderby);
                DataTable tabledataSource = _engine.Query(sql);
                DataTable tablecountSource = _engine.Query(sqlCount);
                try
                {
                    count = Convert.ToInt32(tablecountSource.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> result = this.DataTableToList<T>(tabledataSource);
                XY.Cache.Add(Key, result, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));
                return result;
            }
            else
            {

                object c = XY.Cache.Get(countKey);
                count = Convert.ToInt32(c);
                return ((IList<T>)o);
            }
        }


        /// <summary>
        /// Builds one T per row with its parameterless constructor and sets each public property
        /// from the same-named column; a missing column makes row[name] throw.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                object o = assembly.CreateInstance(type.FullName);
                T item = (T)o;

                PropertyInfo[] properties = item.GetType().GetProperties();

                foreach (PropertyInfo p in properties)
                {

                    string name = p.Name;

                    if (p.PropertyType.Name == typeof(bool).Name)
                    {
                        // Only "0" or "FALSE" after upper-casing gives false. Anything else,
                        // including the empty text of a null cell, gives true.
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                        {
                            p.SetValue(item, false, null);
                        }
                        else
                        {
                            p.SetValue(item, true, null);
                        }
                    }
                    else
                    {

                        // Other cells are assigned as they come from the row, so the column type
                        // must fit the property type.
                        if (row.IsNull(name))
                            p.SetValue(item, null, null);
                        else
                            p.SetValue(item, row[name], null);
                    }




                }


                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Stores the DataSet itself under XY.MD5 of the SQL. That key space is shared with
        /// GetDatas for identical SQL text.
        /// </summary>
        public virtual DataSet GetDataSet(string sql)
        {
            string Key = XY.MD5(sql);
            object o = XY.Cache.Get(Key);
            if (o == null)
            {
                DataSet ds = _engine.QueryDataSet(sql);

                XY.Cache.Add(Key, ds, new TimeSpan(0, 30, 0));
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

                    // If the object stored under this key is not a DataSet, such as a list added
                    // by GetDatas for the same SQL, the cast throws and null is returned.
                    return ((DataSet)o);
                }
                catch
                {
                    return null;
                }
            }
        }

        #region 添加/更新/删除


        /// <summary>
        /// Returns true when a value of this type must be written as a quoted literal. Matching is
        /// on Type.Name, which yields CLR names. Int32, Int64, Decimal, Double and Boolean give
        /// false and are written bare; String, DateTime, Single, Guid and Nullable`1 fall to
        /// default and are quoted.
        /// </summary>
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


        #region 增加

        /// <summary>
        /// 增加一条记录
        /// </summary>
        internal string Append<T>(T entity)
        {
            // Both builders are filled in the same loop, so the column list and value list stay
            // aligned whatever order GetProperties returns.
            StringBuilder builder2 = new StringBuilder();
            StringBuilder builder = new StringBuilder();

            // The table name is the runtime type name of the entity.
            string tableName = entity.GetType().Name;

            string sql = "insert into " + tableName + " (";

            PropertyInfo[] properties = entity.GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {
                string name = p.Name;

                // ID is left out of both lists; the value generated for it is read back through
                // SCOPE_IDENTITY at the end.
                if (name.ToUpper() == "ID")
                    continue;

                object value = p.GetValue(entity, null);

                builder2.Append("[" + name + "],");

                // Booleans become 1 or 0 so they are written as bare numbers.
                if (p.PropertyType.Name == typeof(bool).Name)
                {
                    if (value.ToString().ToUpper() == "TRUE")
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                }

                // Null becomes the NULL keyword. Quoted values have their single quotes doubled,
                // so O'Neil is written 'O''Neil'.
                if (value == null)
                {
                    builder.Append("NULL,");
                }
                else if (AppendSpr(p.PropertyType))
                {
                    builder.Append("'" + value.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    builder.Append(value + ",");
                }
            }

            string str = builder2.ToString();
            // Drops the trailing comma. If ID is the entity's only property, the text is empty and
            // Substring with length -1 throws.
            str = str.Substring(0, str.Length - 1);
            sql += str;
            sql += ")";

            str = builder.ToString();
            str = str.Substring(0, str.Length - 1);

            sql += "VALUES(" + str + ")";

            // Example: Foo { ID = 0, Name = "O'Neil", Age = 3 } gives insert into Foo
            // ([Name],[Age])VALUES('O''Neil',3) ; SELECT SCOPE_IDENTITY(). The second statement
            // returns the identity created by the insert.
            return sql + " ; SELECT SCOPE_IDENTITY()";
        }

        /// <summary>
        /// 查找物品Id
        /// </summary>
        /// <param name="item">物品</param>
        /// <returns>物品值</returns>
        internal static long FindItemId<T>(T item)
        {
            // -2 is returned when the type has no property named ID in any case, and a null ID
            // becomes 0 through Convert.ToInt64.
            long value = -2;

            PropertyInfo[] properties = item.GetType().GetProperties();

            foreach (PropertyInfo p in properties)
            {
                string name = p.Name;

                if (name.ToUpper() != "ID")
                    continue;

                object oldValue = p.GetValue(item, null);
                value = Convert.ToInt64(oldValue);

                break;
            }

            return value;
        }

        #endregion

        #region 更新

        /// <summary>
        /// 基本的更新
        /// </summary>
        /// <param name="entity">实体模型</param>
        /// <returns>SQL</returns>
        internal string UpdateBase<T>(T entity)
        {
            // Unlike Append, the table name comes from the static type T. An object passed as its
            // base type therefore targets the base type's table.
            Type type = typeof(T);
            string sql = "update " + type.Name + " set ";
            string where = " ";
            string ID = "";
            PropertyInfo[] propertyInfo = type.GetProperties();

            for (int i = 0; i < propertyInfo.Length; i++)
            {
                PropertyInfo p = propertyInfo[i];

                // The ID property only supplies the where clause and is never assigned.
                if (p.Name.ToUpper() == "ID")
                {
                    ID = " where ID = " + p.GetValue(entity, null);
                    continue;
                }

                object value = new object();
                value = p.GetValue(entity, null);

                // Null properties are skipped, so those columns keep their stored values.
                if (value == null)
                    continue;

                if (p.PropertyType.Name == typeof(bool).Name)
                {
                    if ((bool)value)
                        value = 1;
                    else
                        value = 0;
                }

                // The accumulator named where holds the SET list, with each value quoted or bare
                // as AppendSpr decides.
                if (AppendSpr(p.PropertyType))
                    where += "[" + p.Name + "] = '" + value.ToString().Replace("'", "''") + "'";
                else
                    where += "[" + p.Name + "] = " + value;

                where += ",";

            }

            where = where.Remove(where.Length - 1, 1);

            // Example: Foo { ID = 5, Name = "a", Flag = true, Note = null } gives update Foo set
            // [Name] = 'a',[Flag] = 1 where ID = 5.
            sql += where + ID;

            return sql;
        }


        #endregion

        #region 删除

        /// <summary>
        /// 查找表名
        /// </summary>
        /// <param name="item">物品名</param>
        /// <returns>表名</returns>
        internal static string FindTableName<T>(T item)
        {
            // Uses the runtime type name, as Append does.
            string s = item.GetType().Name;

            return s;
        }

        /// <summary>
        /// 增加一条记录
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // Sends the insert batch from Append to _engine.Append and returns its long result
            // unchanged.
            string sql = Append<T>(item);

            return _engine.Append(sql);
        }


        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = UpdateBase<T>(item);

            // Returns the entity's own ID when at least one row changed, and -1 otherwise.
            int result = _engine.Update(sql);

            long id = FindItemId<T>(item);

            if (result > 0)
                return id;



            return -1;
        }

        public virtual long Delete<T>(T item) where T : IModelContext
        {
            // Deletes by the ID from FindItemId in the table named after the runtime type. It
            // returns that ID when a row was removed and -1 otherwise.
            long id = FindItemId<T>(item);

            string tableName = FindTableName<T>(item);

            long result = _engine.Delete("delete " + tableName + " where ID = " + id);

            if (result > 0)
                return id;


            return -1;
        }


        #endregion
        #endregion

        #region 推广人

        /// <summary>
        /// Returns the first xy_Spread_Admin row whose SpreadID equals Id, or null, read through
        /// the stored results of GetDatas.
        /// </summary>
        [Obsolete("方法错误")]
        public xy_Spread_Admin GetSpreadUserAdmin(int Id)
        {

            IList<xy_Spread_Admin> ilsit = GetDatas<xy_Spread_Admin>("select * from xy_Spread_Admin where SpreadID= " + Id + "");

            if (ilsit.Count > 0)
            {
                return ilsit[0];
            }
            return null;
        }


        public xy_Spread_Admin GetSpreadUserByusername(string userName)
        {
            // The subquery turns the account name into its xy_users id, and a null userName is
            // searched as an empty account.
            IList<xy_Spread_Admin> ilsit = GetDatas<xy_Spread_Admin>("select * from xy_Spread_Admin where UserID=(select id  from xy_users where account='" + (userName ?? "").Replace("'", "''") + "')");

            if (ilsit.Count > 0)
            {
                return ilsit[0];
            }
            return null;
        }
        public xy_Spread_Admin GetSpreadUserByUid(int uId)
        {
            // Returns the first row for this UserID, or null when none matches.
            IList<xy_Spread_Admin> ilsit = GetDatas<xy_Spread_Admin>("select * from xy_Spread_Admin where UserID= " + uId + "");

            if (ilsit.Count > 0)
            {
                return ilsit[0];
            }
            return null;

        }

        public IList<xy_Spread_Admin> GetSpread_Admin(int id, int pageSize, int pageIndex, out int count)
        {

            // Pages the rows whose SpreadID equals id.
            return GetDatas<xy_Spread_Admin>("xy_Spread_Admin", pageSize, pageIndex, " where SpreadID= " + id + "", out count);
        }

        public IList<xy_Spread_Admin> Seach(string id, string username, string account, DateTime? addstart, DateTime? addend, string gameid, string serverid, int pagesize, int index, out int count)
        {
            // Starting with 1=1 lets every optional filter be appended with a leading and, whether
            // or not any filter came before it.
            string where = " 1=1 ";
            if (!string.IsNullOrEmpty(id))
            {
                where += " and SpreadID='" + id.Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(username))
            {
                where += " and username='" + username.Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where += " and Account like '%" + account.Replace("'", "''") + "%'";
            }
            // Dates are inserted through DateTime.ToString, so their text follows the current
            // culture and must be a form SQL Server can parse.
            if (addstart.HasValue)
            {
                where += " and date_ZC >= '" + addstart.Value + "' ";
            }
            if (addend.HasValue)
            {
                where += " and date_ZC <= '" + addend.Value + "' ";
            }
            // "-1" means no filter. Any other text must parse as an int, or int.Parse throws
            // FormatException.
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {
                where += " and GameID=" + int.Parse(gameid);
            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {
                where += " and ServerID=" + int.Parse(serverid);
            }

            // Example: username "bob" and gameid "7" give where   1=1  and username='bob' and
            // GameID=7.
            return GetDatas<xy_Spread_Admin>("xy_Spread_Admin", pagesize, index, " where  " + where, out count);
        }
        public IList<xy_Spread_Admin> SeachRen(string sui, int pagesize, int index, out int count)
        {

            string where = " 1=1 ";

            // The derived table, aliased xy_Spread_Admin, is passed as the table name, so both the
            // paging query and the count query wrap it. sui filters through the left join to
            // xy_user_fields, and the outer where is only 1=1.
            return GetDatas<xy_Spread_Admin>("( select xy_Spread_Admin.* from xy_Spread_Admin left join xy_user_fields on xy_user_fields.UserId=xy_Spread_Admin.UserID where sui= '" + (sui ?? "").Replace("'", "''") + "') as  xy_Spread_Admin", pagesize, index, " where  " + where, out count);

        }

        public IList<xy_Spread_Admin> Seach_admin(string username, string account, int id, DateTime? addstart, DateTime? addend, string gameid, string serverid, string ip, int pagesize, int index, out int count)
        {
            // Always restricted to SpreadID = id. Unlike Seach, Account must match exactly and ip
            // can also be filtered.
            string where = " SpreadID= " + id + "";

            if (!string.IsNullOrEmpty(username))
            {
                where += " and username='" + username.Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where += " and Account = '" + account.Replace("'", "''") + "' ";
            }
            if (addstart.HasValue)
            {
                where += " and date_ZC >= '" + addstart.Value + "' ";
            }
            if (addend.HasValue)
            {
                where += " and date_ZC <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {
                where += " and GameID=" + int.Parse(gameid);
            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {
                where += " and ServerID=" + int.Parse(serverid);
            }
            if (!string.IsNullOrEmpty(ip))
            {
                where += " and ip='" + ip.Replace("'", "''") + "'";
            }
            return GetDatas<xy_Spread_Admin>("xy_Spread_Admin", pagesize, index, " where  " + where, out count);

        }

        public DataSet getdataSource(string account, DateTime? addstart, DateTime? addend, int shu, int ye, out int count)
        {
            // shu is the page size and ye the page number. Account is matched with like, and the
            // date bounds are compared by whole days.
            string where = "1=1";
            if (!string.IsNullOrEmpty(account))
            {
                where += " and Account like '%" + account.Replace("'", "''") + "%' ";
            }

            // DATEDIFF(DAY, start, datetime) >= 0 keeps rows on or after the start's day, and the
            // end filter keeps rows on or before the end's day.
            if (addstart != null)
            {
                where += " and  DATEDIFF(DAY,'" + addstart + "',datetime)>=0";
            }
            if (addend != null)
            {
                where += " and  DATEDIFF(DAY,'" + addend + "',datetime)<=0";
            }

            // The total uses the same filter and goes through GetDataSet.
            count = Convert.ToInt32(GetDataSet("select count(*) from xy_Recharge_Bl where " + where).Tables[0].Rows[0][0].ToString());
            // A page number of 0 is treated as page 1.
            if (ye == 0)
            {
                ye = 1;
            }
            // Excludes the first shu*(ye-1) ids in descending order and takes the next shu: shu 10
            // and ye 3 skip the 20 highest ids and return the next 10.
            string sql = "select top " + shu + " *  from xy_Recharge_Bl where " + where + " and id not in ( select top (" + shu + "*( " + ye + "-1)) id from  xy_Recharge_Bl where " + where + " order by id desc) order by id desc";
            // XY.Cache.Delete is given the same key that GetDataSet computes for this SQL, before
            // GetDataSet is called.
            XY.Cache.Delete(XY.MD5(sql));
            DataSet ds = GetDataSet(sql);

            // These columns are added without a type, so they hold strings, which is why every
            // value below is written with ToString.
            ds.Tables[0].Columns.Add("Count");
            ds.Tables[0].Columns.Add("SumMoney");
            ds.Tables[0].Columns.Add("SumTC");
            ds.Tables[0].Columns.Add("T_Money");
            ds.Tables[0].Columns.Add("W_Money");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // For each page row, one query returns four values. Count is the number of
                // xy_Spread_Admin rows whose SpreadID is this row's userid. sumMoney and SumTC sum
                // R_Money and D_Money over recharges with this Spread_ID, taking only the
                // highest-id record of each dingdan. T_Money sums ApplyMoney in xy_SpreadUserDeil
                // where IsSH = 1. isnull turns missing sums into 0.
                string sql1 = "select(select COUNT (*)from dbo.xy_Spread_Admin where SpreadID='" + ds.Tables[0].Rows[i]["userid"] + "')Count,isnull((select SUM(R_Money) from (select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge where Spread_ID='" + ds.Tables[0].Rows[i]["userid"] + "'),0)sumMoney,isnull((select SUM(D_Money) from (select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge where Spread_ID='" + ds.Tables[0].Rows[i]["userid"] + "'),0)SumTC,isnull((select SUM(ApplyMoney) from dbo.xy_SpreadUserDeil where IsSH=1 and UserID='" + ds.Tables[0].Rows[i]["userid"] + "'),0)T_Money";
                XY.Cache.Delete(XY.MD5(sql1));
                DataSet ds1 = GetDataSet(sql1);
                ds.Tables[0].Rows[i]["Count"] = ds1.Tables[0].Rows[0]["Count"].ToString();
                ds.Tables[0].Rows[i]["SumMoney"] = ds1.Tables[0].Rows[0]["sumMoney"].ToString();
                ds.Tables[0].Rows[i]["SumTC"] = ds1.Tables[0].Rows[0]["SumTC"].ToString();
                ds.Tables[0].Rows[i]["T_Money"] = ds1.Tables[0].Rows[0]["T_Money"].ToString();
                // W_Money is SumTC minus T_Money with two decimals: SumTC 150.5 and T_Money 100
                // give 50.50.
                ds.Tables[0].Rows[i]["W_Money"] = (Convert.ToDouble(ds1.Tables[0].Rows[0]["SumTC"].ToString()) - Convert.ToDouble(ds1.Tables[0].Rows[0]["T_Money"].ToString())).ToString("0.00");
            }

            // Returns the page with its five added columns filled in; the out count was set before
            // the page was read.
            return ds;
        }
        #endregion
    }
}
