/*
 * Reads and writes rows for SMS-related records through one engine created per instance. Add and
 * Update turn a model into command text with Produce and pass it to the engine. GetDatas2 runs a
 * SELECT, maps each row onto a model type by reflection through DataTableToList, and stores the
 * list in XY.Cache under a key built from the SQL text; the sms_house lookups are thin wrappers
 * over it. The xy_phoneValidation methods keep, per uid, a Sendunt counter with a LastDate column
 * for the base slot and for slots 2 to 9, and insert the row on first use. GetCount reads a slot's
 * value and AddtCount writes back the count it is given plus one, so callers pair them in that
 * order.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using com.ixvavia.engine;
using com.ixvavia.database.Factory;

namespace com.ixvavia.database.SMS
{
    /// <summary>
    /// Every method shares _engine, so all statements from one Houser instance go through the same
    /// engine object.
    /// </summary>
    public class Houser
    {
        /// <summary>
        /// Created once, when the Houser is constructed, through EngineFactory.CreateEngine().
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        #region 增加
        /// <summary>
        /// 增加 
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {

            #region 增加
            // Produce builds the INSERT text from the model, and the engine's Append result is
            // returned unchanged.
            String cmdText = Produce.Append(item);
            return _engine.Append(cmdText);


            #endregion
        }

        #endregion
        #region 修改
        /// <summary>
        /// 修改
        /// </summary>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            // The id comes from Produce.FindItemId whether or not the update matched anything. It
            // is returned only when _engine.Update reports more than zero; otherwise the result is
            // -1.
            String cmdText = Produce.Update(item);
            int i = _engine.Update(cmdText);
            long f = Produce.FindItemId(item);
            if (i > 0)
            {
                return f;
            }
            return -1;
        }
        #endregion

        #region 方法
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // The cache key comes from the exact SQL string, so two queries that differ only in
            // spacing or case get separate entries.
            string key = XY.MD5(sql);
            Object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                DataTable dt = _engine.Query(sql);

                IList<T> list = DataTableToList<T>(dt);
                // The list is stored with a 30-minute TimeSpan. Until the entry is gone, a repeat
                // of the same SQL returns this list and does not query again, so later writes
                // through this class are not seen in it.
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                // The cast holds because the only value stored under this key is the List<T> built
                // by DataTableToList.
                return (List<T>)obj;
            }
        }
        #region 将 DataTable 转换为对象
        /// <summary>
        /// Builds one T per row, using a public parameterless constructor through
        /// Assembly.CreateInstance. Every public property must have a column of the same name, or
        /// row[name] throws. An empty table gives an empty list.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly assem = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                object obj = assem.CreateInstance(type.FullName);
                T m = (T)obj;
                PropertyInfo[] properties = m.GetType().GetProperties();
                foreach (PropertyInfo item in properties)
                {
                    string name = item.Name;
                    // A Boolean property is false only when the text is "0" or "false" in any
                    // case. Anything else is true, including DBNull, whose text is empty; for
                    // example "1" gives true and "False" gives false.
                    if (item.PropertyType.Name == "Boolean")
                    {
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                            item.SetValue(m, false, null);
                        else
                            item.SetValue(m, true, null);
                    }
                    else
                    {
                        // For other properties, DBNull is passed as null. Any other value is
                        // assigned as read, without conversion, so the column type must match the
                        // property type.
                        if (row.IsNull(name))
                            item.SetValue(m, null, null);
                        else
                            item.SetValue(m, row[name], null);
                    }
                }
                list.Add(m);
            }
            return list;
        }
        #endregion
        #endregion
        public sms_house GetHouse(string aigd)
        {
            // A null name is treated as empty and single quotes are doubled before the name goes
            // into the literal. The first matching row is returned, or null if there is none.
            IList<sms_house> list = GetDatas2<sms_house>("select * from sms_house where s_Name='" + (aigd ?? "").Replace("'", "''") + "'");
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        public sms_house GetHouse(int id)
        {
            // The id is written as a quoted literal. As with the name lookup, a hit may come from
            // GetDatas2's cache.
            IList<sms_house> list = GetDatas2<sms_house>("select * from sms_house where ID='" + id + "'");
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        public IList<sms_house> GetDatas()
        {
            // Returns every sms_house row. It shares GetDatas2's cache entry for this exact SQL.
            return GetDatas2<sms_house>("select * from sms_house");
        }

        /// <summary>
        /// 可发送短信总数
        /// </summary>
        public int GetCount(int uid)
        {
            // There are three outcomes. A row dated today returns its stored count. A row dated on
            // an earlier day has LastDate moved to now and returns 0. A row dated after today
            // returns 999.
            DataTable d = _engine.Query("select LastDate from xy_phoneValidation where uid=" + uid);
            if (d.Rows.Count > 0)
            {
                DateTime dt = Convert.ToDateTime(d.Rows[0][0]);
                if (dt.Date <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day))
                {
                    if (dt.Year == DateTime.Now.Year && dt.Month == DateTime.Now.Month && dt.Day == DateTime.Now.Day)
                    {
                        // XY.ToInt is given 999 as its second argument. A second query is run
                        // here, rather than using the first result, because the first SELECT reads
                        // only LastDate.
                        return XY.ToInt(_engine.Query("select Sendunt from xy_phoneValidation where uid=" + uid).Rows[0][0], 999);
                    }
                    else
                    {
                        // Only LastDate is rewritten here; Sendunt keeps its stored value. This
                        // UPDATE runs through the engine's Delete method.
                        _engine.Delete("UPDATE [xy_phoneValidation] SET [LastDate] = '" + DateTime.Now + "' WHERE uid = " + uid);
                        return 0;
                    }
                }
                else
                {
                    return 999;
                }
            }
            else
            {
                // On first use the row is created with every counter 0 and every LastDate column
                // set to now, with an empty phone number and IsValidationed 0.
                _engine.Append("INSERT INTO  [xy_phoneValidation] ([uid] ,[phonenumber] ,[IsValidationed] ,[LastDate]  ,[Sendunt],[Sendunt2],[Sendunt3],[Sendunt4],[Sendunt5],[Sendunt6],[Sendunt7],[Sendunt8],[Sendunt9],[LastDate2],[LastDate3],[LastDate4],[LastDate5],[LastDate6],[LastDate7],[LastDate8],[LastDate9]) VALUES " + string.Format(" ( {0},'{1}','{2}','{3}',0,'{4}',0,0,0,0,0,0,0,'{3}','{3}','{3}','{3}','{3}','{3}','{3}','{3}'  ) ", uid, "", 0, DateTime.Now, 0));
                return 0;
            }
        }
        public int GetCount(int uid,byte m)
        {
            // The byte m is appended to the column names. For example, m = 3 reads LastDate3 and
            // then Sendunt3, and m = 5 reads LastDate5, with the same three outcomes as the
            // single-argument overload.
            DataTable d = _engine.Query("select LastDate"+m +" from xy_phoneValidation where uid=" + uid);
            if (d.Rows.Count > 0)
            {
                DateTime dt = Convert.ToDateTime(d.Rows[0][0]);
                if (dt.Date <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day))
                {
                    if (dt.Year == DateTime.Now.Year && dt.Month == DateTime.Now.Month && dt.Day == DateTime.Now.Day)
                    {
                        return XY.ToInt(_engine.Query("select Sendunt"+m+" from xy_phoneValidation where uid=" + uid).Rows[0][0], 999);
                    }
                    else
                    {
                        // Only LastDate plus m is moved to now, and the call returns 0.
                        _engine.Delete("UPDATE [xy_phoneValidation] SET [LastDate" + m+"] = '" + DateTime.Now + "' WHERE uid = " + uid);
                        return 0;
                    }
                }
                else
                {
                    return 999;
                }
            }
            else
            {
                // Each branch inserts the same all-zero row; the only difference is which Sendunt
                // column gets the quoted '{4}' value. If m is outside 2 to 9, no row is inserted,
                // yet the method still returns 0.
                if (m == 2)
                {
                    _engine.Append("INSERT INTO  [xy_phoneValidation] ([uid] ,[phonenumber] ,[IsValidationed] ,[LastDate]  ,[Sendunt],[Sendunt2],[Sendunt3],[Sendunt4],[Sendunt5],[Sendunt6],[Sendunt7],[Sendunt8],[Sendunt9],[LastDate2],[LastDate3],[LastDate4],[LastDate5],[LastDate6],[LastDate7],[LastDate8],[LastDate9]) VALUES " + string.Format(" ( {0},'{1}','{2}','{3}',0,'{4}',0,0,0,0,0,0,0,'{3}','{3}','{3}','{3}','{3}','{3}','{3}','{3}'  ) ", uid, "", 0, DateTime.Now, 0));
                }
                if (m == 3)
                {
                    _engine.Append("INSERT INTO  [xy_phoneValidation] ([uid] ,[phonenumber] ,[IsValidationed] ,[LastDate]  ,[Sendunt],[Sendunt2],[Sendunt3],[Sendunt4],[Sendunt5],[Sendunt6],[Sendunt7],[Sendunt8],[Sendunt9],[LastDate2],[LastDate3],[LastDate4],[LastDate5],[LastDate6],[LastDate7],[LastDate8],[LastDate9]) VALUES " + string.Format(" ( {0},'{1}','{2}','{3}',0,0,'{4}',0,0,0,0,0,0,'{3}','{3}','{3}','{3}','{3}','{3}','{3}','{3}'  ) ", uid, "", 0, DateTime.Now, 0));
                }
                if (m == 4)
                {
                    _engine.Append("INSERT INTO  [xy_phoneValidation] ([uid] ,[phonenumber] ,[IsValidationed] ,[LastDate]  ,[Sendunt],[Sendunt2],[Sendunt3],[Sendunt4],[Sendunt5],[Sendunt6],[Sendunt7],[Sendunt8],[Sendunt9],[LastDate2],[LastDate3],[LastDate4],[LastDate5],[LastDate6],[LastDate7],[LastDate8],[LastDate9]) VALUES " + string.Format(" ( {0},'{1}','{2}','{3}',0,0,0,'{4}',0,0,0,0,0,'{3}','{3}','{3}','{3}','{3}','{3}','{3}','{3}'  ) ", uid, "", 0, DateTime.Now, 0));
                }
                if (m == 5)
                {
                    _engine.Append("INSERT INTO  [xy_phoneValidation] ([uid] ,[phonenumber] ,[IsValidationed] ,[LastDate]  ,[Sendunt],[Sendunt2],[Sendunt3],[Sendunt4],[Sendunt5],[Sendunt6],[Sendunt7],[Sendunt8],[Sendunt9],[LastDate2],[LastDate3],[LastDate4],[LastDate5],[LastDate6],[LastDate7],[LastDate8],[LastDate9]) VALUES " + string.Format(" ( {0},'{1}','{2}','{3}',0,0,0,0,'{4}',0,0,0,0,'{3}','{3}','{3}','{3}','{3}','{3}','{3}','{3}'  ) ", uid, "", 0, DateTime.Now, 0));
                }
                if (m == 6)
                {
                    _engine.Append("INSERT INTO  [xy_phoneValidation] ([uid] ,[phonenumber] ,[IsValidationed] ,[LastDate]  ,[Sendunt],[Sendunt2],[Sendunt3],[Sendunt4],[Sendunt5],[Sendunt6],[Sendunt7],[Sendunt8],[Sendunt9],[LastDate2],[LastDate3],[LastDate4],[LastDate5],[LastDate6],[LastDate7],[LastDate8],[LastDate9]) VALUES " + string.Format(" ( {0},'{1}','{2}','{3}',0,0,0,0,0,'{4}',0,0,0,'{3}','{3}','{3}','{3}','{3}','{3}','{3}','{3}'  ) ", uid, "", 0, DateTime.Now, 0));
                }
                if (m == 7)
                {
                    _engine.Append("INSERT INTO  [xy_phoneValidation] ([uid] ,[phonenumber] ,[IsValidationed] ,[LastDate]  ,[Sendunt],[Sendunt2],[Sendunt3],[Sendunt4],[Sendunt5],[Sendunt6],[Sendunt7],[Sendunt8],[Sendunt9],[LastDate2],[LastDate3],[LastDate4],[LastDate5],[LastDate6],[LastDate7],[LastDate8],[LastDate9]) VALUES " + string.Format(" ( {0},'{1}','{2}','{3}',0,0,0,0,0,0,'{4}',0,0,'{3}','{3}','{3}','{3}','{3}','{3}','{3}','{3}'  ) ", uid, "", 0, DateTime.Now, 0));
                }
                if (m == 8)
                {
                    _engine.Append("INSERT INTO  [xy_phoneValidation] ([uid] ,[phonenumber] ,[IsValidationed] ,[LastDate]  ,[Sendunt],[Sendunt2],[Sendunt3],[Sendunt4],[Sendunt5],[Sendunt6],[Sendunt7],[Sendunt8],[Sendunt9],[LastDate2],[LastDate3],[LastDate4],[LastDate5],[LastDate6],[LastDate7],[LastDate8],[LastDate9]) VALUES " + string.Format(" ( {0},'{1}','{2}','{3}',0,0,0,0,0,0,0,'{4}',0,'{3}','{3}','{3}','{3}','{3}','{3}','{3}','{3}'  ) ", uid, "", 0, DateTime.Now, 0));
                }
                if (m == 9)
                {
                    _engine.Append("INSERT INTO  [xy_phoneValidation] ([uid] ,[phonenumber] ,[IsValidationed] ,[LastDate]  ,[Sendunt],[Sendunt2],[Sendunt3],[Sendunt4],[Sendunt5],[Sendunt6],[Sendunt7],[Sendunt8],[Sendunt9],[LastDate2],[LastDate3],[LastDate4],[LastDate5],[LastDate6],[LastDate7],[LastDate8],[LastDate9]) VALUES " + string.Format(" ( {0},'{1}','{2}','{3}',0,0,0,0,0,0,0,0,'{4}','{3}','{3}','{3}','{3}','{3}','{3}','{3}','{3}'  ) ", uid, "", 0, DateTime.Now, 0));
                }
             
                return 0;
            }
        }

        /// <summary>
        /// Writes count + 1 into Sendunt. It does not add to the stored value, so passing 4 stores
        /// '5' whatever was there before.
        /// </summary>
        public void AddtCount(int uid, int count)
        {
            _engine.Delete("UPDATE [xy_phoneValidation] SET [Sendunt] = '" + (count + 1) + "' WHERE uid = " + uid);
        }
        /// <summary>
        /// Same as the overload above, but for column Sendunt plus m. For example, m = 7 and count
        /// = 2 store '3' in Sendunt7.
        /// </summary>
        public void AddtCount(int uid, int count, byte m)
        {
            _engine.Delete("UPDATE [xy_phoneValidation] SET [Sendunt"+m+"] = '" + (count + 1) + "' WHERE uid = " + uid);
        }
        /// <summary>
        /// 认证手机
        /// </summary>
        public bool Band(int uid, string phone)
        {
            // The phone number is saved on the user's profile first, and the validation row is
            // marked afterwards.
            Account u = new Account();
            xy_user_fields info = u.GetUserFieldById(uid);
            if (info == null)
            {
                // When the user has no profile record yet, one is created with empty text fields,
                // placeholder dates and the given phone as Mobile.
                xy_user_fields xy = new xy_user_fields()
                {
                    UserId = uid,
                    Address = "",
                    AppendAccount = "self",
                    AppendIp = XY.ClientIp,
                    AppendTime = XY.NowTime,
                    Birthday = new DateTime(2000, 1, 1),
                    Email = "",
                    Gender = "男",
                    IdCard = "",
                    Job = "",
                    LastIp = XY.ClientIp,
                    LastTime = new DateTime(2000, 1, 1),
                    Mobile = phone,
                    MSN = "",
                    Phone = "",
                    QQ = "",
                    RealName = "",
                    WebSite = "",
                    YY = ""
                };
                u.Add<xy_user_fields>(xy);
            }
            else
            {
                info.Mobile = phone;
                u.Update<xy_user_fields>(info);
            }
            // The phone is quoted with single quotes doubled, and a null phone is written as
            // empty. The result is true only when the engine returns a positive value; this UPDATE
            // creates no row if the uid has none.
            long i = _engine.Delete("UPDATE [xy_phoneValidation] SET [IsValidationed]=1, [phonenumber] = '" + (phone ?? "").Replace("'", "''") + "' WHERE uid = " + uid);
            return i > 0;
        }
        /// <summary>
        /// 是否认证
        /// </summary>
        public bool IsBand(int uid)
        {
            try
            {
                // When the uid has no row, Rows[0] throws IndexOutOfRangeException, and the catch
                // below turns that into false. A stored 1 is the only value that returns true.
                int i = XY.ToInt(_engine.Query("select [IsValidationed] from [xy_phoneValidation] where uid=" + uid).Rows[0][0], -1);
                if (i == 1)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {

                // Any failure, whether a query error or a missing row, is reported as not
                // validated.
                return false;
            }
        }
    }
}
