/*
 * Builds and runs SQL for the forum tables through one IDataBase created per instance. Add, Update
 * and Delete turn a model object into INSERT, UPDATE or DELETE text by reading its public
 * properties with reflection. AppendSpr decides which values get quoted, and FindItemId locates
 * the row by its ID property. Reads either map a DataTable onto model objects with DataTableToList
 * or return raw DataSets from GetDataSet. Both readers key XY.Cache entries by XY.MD5 of the SQL
 * text with a 30-minute TimeSpan. Most forum queries first pass that same key to XY.Cache.Delete,
 * and string arguments go through SqlText before being embedded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;

namespace com.ixvavia.database.bbs
{
    //帖子
    public class ft
    {
        /// <summary>
        /// Created once when the instance is constructed and shared by every method, including the
        /// cached readers.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        #region 公共方法区域

        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Append(item);

            // The text from Append ends with SELECT CAST(SCOPE_IDENTITY() AS bigint), so the batch
            // selects the new identity; the long returned is whatever _engine.Append reports.
            return _engine.Append(sql);
        }

        public virtual long Delete<T>(T item) where T : IModelContext
        {
            // FindItemId gives -2 when the type has no ID property. The table name is the runtime
            // class name, so the object's class must be named after its table.
            long id = FindItemId(item);
            string tn = FindTableName(item);
            long result = _engine.Delete("delete " + tn + " where ID = " + id + "");
            // Returns the id when at least one row was affected and -1 otherwise.
            if (result > 0)
            {
                return id;
            }
            return -1;
        }

        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = UpdateBase(item);

            int result = _engine.Update(sql);

            // The id is read only to report it back; 0 affected rows, for instance when no row has
            // that ID, returns -1.
            long id = FindItemId(item);

            if (result > 0)
            {
                return id;
            }

            return -1;
        }
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            string md5Key = XY.MD5(sql);

            object cacheData = XY.Cache.Get(md5Key);
            if (cacheData == null)
            {
                DataTable dataTable = _engine.Query(sql);

                IList<T> list = DataTableToList<T>(dataTable);

                XY.Cache.Add(md5Key, list, new TimeSpan(0, 30, 0));

                return list;
            }
            else
            {
                return (List<T>)cacheData;
            }
        }
        /// <summary>
        /// DataTable装换为List
        /// </summary>
        /// <param name="table">DataTable</param>
        /// <returns>IList</returns>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Uses the same column-to-property rules as the other DataTableToList copies: each
            // public property needs a same-named column, and values are set unconverted.
            Type t = typeof(T);

            Assembly asm = Assembly.GetAssembly(t);

            IList<T> list = new List<T>(); ;
            foreach (DataRow dr in table.Rows)
            {
                // Assembly.CreateInstance looks T up by full name in its own assembly and calls
                // its public parameterless constructor; the cast assumes that lookup found the
                // type.
                object item = asm.CreateInstance(t.FullName);
                T obj = (T)item;
                PropertyInfo[] pis = obj.GetType().GetProperties();
                foreach (PropertyInfo pi in pis)
                {
                    string name = pi.Name;
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        // Only "0" or "FALSE" in any case give false. Every other text, including
                        // an empty DBNull cell, gives true.
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            pi.SetValue(obj, false, null);
                        }
                        else
                        {
                            pi.SetValue(obj, true, null);
                        }
                    }
                    else
                    {
                        // DBNull becomes null; other cell values must already match the property
                        // type.
                        if (dr.IsNull(name))
                        {
                            pi.SetValue(obj, null, null);
                        }
                        else
                        {
                            pi.SetValue(obj, dr[name], null);
                        }
                    }
                }
                list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// Prepares text for a single-quoted SQL literal: null becomes empty and each quote is
        /// doubled, so it's becomes it''s. Callers still add the surrounding quotes.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        #endregion
        #region 帖子查询
        #region Querry
        public virtual DataSet GetDataSet(string sql)
        {
            string md5Key = XY.MD5(sql);
            object cacheData = XY.Cache.Get(md5Key);
            if (cacheData == null)
            {
                DataSet dataSet = _engine.QueryDataSet(sql);

                XY.Cache.Add(md5Key, dataSet, new TimeSpan(0, 30, 0));

                try { return dataSet; }
                catch { return null; }
            }
            else
            {
                try { return (DataSet)cacheData; }
                catch { return null;}
            }
        }
        #endregion
        #endregion
        #region 帖子表添加

        private bool AppendSpr(Type type)
        {
            // Returns true when a value is written as a quoted literal and false when it is
            // written bare, matching on Type.Name. Type.Name yields CLR names such as Int32 or
            // Boolean, so String, DateTime and Guid fall to default and are quoted. A nullable
            // number is quoted too, because its Name is Nullable`1.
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
            StringBuilder sb2 = new StringBuilder();
            StringBuilder sb = new StringBuilder();
            // The table name is the runtime class name and the column names are the property names
            // in brackets. The ID property is skipped so the database assigns it.
            string tname = entity.GetType().Name;
            string strsql = "insert into " + tname + " (";
            PropertyInfo[] pis = entity.GetType().GetProperties();
            foreach (PropertyInfo pi in pis)
            {
                string name = pi.Name;
                if (name.ToUpper() == "ID") continue;
                object value = pi.GetValue(entity, null);
                sb2.Append("[" + name + "],");
                // bool.ToString gives True or False, so upper-casing and comparing with TRUE
                // writes 1 or 0.
                if (pi.PropertyType.Name == "Boolean")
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
                // Null becomes the NULL keyword. Quoted values have their quotes doubled, and bare
                // values are appended through their ToString.
                if (value == null)
                {
                    sb.Append("NULL,");
                }
                else if (AppendSpr(pi.PropertyType))
                {
                    sb.Append("'" + value.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    sb.Append(value + ",");
                }
            }
            // Both lists end with a comma that is cut here; a type whose only property is ID
            // leaves them empty, and Substring(0, -1) then throws. Example: Title a'b and Count 3
            // give insert into Post ([Title],[Count])VALUES('a''b',3) followed by the
            // SCOPE_IDENTITY select.
            string str = sb2.ToString();
            str = str.Substring(0, str.Length - 1);
            strsql += str;
            strsql += ")VALUES(";
            str = sb.ToString();
            str = str.Substring(0, str.Length - 1);
            strsql += str + ")";
            return strsql + " ; SELECT CAST(SCOPE_IDENTITY() AS bigint)";
        }
        #endregion
        #region 帖子更新
        internal static long FindItemId<T>(T item)
        {
            // Returns the first property named ID in any letter case, converted with
            // Convert.ToInt64. -2 means there is no such property, and a null value converts to 0.
            long id = -2;
            PropertyInfo[] pis = item.GetType().GetProperties();
            foreach (PropertyInfo pi in pis)
            {
                string name = pi.Name;
                if (name.ToUpper() != "ID")
                {
                    continue;
                }
                object value = pi.GetValue(item, null);

                id = Convert.ToInt64(value);
                break;
            }
            return id;
        }

        #region 帖子更新更新

        internal string UpdateBase<T>(T entity)
        {
            // Uses typeof(T), not the runtime type, so the table name and the properties come from
            // the declared type argument, unlike Append and FindTableName.
            Type type = typeof(T);
            string strsql = "update " + type.Name + " set ";
            string str = " ";
            string where = "";

            PropertyInfo[] pis = type.GetProperties();
            foreach (PropertyInfo pi in pis)
            {
                // The ID property supplies the WHERE clause and never appears in the SET list, so
                // T needs an ID property to get a WHERE clause.
                if (pi.Name.ToUpper() == "ID")
                {
                    where = " where ID = " + pi.GetValue(entity, null);
                    continue;
                }
                object value = new object();

                value = pi.GetValue(entity, null);

                // Null properties are left out of SET, so a column keeps its stored value rather
                // than being set to NULL.
                if (value == null) continue;

                if (pi.PropertyType.Name == "Boolean")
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

                // Quoting follows AppendSpr as in Append, and columns follow GetProperties order.
                // Example: ID 7, Title x and IsZD true give update Post set  [Title] = 'x',[IsZD]
                // = 1 where ID = 7.
                if (AppendSpr(pi.PropertyType))
                {
                    str += "[" + pi.Name + "] = '" + value.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    str += "[" + pi.Name + "] = " + value + "";
                }
                str += ",";
            }
            // Drops the trailing comma; when no column was added, it removes the leading space
            // instead.
            str = str.Remove(str.Length - 1, 1);
            strsql += str + where;
            return strsql;
        }

        #endregion

        #endregion
        #region 帖子删除
        internal static string FindTableName<T>(T item)
        {
            // Uses the runtime class name, as Append does.
            string tn = item.GetType().Name;
            return tn;
        }
        #endregion


        #region 论坛功能
        /// <summary>
        /// 获取单个帖子信息
        /// </summary>
        /// <param name="Id">ID</param>
        public bbs_ft GetBBS_FT_model(int Id)
        {
            string sql = "select * from bbs_ft where id= " + Id + "";
            // Passes the key GetDatas will look up to XY.Cache.Delete first, so both must come
            // from identical SQL text; any later change to sql would target a different key.
            XY.Cache.Delete(XY.MD5(sql));
            IList<bbs_ft> list = GetDatas<bbs_ft>(sql);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// 查询版区管理员
        /// </summary>
        /// <param name="name">账户名</param>
        /// <param name="id">栏目ID</param>
        public DataSet GetQuan(string name, string id)
        {
            // Counts bbs_qx rows for the name whose xaing text contains the id followed by a
            // comma; id 3 matches a stored value such as 1,3,5,.
            string sql = "select count(*) from bbs_qx where name='" + SqlText(name) + "' and xaing like '%" + SqlText(id) + ",%'";
            XY.Cache.Delete(XY.MD5(sql));
            DataSet DS = GetDataSet(sql);
            return DS;
        }


        /// <summary>
        /// 查询帖子
        /// </summary>
        /// <param name="id">帖子ID</param>
        public DataSet GetBBS_FT(string id)
        {
            string sql = @"select (bb.Content) Content,(bb.datetime)datetime,(bb.IsTJ) IsAdmin,(p.Name)pname,(bb.IsZD)IsZD,(bb.Title)Title,(u.Name)Name,(bb.userid) userid,(bb.id)id from dbo.bbs_ft bb inner join dbo.xy_users u on bb.userid=u.ID inner join dbo.xy_group p on p.ID=u.[Group] and bb.id='" + SqlText(id) + "'";
            // Goes straight to the engine with no cache. With inner joins, the id test in the ON
            // clause filters the same way a WHERE would, so a post without a matching user and
            // group returns no row.
            DataSet DS = _engine.QueryDataSet(sql);
            return DS;
        }

        /// <summary>
        /// 查询帖子信息
        /// </summary>
        /// <param name="uid">用户id</param>
        /// <param name="bkid">版区id</param>
        public DataSet GetBBS_FTList(string uid, string bkid, int ye, out int fenye)
        {
            string ids = "";
            // An empty bkid lists every board. Null is not empty, so SqlText turns it into bk=''.
            if (bkid != "")
            {
                ids = ids + " and bk='" + SqlText(bkid) + "'";
            }
            // Pages are 40 posts each. The subquery takes the first 40*(ye-1) ids in the same
            // ordering, and NOT IN removes them, so ye 1 skips none and ye 3 skips 80 and returns
            // the next 40. Both orderings must stay identical, or pages overlap.
            string sql = "select top 40 (bb.Content) Content,(bb.datetime)datetime,(bb.IsTJ) IsAdmin,(bb.IsZD)IsZD,(bb.Title)Title,(u.Name)Name,(bb.userid) userid,(bb.id)id,(bb.bk)bk from dbo.bbs_ft bb left join dbo.xy_users u on bb.userid=u.ID where 1=1 " + ids + " and bb.id not in (select top (40*( " + ye + "-1)) id from bbs_ft where 1=1 " + ids + " order by iszd desc,IsTJ desc,id desc) order by iszd desc,IsTJ desc,id desc";
            XY.Cache.Delete(XY.MD5(sql));
            DataSet DS = GetDataSet(sql);

            string sql1 = "select count(*) from dbo.bbs_ft bb inner join dbo.xy_users u on bb.userid=u.ID where 1=1" + ids + "";
            // Expects one row holding the count and reads its first cell as text for the page
            // calculation below.
            string count = GetDataSet(sql1).Tables[0].Rows[0][0].ToString();
            // Rounds the page count up. For 80 posts, 80.0/40 = 2 equals 80/40 = 2, giving 2
            // pages; for 85 posts, 2.125 differs from 2, giving 3 pages.
            if (Convert.ToDouble(count) / 40 == Convert.ToInt32(count) / 40)
            {
                fenye = Convert.ToInt32(count) / 40;
            }
            else
            {
                fenye = Convert.ToInt32(count) / 40 + 1;
            }
            return DS;
        }
        /// <summary>
        /// 查询推荐帖子
        /// </summary>
        public DataSet GetBBS_TJFT()
        {
            // Takes four posts with IsTJ = 1 whose user and board rows exist, ordered by datetime
            // ascending and then IsZD descending.
            string sql = @"select  top 4 (bb.Content) Content,(bb.datetime)datetime,(bb.IsTJ) IsAdmin,(bb.IsZD)IsZD,(bb.Title)Title,(u.Name)Name,(bb.userid) userid,(bb.id)id,(bb.bk)bk,(bk.gameid)gameid from dbo.bbs_ft bb inner join dbo.xy_users u on bb.userid=u.ID and bb.IsTJ=1  inner join dbo.bbs_bk bk on bb.BK=bk.id  ";
            sql += " order by datetime,IsZD desc";
            // The key is taken after ORDER BY is appended, so it matches the text GetDataSet
            // receives.
            XY.Cache.Delete(XY.MD5(sql));
            DataSet DS = GetDataSet(sql);
            return DS;
        }


        /// <summary>
        /// 查询单个帖子拥有帖子数
        /// </summary>
        public int GetBBS_tiezi(string id, string userid)
        {
            string sql = "select * from bbs_ht where userid= '" + SqlText(userid) + "' and ftid='" + SqlText(id) + "'";
            XY.Cache.Delete(XY.MD5(sql));
            // Fetches the bbs_ht rows for that user and ftid and returns how many came back.
            int count = GetDataSet(sql).Tables[0].Rows.Count;
            return count;
        }
        /// <summary>
        /// 查询自己为楼主的个数
        /// </summary>
        public int GetBBS_fatetiezi(string id, string userid)
        {
            string sql = "select * from bbs_ft where userid= '" + SqlText(userid) + "' and id='" + SqlText(id) + "'";
            XY.Cache.Delete(XY.MD5(sql));
            // Same row count, here on bbs_ft for that user and post id.
            int count = GetDataSet(sql).Tables[0].Rows.Count;
            return count;
        }
        /// <summary>
        /// 查询自己当天发帖数
        /// </summary>
        public DataSet GetBBS_Ren_FTCount(int ids)
        {

            // Compares datetime with the short date string of XY.NowTime, which follows the
            // current culture's format, so the database has to parse that text as a date.
            string sql = "select count(*) from bbs_ft where datetime> '" + XY.NowTime.ToShortDateString() + "' and userid=" + ids + "";
            XY.Cache.Delete(XY.MD5(sql));
            DataSet DS = GetDataSet(sql);
            return DS;
        }
        /// <summary>
        /// 查询当天发帖数
        /// </summary>
        public DataSet GetBBS_FTCount()
        {
            string sql = "select count(*) count from bbs_ft where datetime> '" + XY.NowTime.ToShortDateString() + "'";
            XY.Cache.Delete(XY.MD5(sql));
            DataSet DS = GetDataSet(sql);
            return DS;
        }

        /// <summary>
        /// 查询是否是管理员配置
        /// </summary>
        public DataSet GetIsAdmin(string username)
        {
            // There is no WHERE clause, so the account test below becomes part of the join's ON
            // condition, which for an inner join filters the same way. An empty username returns
            // every user that has a group.
            string sql = "select u.id,(u.Name) uname,(g.Name)gname   from dbo.xy_users  u inner join dbo.xy_group g on u.[Group]=g.ID";
            if (username != "")
            {
                sql = sql + " and u.account='" + SqlText(username) + "'";
            }
            XY.Cache.Delete(XY.MD5(sql));
            DataSet DS = GetDataSet(sql);
            return DS;
        }
        /// <summary>
        /// 查询禁言记录数
        /// </summary>
        public string Getjinyan(string username)
        {
            // Returns the count as text; an empty username counts all bbs_jy rows.
            string sql = "select COUNT(*) as name from bbs_jy";
            if (username != "")
            {
                sql = sql + " where name='" + SqlText(username) + "'";
            }
            XY.Cache.Delete(XY.MD5(sql));
            string count = GetDataSet(sql).Tables[0].Rows[0][0].ToString();
            return count;
        }

        #endregion
    }
}
