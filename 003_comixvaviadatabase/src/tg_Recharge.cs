/*
 * Builds SQL Server text over tg_Recharge, tg_Recharge_Bl, xy_order and tg_gongzi rows, runs it on
 * the engine from Engine.CreateEngine(), and returns models, DataSets or string arrays of totals.
 * Most methods rest on the generic helpers at the top. GetDatas and GetDataSet use XY.MD5 of the
 * SQL text as the key for XY.Cache, with a 30-minute TimeSpan; DataTableToList maps rows onto
 * model properties by name through reflection; Append, UpdateBase, FindItemId and FindTableName
 * turn an entity into insert, update or delete text for Add, Update and Delete. The search and
 * report methods pass text arguments through Literal and numeric ones through Number, add "and"
 * clauses to a where string, then page either with a ROW_NUMBER template or with TOP and NOT IN.
 * Many reports keep only the highest-id tg_Recharge row per dingdan before joining xy_order, and
 * the _engine field is the only instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Globalization;
using System.Reflection;
using Engine = com.ixvavia.engine.EngineFactory;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.database
{

    /// <summary>
    /// Each public method builds its SQL afresh from its arguments, so an instance needs nothing
    /// beyond the parameterless constructor and the _engine it creates.
    /// </summary>
    public class tg_Recharge
    {
        #region 基本函数

        /// <summary>
        /// Returns the rows of any query as models. On a miss, when XY.Cache.Get returns null for
        /// the XY.MD5 key of the SQL text, the query runs on _engine, DataTableToList maps the
        /// rows, and the list is handed to XY.Cache.Add with a 30-minute span. On a hit the stored
        /// object is cast back to List&lt;T&gt;, which matches the List&lt;T&gt; that
        /// DataTableToList creates.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string sql) where T : com.ixvavia.DB.Interface.IModelContext
        {
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);

            // A null from Get is the only test for a miss, so nothing here queries _engine again
            // while Get keeps returning the stored list.
            if (obj == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            return (List<T>)obj;

        }

        /// <summary>
        /// Pages a table, or a parenthesised derived table as Seach and SeachQian pass, by
        /// numbering rows with ROW_NUMBER over ID descending, and reports the total number of
        /// matches through count. whereAndOrderby is spliced right after tableName in both the page
        /// query and the count query, so it must be empty or start with an alias or the word where.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            //将查询出的数据计算出总页数
            if (pageIndex <= 0){ pageIndex = 1;}
            // Example: pageSize 20 and pageIndex 3 give row > 20 * (3-1) = 40 and top 20, i.e.
            // rows 41 to 60. A pageIndex of 0 or below was already set to 1, so that input gets
            // offset 0. GetSeachTX_QT passes int.MaxValue with page 1, which makes the offset 0
            // and top cover every match.
            string sqlDatas = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
           
            // The list and its total go under two keys that are both derived from the page SQL.
            // The count query text is not part of either key, and it is built from the same
            // tableName and whereAndOrderby.
            string key = XY.MD5(sqlDatas);
            string key1 = key + "_count";
            object obj = XY.Cache.Get(key);

            // On a miss both queries run on _engine.
            if (obj == null)
            {
                string sqlCount = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
               
                DataTable dt = _engine.Query(sqlDatas);
                DataTable dtcount = _engine.Query(sqlCount);
                try
                {
                    // The first cell of the count result becomes count. An empty result or a cell
                    // that can't be converted lands in the catch, which leaves count at 0 instead
                    // of throwing.
                    count = Convert.ToInt32(dtcount.Rows[0][0]);
                }
                catch 
                {
                    count = 0;
                }
                IList<T> list = DataTableToList<T>(dt);
                // Both entries get the same 30-minute span, so the list and its total are stored
                // together.
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(key1, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {

                // On a hit the total comes from the _count key. If that Get returns null,
                // Convert.ToInt32(null) yields 0 rather than throwing.
                object objCount =   XY.Cache.Get(key1);
                count = Convert.ToInt32(objCount);
                return (IList<T>)obj;
            }
        }

        /// <summary>
        /// Maps each DataRow to a new T by setting every public property from the column with the
        /// same name. One object is created per row, and the list keeps the table's row order; an
        /// empty table gives an empty list.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);


            IList<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                // CreateInstance by full name needs a public parameterless constructor on T. It is
                // called once per row, so rows never share an object.
                object ob = assembly.CreateInstance(type.FullName);
                T item = (T)ob;
                // Every public property is read from the row, so each needs a column of exactly
                // that name. row[name] throws ArgumentException for a missing column, and that
                // aborts the whole conversion.
                PropertyInfo[] propertyInfoArray = item.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo in propertyInfoArray)
                {
                    string name = propertyInfo.Name;
                    // A Boolean property takes its value from the cell's text: "0" or "false" in
                    // any case gives false, and any other text gives true. A DBNull cell has empty
                    // text and so maps to true. A bool? property has type name Nullable`1 and
                    // takes the other branch.
                    if (propertyInfo.PropertyType.Name == "Boolean")
                    {
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                        {
                            propertyInfo.SetValue(item, false, null);
                        }
                        else
                        {
                            propertyInfo.SetValue(item, true, null);
                        }
                    }
                    else
                    {
                        // Every other property receives the cell object unchanged, so the column's
                        // .NET type must be assignable to the property type or SetValue throws. A
                        // DBNull cell is written as null.
                        if (!row.IsNull(name))
                            propertyInfo.SetValue(item, row[name], null);
                        else
                            propertyInfo.SetValue(item, null, null);
                    }


                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Uses the same lookup-then-store pattern as the SQL-only GetDatas, but stores and returns
        /// the whole DataSet from _engine.QueryDataSet under the XY.MD5 key of the SQL, with a
        /// 30-minute span. On a hit the stored object is cast back to DataSet. Many of the reports
        /// below read through here.
        /// </summary>
        public virtual DataSet GetDataSet(string sql)
        {
           
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);

            if (obj == null)
            {
                DataSet ds = _engine.QueryDataSet(sql);
                XY.Cache.Add(key, ds, new TimeSpan(0, 30, 0));
                try { return ds; }
                catch { return null; };
            }
            try { return (DataSet)obj; }
            catch { return null; };

        }

        //判断属性类型，确认 append方法是否加‘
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
                default: return true;
            }
        }

        /// <summary>
        /// Builds an insert whose table name is the runtime type name of entity, with one bracketed
        /// column for each public property except one named ID in any case, which is left out for
        /// the database to assign. Column names and values are appended in the same loop, so they
        /// stay paired in whatever order GetProperties returns them.
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder sbColumnName = new StringBuilder();
            StringBuilder sbColumnValue = new StringBuilder();
            string tableName = entity.GetType().Name; //获取数据表名，也非必须，但是我们一般对象类和表名相同吧
            string sql = "insert into " + tableName + " (";
            PropertyInfo[] properties = entity.GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {
                string colname = p.Name; //获取属性名
                if (colname.ToUpper() == "ID") continue;//Id 自增
                object value = p.GetValue(entity, null);
                sbColumnName.Append("[" + colname + "],");
                 // Booleans become 1 or 0 before quoting is decided, and AppendSpr returns false
                 // for Boolean, so they are written bare. value.ToString() is safe to call here
                 // only because a plain bool property can't hold null.
                 if (p.PropertyType.Name == "Boolean") //bool 判断true false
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
                // null becomes the SQL keyword NULL. A quoted value has each single quote doubled,
                // so O'Neil is written 'O''Neil'. A numeric value is appended through its default
                // ToString.
                if (value == null)
                    sbColumnValue.Append("NULL,");
                else if (AppendSpr(p.PropertyType))
                    sbColumnValue.Append("'" + value.ToString().Replace("'", "''") + "',");
                else
                    sbColumnValue.Append(value + ",");

            }
            // The last character of each builder is the trailing comma, and it is cut off.
            // Example: a type Foo with ID, Name = "A'B", Qty = 3 and On = true gives insert into
            // Foo ([Name],[Qty],[On])VALUES('A''B',3,1). If the only property is ID, the builders
            // are empty and Substring(0, -1) throws ArgumentOutOfRangeException.
            string tempSql = sbColumnName.ToString();
            tempSql = tempSql.Substring(0, tempSql.Length - 1);
            sql += tempSql;
            sql += ")VALUES(";
            tempSql = sbColumnValue.ToString();
            tempSql = tempSql.Substring(0, tempSql.Length - 1);
            sql = sql + tempSql + ")";

            // The batch ends by returning SCOPE_IDENTITY() as the new row's id.
            return sql + " ; SELECT SCOPE_IDENTITY()";
        }

        /// <summary>
        /// Reads the first public property named ID in any case and converts it with
        /// Convert.ToInt64. A null value gives 0, and -2 is returned when the type has no such
        /// property. Update uses the result as its return value, and Delete also uses it in its
        /// where clause.
        /// </summary>
        internal static long FindItemId<T>(T item)
        {
            long i = -2;

            PropertyInfo[] properties = item.GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {
                string colname = p.Name; //获取属性名
                if (colname.ToUpper() != "ID") continue;//Id 自增
                object value = p.GetValue(item, null);
                i = Convert.ToInt64(value);
                break;
            }
            return i;
        }

        /// <summary>
        /// Builds an update for typeof(T).Name, the static type argument, and reads T's properties.
        /// Append and FindTableName use the runtime type instead, so a base-class or interface type
        /// argument makes this method target a different table name than they do.
        /// </summary>
        internal string UpdateBase<T>(T entity)
        {
            Type type = typeof(T);
            string sql = "update " + type.Name + " set ";
            string colname = " ";
            string where = "";

            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo p in properties)
            {
                // The ID property supplies the where clause and is never placed in the set list.
                // If T has no property named ID, where stays empty and the update has no filter.
                if (p.Name.ToUpper() == "ID")
                {
                    where = " where ID = " + p.GetValue(entity, null);
                    continue;
                }

                object value = new object();

                value = p.GetValue(entity, null);
                // Properties that are null are skipped, so this statement only changes columns
                // whose values are non-null and can't write NULL.
                if (value == null) continue;

                if (p.PropertyType.Name == "Boolean")
                {
                    // Convert.ToBoolean turns a Boolean into 1 or 0, which is written bare because
                    // AppendSpr returns false for Boolean.
                    if (Convert.ToBoolean(value))
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                }
                if (AppendSpr(p.PropertyType))
                    colname += "[" + p.Name + "] = '" + value.ToString().Replace("'", "''") + "'";
                else
                    colname += "[" + p.Name + "] = " + value;

                colname += ",";
            }

            // colname starts as a single space and every assignment ends with a comma, so removing
            // the last character drops that comma. Example: Name = "x", Qty = 2 and ID = 7 give
            // update Foo set  [Name] = 'x',[Qty] = 2 where ID = 7.
            colname = colname.Remove(colname.Length - 1, 1);
            sql = sql + colname + where;


            return sql;
        }

        /// <summary>
        /// Sends the insert batch built by Append to _engine.Append and returns its long result
        /// unchanged.
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Append<T>(item);
            return _engine.Append(sql);
        }

        /// <summary>
        /// Returns the entity's own ID from FindItemId when _engine.Update reports more than zero
        /// affected rows, and -1 otherwise. A type without an ID property yields -2 from
        /// FindItemId, and that -2 is returned whenever rows were affected.
        /// </summary>
        public virtual long Update<T>(T item) where T : com.ixvavia.DB.Interface.IModelContext
        {
            string sql = UpdateBase<T>(item);
            int i = _engine.Update(sql);
            long id = FindItemId<T>(item);
            if (i > 0)
            {
                return id;
            }
            else
                return -1;
        }

        internal static string FindTableName<T>(T item)
        {

            string tableName = item.GetType().Name;
            return tableName;
        }

        /// <summary>
        /// Deletes by the ID property's value from the table named after the runtime type. It
        /// returns that ID when _engine.Delete reports a positive count, and -1 otherwise. A type
        /// without an ID property sends where ID = -2.
        /// </summary>
        public virtual long Delete<T>(T item) where T : com.ixvavia.DB.Interface.IModelContext
        {
            long id = FindItemId<T>(item);
            string tableName = FindTableName<T>(item);
            long i = _engine.Delete("delete " + tableName + " where ID = " + id);
            if (i > 0)
            {
                return id;
            }
            else
                return -1;
        }

        #endregion
        #region

        /// <summary>
        /// 根据记录获取充值记录
        /// </summary>
        public com.ixvavia.model.tg_Recharge GetRecharge(int Id)
        {
            // Id is an int, so it enters the SQL as digits. The row comes through the cached
            // GetDatas, so every public property of the model needs a tg_Recharge column. The
            // first match is returned, or null when there is none.
            IList<com.ixvavia.model.tg_Recharge> ls = GetDatas<com.ixvavia.model.tg_Recharge>("select * from tg_Recharge where ID= " + Id);
            if (ls.Count > 0)
            {
                return ls[0];
            }
            return null;
        }

        /// <summary>
        /// Takes a comma-separated list of order ids plus an Account value. For each order found it
        /// inserts a tg_Recharge row that carries the tg_Recharge_Bl rates fcbl and fcbler and the
        /// amounts they give. The result is a fixed text when every id matched; otherwise it is the
        /// not-found text followed by each unmatched id, with no separator between entries. Every
        /// query here goes to _engine directly instead of through GetDataSet.
        /// </summary>
        public string gaidan(string dingdan,string acc)
        {
           // The last character is dropped before splitting, so "A1,B2," becomes A1 and B2. An
           // empty dingdan makes Substring(0, -1) throw ArgumentOutOfRangeException, and input
           // without a trailing comma loses the last character of its final id.
           dingdan= dingdan.Substring(0, dingdan.Length - 1);
            string[] strarr;
            strarr=dingdan.Split(',');
            string sql1 = "select * from tg_Recharge_Bl where tg_Recharge_Bl.Account='"+Literal(acc)+"'";
            DataTable dt1 = _engine.QueryDataSet(sql1).Tables[0];
            // Only the first tg_Recharge_Bl row is used below. With no row for acc the method
            // returns at once and nothing is inserted.
            if (dt1.Rows.Count == 0)
            {
                return "没有该推广员。";
            }
            long u = 0;
            string str3 = "";
            for (int i = 0; i < strarr.Length; i++)
            {
                string sql2 = "select xy_order.*,xy_users.Account,xy_games.name as games,cynelios.name as servers from xy_order left join xy_users on xy_users.id=xy_order.UserId left join cynelios on xy_order.serverid=cynelios.ID  left join xy_games on xy_games.ID=xy_order.gameid where OrderId ='" + Literal(strarr[i]) + "'";
                DataTable dt2 = _engine.QueryDataSet(sql2).Tables[0];
                if (dt2.Rows.Count == 0)
                {
                    str3 = str3 + "没有该订单" + strarr[i];
                }
                else
                {
                    // Each amount is a rate times the order amount divided by 100, computed in C#.
                    // The order amount is read by position 3 of the xy_order.* columns, and the
                    // two rates are read by column name. Example: fcbl 10 and an amount of 250
                    // give sider 25, and fcbler 4 gives sider2 10.
                    double sider = Convert.ToDouble(dt1.Rows[0]["fcbl"].ToString()) * Convert.ToDouble(dt2.Rows[0][3].ToString()) / 100;
                    double sider2 = Convert.ToDouble(dt1.Rows[0]["fcbler"].ToString()) * Convert.ToDouble(dt2.Rows[0][3].ToString()) / 100;

                    // The positional reads take dt1 column 1 as Spread_ID and dt2 columns 2, 3 and
                    // 5 as Userid, R_Money and DateTime, so this insert depends on the column
                    // order of tg_Recharge_Bl and xy_order. Text values pass through Literal.
                    // Numbers, including the two doubles, are written through their default
                    // ToString.
                    string sql3 = "insert into tg_Recharge (dingdan,Spread_ID,Userid,R_Account,R_Money,GameID,GameName,ServerID,ServerName,SPro,D_Money,SProEr,D_MoneyEr,DateTime)values('" + Literal(strarr[i]) + "'," + dt1.Rows[0][1].ToString() + "," + dt2.Rows[0][2].ToString() + ",'" + Literal(dt2.Rows[0]["Account"].ToString()) + "'," + dt2.Rows[0][3].ToString() + "," + dt2.Rows[0]["gameid"].ToString() + ",'" + Literal(dt2.Rows[0]["games"].ToString()) + "'," + dt2.Rows[0]["serverid"].ToString() + ",'" + Literal(dt2.Rows[0]["servers"].ToString()) + "'," + dt1.Rows[0]["fcbl"].ToString() + "," + sider + "," + dt1.Rows[0]["fcbler"].ToString() + "," + sider2 + ",'" + Literal(dt2.Rows[0][5].ToString()) + "')";
                    u = _engine.Append(sql3);

                }



            }
            if (str3 == "")
            {
                return "所有选中订单绑定成功。";
            }
            return str3;

           
        }
        /// <summary>
        /// Pages the tg_Recharge_Bl rows whose ji equals id, each joined to the summed R_Money of
        /// its tg_Recharge rows, then adds per-row counts and order totals. Text filters go through
        /// Literal and numeric ones through Number, which throws FormatException on non-numeric
        /// text before any SQL runs.
        /// </summary>
        public DataSet Seach_fen(string id, string account,  string zhuang, DateTime? addstart, DateTime? addend, string sta_ren, string end_ren, string str_fen,
  string end_fen, string sta_qian, string end_qian, int pagesize, int index, out int count)
        {
            id = Literal(id);
            account = Literal(account);
            zhuang = Literal(zhuang);
            sta_ren = Number(sta_ren);
            end_ren = Number(end_ren);
            str_fen = Number(str_fen);
            end_fen = Number(end_fen);
            sta_qian = Number(sta_qian);
            end_qian = Number(end_qian);
            string where = "";
            // Each filter adds an and-clause to where, and where is later placed after ji='id', so
            // it starts with "and" whenever it isn't empty. Account is a contains match, with % on
            // both sides.
            if (!string.IsNullOrEmpty(account))
            {
                where = where + " and Account like '%" + account + "%' ";
            }

            if (addstart != null)
            {
                where += " and datetime >= '" + addstart.Value + "' ";
            }

            if (addend != null)
            {
                where += " and datetime <= '" + addend.Value + "' ";
            }
            // A lower money bound of "0" is handled like an empty one and adds no clause.
            if (!string.IsNullOrEmpty(sta_qian) && sta_qian != "0")
            {
                where = where + " and R_Money>=" + sta_qian + " ";
            }
            if (!string.IsNullOrEmpty(end_qian))
            {
                where = where + " and R_Money<=" + end_qian + " ";
            }
            if (!string.IsNullOrEmpty(zhuang) )
            {
                where = where + " and  State ='" + zhuang + "' ";
            }
            // The count bounds keep rows whose userid has at least, or at most, the given number
            // of tg_Spread_Admin rows under it. A userid with no such rows counts as 0 through
            // isnull.
            if (!string.IsNullOrEmpty(sta_ren))
            {
                where = where + " and userid in(select userid  from tg_Recharge_Bl left join ( select SpreadID, count(*) as shu from tg_Spread_Admin group by SpreadID )aa on aa.SpreadID= tg_Recharge_Bl.userid where ji='" + id + "' and isnull(aa.shu,0)>=" + sta_ren + ")";
            }
            if (!string.IsNullOrEmpty(end_ren))
            {
                where = where + " and userid in(select userid  from tg_Recharge_Bl left join ( select SpreadID, count(*) as shu from tg_Spread_Admin group by SpreadID )aa on aa.SpreadID= tg_Recharge_Bl.userid where ji='" + id + "' and isnull(aa.shu,0)<=" + end_ren + ")";
            }
            if (!string.IsNullOrEmpty(str_fen))
            {
                where = where + " and fcbler>=" + str_fen;
            }
            if (!string.IsNullOrEmpty(end_fen))
            {
                where = where + " and fcbler<=" + end_fen;
            }


            // The derived table maps the State codes '0', '1' and '2' to text labels and sums
            // R_Money per Spread_ID, converted to int. A tg_Recharge_Bl row with no tg_Recharge
            // rows gets 0.
            string sqlCount = "select count(*) from ( select id,userid,Account,fcbler,Datetime,(case [State] when '0' then '启用' when '1' then '暂停'  when '2' then '删除'end)state,CONVERT(int,ISNULL( aa.R_Money,0))as R_Money,ji from dbo.tg_Recharge_Bl left join (select Spread_ID,SUM(R_Money) as R_Money from tg_Recharge group by Spread_ID)aa on aa.Spread_ID=tg_Recharge_Bl.userid ) aa where ji='" + id + "'" + where;
            // count is read through the cached GetDataSet, just as the page that follows is.
            count = Convert.ToInt32(GetDataSet("select count(*) from ( select id,userid,Account,fcbler,Datetime,(case [State] when '0' then '启用' when '1' then '暂停'  when '2' then '删除'end)state,CONVERT(int,ISNULL( aa.R_Money,0))as R_Money,ji from dbo.tg_Recharge_Bl left join (select Spread_ID,SUM(R_Money) as R_Money from tg_Recharge group by Spread_ID)aa on aa.Spread_ID=tg_Recharge_Bl.userid ) aa where ji='" + id + "'" + where).Tables[0].Rows[0][0].ToString());

            // This pages without ROW_NUMBER: it takes the top pagesize rows whose id is not among
            // the first pagesize*(index-1) ids of the same filtered list in id-descending order.
            // Example: pagesize 10 and index 3 exclude the top 20 ids and return the next 10.
            // Index 1 gives top (0), which excludes nothing.
            string sqlDatas = "select top " + pagesize +
                       @" *  from ( select id,userid,Account,fcbler,Datetime,(case [State] when '0' then '启用' when '1' then '暂停'  when '2' then '删除'end)state,CONVERT(int,ISNULL( aa.R_Money,0))as R_Money,ji from dbo.tg_Recharge_Bl left join (select Spread_ID,SUM(R_Money) as R_Money from tg_Recharge group by Spread_ID)aa on aa.Spread_ID=tg_Recharge_Bl.userid ) aa where ji='" + id + "' " + where + "" +
                          " and id not in (select top (" + pagesize + "*( " + index + "-1)) id from  ( select id,userid,Account,fcbler,Datetime,(case [State] when '0' then '启用' when '1' then '暂停'  when '2' then '删除'end)state,CONVERT(int,ISNULL( aa.R_Money,0))as R_Money,ji from dbo.tg_Recharge_Bl left join (select Spread_ID,SUM(R_Money) as R_Money from tg_Recharge group by Spread_ID)aa on aa.Spread_ID=tg_Recharge_Bl.userid ) aa  where ji='"+id+"' "+where+" order by id desc) order by id desc";

            DataSet ds = GetDataSet(sqlDatas);


            // Columns.Add throws DuplicateNameException when the table already has a column of
            // that name. Each empty catch lets the method carry on in that case.
            try
            {
                ds.Tables[0].Columns.Add("Count");
            }
            catch { }
            try
            {
                ds.Tables[0].Columns.Add("SumMoney");
            }
            catch { }
            try
            {
                ds.Tables[0].Columns.Add("SumTC");
            }
            catch { }


            try
            {
                ds.Tables[0].Columns.Add("T_Money");
            }
            catch { }
            try
            {
                ds.Tables[0].Columns.Add("W_Money");
            }
            catch { }

            // For each page row, a single-row query fills three columns. Count is the number of
            // tg_Spread_Admin rows under the row's userid. SumMoney is the order PayMoney over the
            // highest-id tg_Recharge row per dingdan with that Spread_ID. SumTC is that PayMoney
            // times SProEr/100.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Example: two orders of 100 and 50 with SProEr 6 give SumMoney 150.00 and SumTC 6
                // + 3 = 9.00. isnull turns an empty sum into 0.
                string ss = "select(select COUNT (*)from dbo.tg_Spread_Admin where SpreadID='" + ds.Tables[0].Rows[i]["userid"] + "')Count,isnull((select sum(CONVERT(decimal(12,2), xy_order.PayMoney)) as D_Money from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId where  tg_Recharge.Spread_ID='" + ds.Tables[0].Rows[i]["userid"] + "' ),0)sumMoney,isnull((select sum(CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SProEr/100)) as D_Money from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId where  tg_Recharge.Spread_ID='" + ds.Tables[0].Rows[i]["userid"] + "' ),0)SumTC";


                string key = XY.MD5(ss);
                // The key passed to XY.Cache.Delete is the same one GetDataSet computes for ss on
                // the next line.
                XY.Cache.Delete(key);

                DataSet ds1 = GetDataSet(ss);
                ds.Tables[0].Rows[i]["Count"] = ds1.Tables[0].Rows[0]["Count"].ToString();
                ds.Tables[0].Rows[i]["SumMoney"] = ds1.Tables[0].Rows[0]["sumMoney"].ToString();
                ds.Tables[0].Rows[i]["SumTC"] = ds1.Tables[0].Rows[0]["SumTC"].ToString();
            }

            return ds;
        }

        /// <summary>
        /// Pages xy_order rows limited to PayType values starting with a fixed prefix. The order's
        /// UserId must be a UserID in tg_Spread_Admin under id or under a Spread_ID whose yiji_id
        /// is id, or must equal id itself. count comes uncached from _engine and covers every
        /// match, while the page comes through the cached GetDataSet.
        /// </summary>
        public DataSet SeachNeicha(string id, string moshi, int ji, string account, string dingdan, string str_fen, string end_fen, string sta_bili, string end_bili, string sta_qian, string end_qian, DateTime? addstart, DateTime? addend, string gameid, string serverid, String fenlei,int pagesize, int index, out int count)
        {
            
            id = Literal(id);
            moshi = Literal(moshi);
            account = Literal(account);
            dingdan = Literal(dingdan);
            str_fen = Number(str_fen);
            end_fen = Number(end_fen);
            sta_bili = Literal(sta_bili);
            end_bili = Literal(end_bili);
            sta_qian = Number(sta_qian);
            end_qian = Number(end_qian);
            fenlei = Literal(fenlei);
            string where = "";
            if (!string.IsNullOrEmpty(account))
            {
                where = where + " and xy_users.Account  like '%" + account + "%' ";
            }
            if (!string.IsNullOrEmpty(sta_qian))
            {
                where = where + " and PayMoney >=" + sta_qian ;
            }
            if (!string.IsNullOrEmpty(end_qian))
            {
                where = where + " and PayMoney <=" + end_qian;
            }
            // When ji is 1 the rate and amount bounds use SPro and D_Money; any other ji uses
            // SProEr and D_MoneyEr. The rate bounds go through Literal and are compared as quoted
            // text.
            if (ji == 1)
            {
                if (!string.IsNullOrEmpty(sta_bili))
                {
                    where = where + " and SPro >= '" + sta_bili + "'  ";
                }
                if (!string.IsNullOrEmpty(end_bili))
                {
                    where = where + " and SPro <= '" + end_bili + "'  ";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(sta_bili))
                {
                    where = where + " and SProEr >= '" + sta_bili + "'  ";
                }
                if (!string.IsNullOrEmpty(end_bili))
                {
                    where = where + " and SProEr <= '" + end_bili + "'  ";
                }
            }
            if (ji == 1)
            {
                if (!string.IsNullOrEmpty(str_fen))
                {
                    where = where + " and D_Money >=" + str_fen ;
                }
                if (!string.IsNullOrEmpty(end_fen))
                {
                    where = where + " and D_Money <=" + end_fen ;
                
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(str_fen))
                {
                    where = where + " and D_MoneyEr >=" + str_fen ;
                }
                if (!string.IsNullOrEmpty(end_fen))
                {
                    where = where + " and D_MoneyEr <=" + end_fen ;
                
                }
            }
     
            // A fixed all-label or null in fenlei skips the Staus filter.
            if (fenlei!="全部" && fenlei != null)
            {
                where = where + " and Staus = '" + fenlei + "'  ";
            }
            if (addstart != null)
            {
                where += " and xy_order.CreateTime >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {
                where += " and xy_order.CreateTime <= '" + addend.Value + "' ";
            }
            // An empty gameid or serverid, or "-1", skips that filter. Any other value must parse
            // as an int, or int.Parse throws FormatException.
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {

                where += " and xy_order.gameid=" + (int.Parse(gameid));

            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {

                where += " and xy_order.serverid=" + (int.Parse(serverid));

            }
            if (!string.IsNullOrEmpty(dingdan))
            {
                where = where + " and OrderId= '" + dingdan + "' ";
            }
            // A fixed all-modes label or null in moshi skips the PayType equality.
            if (moshi!="全部模式" && moshi != null)
            {
                where = where + " and PayType = '" + moshi + "'  ";
            }
            

            // where is appended after the closing parenthesis of the UserId subquery, followed by
            // the PayType prefix. Only the first column of this result, the match count, is read.
            string sqlCount = " select count(*) as shu, sum(CONVERT(decimal(12,2), xy_order.PayMoney)) as R_Money  from xy_order"
             + " left join xy_users on xy_users.ID=xy_order.UserId where UserId in(select UserID from tg_Spread_Admin where 1=1"
             + " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "') union select '" + id + "') "
             + where + " and PayType like '前台内充%'";

            count = Convert.ToInt32(_engine.Query(sqlCount).Rows[0][0].ToString());

            // {2} ends with an open parenthesis around the joined orders. {3} supplies the rest of
            // the filter, the PayType prefix and the closing )b, so the template's from {2} {3}
            // reassembles a complete derived table b, which is then numbered by its ID. Example:
            // pagesize 15 and index 2 return rows 16 to 30.
            string sqlDataSets =
   @"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";

            object[] obp =
           {
	                pagesize, 
	               "ID", 
	               @"( select xy_order.id, xy_order.OrderId,xy_order.CreateTime,xy_games.Name as youxi,cynelios.Name as fu,"
 + @" CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,xy_users.Account,xy_order.GameID"
 + @",xy_order.ServerID,xy_order.Staus,xy_order.PayType from xy_order left join xy_users on xy_users.ID=xy_order.UserId left join xy_games on xy_games.ID=xy_order.gameid left join cynelios on cynelios.ID=xy_order.serverId where UserId in(select UserID from tg_Spread_Admin where 1=1"
 + @" and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "') union select '" + id + "') ",
	              where + " and xy_order.PayType like '前台内充%')b",       
	              pagesize, 
	              index 
        
            };
            string sqlDataSets2 = string.Format(
            sqlDataSets,
            obp);

            DataSet ds = GetDataSet(sqlDataSets2);


            return ds;

        }
        /// <summary>
        /// 搜索订单记录
        /// </summary>
        public DataSet SeachDateSet(string id,int ji, string account, string dingdan, string str_fen, string end_fen, string sta_bili, string end_bili, string sta_qian, string end_qian, DateTime? addstart, DateTime? addend, string gameid, string serverid, int pagesize, int index, out int count)
        {
            id = Literal(id);
            account = Literal(account);
            dingdan = Literal(dingdan);
            str_fen = Number(str_fen);
            end_fen = Number(end_fen);
            sta_bili = Literal(sta_bili);
            end_bili = Literal(end_bili);
            sta_qian = Number(sta_qian);
            end_qian = Number(end_qian);
            string where = " where 1=1 ";
            if (!string.IsNullOrEmpty(id))
            {
                where = where + " and Spread_ID in(select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "')";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where = where + " and R_Account like '%" + account + "%' ";
            }
            if (!string.IsNullOrEmpty(sta_qian))
            {
                where = where + " and PayMoney >=" + sta_qian ;
            }
            if (!string.IsNullOrEmpty(end_qian))
            {
                where = where + " and PayMoney <=" + end_qian;
            }
            // ji selects between SPro/D_Money and SProEr/D_MoneyEr in the same way as in
            // SeachNeicha.
            if (ji == 1)
            {
                if (!string.IsNullOrEmpty(sta_bili))
                {
                    where = where + " and SPro >= '" + sta_bili + "'  ";
                }
                if (!string.IsNullOrEmpty(end_bili))
                {
                    where = where + " and SPro <= '" + end_bili + "'  ";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(sta_bili))
                {
                    where = where + " and SProEr >= '" + sta_bili + "'  ";
                }
                if (!string.IsNullOrEmpty(end_bili))
                {
                    where = where + " and SProEr <= '" + end_bili + "'  ";
                }
            }
           
            if(ji==1)
            {
                if (!string.IsNullOrEmpty(str_fen))
                {
                    where = where + " and D_Money >=" + str_fen ;
                }
                if (!string.IsNullOrEmpty(end_fen))
                {
                    where = where + " and D_Money <=" + end_fen ;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(str_fen))
                {
                    where = where + " and D_MoneyEr >=" + str_fen ;
                }
                if (!string.IsNullOrEmpty(end_fen))
                {
                    where = where + " and D_MoneyEr <=" + end_fen ;
                }
            }
            if (addstart != null)
            {
                where += " and datetime >= '" + addstart.Value + "' ";
            }

            if (addend != null)
            {
                where += " and datetime <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {

                where += " and GameID=" + (int.Parse(gameid));

            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {

                where += " and ServerID=" + (int.Parse(serverid));

            }
            if (!string.IsNullOrEmpty(dingdan))
            {
                where = where + " and dingdan= '" + dingdan + "' ";
            }
           
            // Grouping by dingdan and counting the returned rows gives one row per distinct
            // dingdan. D_Money is computed as PayMoney*SPro/100 in decimal(12,2), so PayMoney
            // 150.00 with SPro 8 gives 12.00, while D_MoneyEr is the stored column.
            string sqlCount = "select count(*) from ( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa " + where+ " group by dingdan";
            count = _engine.Query(sqlCount).Rows.Count;

            string sqlDataSets ="select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";
            // {2} is a complete derived table aliased a and {3} is the where text, so the template
            // produces from (...) a where 1=1 ... before the rows are numbered by ID.
            object[] obp =
           {
	                pagesize, 
	               "ID", 
	               "( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from xy_order left join (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge on tg_Recharge.dingdan=xy_order.OrderId  ) a",       
	              where, 
	              pagesize, 
	              index 
        
            };
            string sqlDataSets2 = string.Format(
            sqlDataSets,
            obp);

            DataSet ds = GetDataSet(sqlDataSets2);


            return ds;


        }
        /// <summary>
        /// 订单 搜索记录
        /// </summary>
        /// 
        public IList<com.ixvavia.model.tg_Recharge> Seach(string id, string account, string dingdan, string str_fen, string end_fen, string sta_bili, string end_bili, string sta_qian, string end_qian, DateTime? addstart, DateTime? addend, string gameid, string serverid, int pagesize, int index, out int count)
        {
            id = Literal(id);
            account = Literal(account);
            dingdan = Literal(dingdan);
            str_fen = Number(str_fen);
            end_fen = Number(end_fen);
            sta_bili = Number(sta_bili);
            end_bili = Number(end_bili);
            sta_qian = Number(sta_qian);
            end_qian = Number(end_qian);
            string where = " 1=1 ";
            if (!string.IsNullOrEmpty(id))
            {
                where = where + " and Spread_ID in(select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "')";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where = where + " and R_Account like '%" + account + "%' ";
            }
            if (!string.IsNullOrEmpty(sta_qian))
            {
                where = where + " and R_Money >=" + sta_qian ;
            }
            if (!string.IsNullOrEmpty(end_qian))
            {
                where = where + " and R_Money <=" + end_qian ;
            }
            if (!string.IsNullOrEmpty(sta_bili))
            {
                where = where + " and SPro>=" + sta_bili ;
            }
            if (!string.IsNullOrEmpty(end_bili))
            {
                where = where + " and SPro<=" + end_bili;
            }
            if (!string.IsNullOrEmpty(str_fen))
            {
                where = where + " and D_Money >=" + str_fen ;
            }
            if (!string.IsNullOrEmpty(end_fen))
            {
                where = where + " and D_Money <=" + end_fen ;
            }
            if (addstart != null)
            {
                where += " and datetime >= '" + addstart.Value + "' ";
            }

            if (addend != null)
            {
                where += " and datetime <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {

                where += " and GameID=" + (int.Parse(gameid));

            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {

                where += " and ServerID=" + (int.Parse(serverid));

            }
            // An order id here does not filter on the dingdan column. It keeps rows whose Userid
            // and DateTime equal that order's UserId and PayTime, and each scalar subquery must
            // return at most one row or SQL Server raises an error.
            if (!string.IsNullOrEmpty(dingdan))
            {
                where = where + " and Userid=(select UserId from xy_order where  OrderId = '" + dingdan + "') and DateTime=(select PayTime from xy_order where  OrderId = '" + dingdan + "') ";
            }
            // The derived table, already aliased tg_Recharge, is passed as tableName, with " where
            // " plus the filter as whereAndOrderby for the paged GetDatas. DataTableToList then
            // needs a column here for each public property of the model.
            return GetDatas<com.ixvavia.model.tg_Recharge>(" (select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName,xy_order.PayMoney as R_Money,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SProEr/100)) as D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from xy_order left join (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge on tg_Recharge.dingdan=xy_order.OrderId  )tg_Recharge", pagesize, index, " where  " + where, out count);
        }

        /// <summary>
        /// 查找数据信息
        /// </summary>
        public DataSet xinziyue(string year,int uid)
        {
            year = Literal(year);
            DataSet da = (GetDataSet("select (select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'"+year+ "-1-1'))=0 and lei='月' and userid="+uid+" ) 一,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-2-1'))=0 and lei='月' and userid=" + uid + " ) 二"
                                            + ",(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-3-1'))=0 and lei='月' and userid=" + uid + " ) 三,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-4-1'))=0 and lei='月' and userid=" + uid + " ) 四"
                                            + ",(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-5-1'))=0 and lei='月' and userid=" + uid + " ) 五,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-6-1'))=0 and lei='月' and userid=" + uid + " ) 六"
                                            + ",(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-7-1'))=0 and lei='月' and userid=" + uid + " ) 七,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-8-1'))=0 and lei='月' and userid=" + uid + " ) 八"
                                            + ",(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-9-1'))=0 and lei='月' and userid=" + uid + " ) 九,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-10-1'))=0 and lei='月' and userid=" + uid + " ) 十"
                                            + ",(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-11-1'))=0 and lei='月' and userid=" + uid + " ) 十一,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(month,riqi,Convert(date,'" + year + "-12-1'))=0 and lei='月' and userid=" + uid + " ) 十二"));
            return da;
        }

        /// <summary>
        /// 查找日期信息
        /// </summary>
        public DataSet xinzi(string year,string month, int uid,string lei)
        {
            string shi = Literal(year+"-"+month);
            lei = Literal(lei);
            if (month == "2")
            {
                string str = "select (select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-1'))=0 and lei='" + lei + "' and userid=" + uid + " ) 一,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-2'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-3'))=0 and lei='" + lei + "' and userid=" + uid + " ) 三,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-4'))=0 and lei='" + lei + "' and userid=" + uid + " ) 四,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-5'))=0 and lei='" + lei + "' and userid=" + uid + " ) 五,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-6'))=0 and lei='" + lei + "' and userid=" + uid + " ) 六,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-7'))=0 and lei='" + lei + "' and userid=" + uid + " ) 七,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-8'))=0 and lei='" + lei + "' and userid=" + uid + " ) 八,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-9'))=0 and lei='" + lei + "' and userid=" + uid + " ) 九,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-10'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-11'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十一,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-12'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十二,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-13'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十三,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-14'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十四,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-15'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十五,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-16'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十六,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-17'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十七,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-18'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十八,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-19'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十九,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-20'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-21'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十一,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-22'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十二,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-23'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十三,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-24'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十四,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-25'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十五,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-26'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十六,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-27'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十七,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-28'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十八";
                // This is the Gregorian leap test. && binds tighter than ||, so it reads (y%4==0
                // && y%100!=0) || y%400==0: a year divisible by 400 is leap, and one divisible by
                // 100 but not 400 is not. Day 29 is queried only in a leap year, and days 30 and
                // 31 are literal 0. Convert.ToInt32 throws FormatException for a non-numeric year.
                if (Convert.ToInt32(year) % 4 == 0 && Convert.ToInt32(year) % 100 != 0 || Convert.ToInt32(year) % 400 == 0)
                {
                    str = str + ",(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-29'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十九,(0) 三十,(0) 三十一";
                }
                else
                {
                    str = str + ",(0) 二十九,(0) 三十,(0) 三十一";
                }
                DataSet da = (GetDataSet(str));
                return da;
            }
            else
            {
                string str = "select (select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-1'))=0 and lei='" + lei + "' and userid=" + uid + " ) 一,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-2'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-3'))=0 and lei='" + lei + "' and userid=" + uid + " ) 三,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-4'))=0 and lei='" + lei + "' and userid=" + uid + " ) 四,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-5'))=0 and lei='" + lei + "' and userid=" + uid + " ) 五,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-6'))=0 and lei='" + lei + "' and userid=" + uid + " ) 六,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-7'))=0 and lei='" + lei + "' and userid=" + uid + " ) 七,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-8'))=0 and lei='" + lei + "' and userid=" + uid + " ) 八,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-9'))=0 and lei='" + lei + "' and userid=" + uid + " ) 九,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-10'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-11'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十一,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-12'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十二,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-13'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十三,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-14'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十四,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-15'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十五,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-16'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十六,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-17'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十七,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-18'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十八,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-19'))=0 and lei='" + lei + "' and userid=" + uid + " ) 十九,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-20'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-21'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十一,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-22'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十二,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-23'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十三,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-24'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十四,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-25'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十五,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-26'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十六,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-27'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十七,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-28'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十八,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-29'))=0 and lei='" + lei + "' and userid=" + uid + " ) 二十九,(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-30'))=0 and lei='" + lei + "' and userid=" + uid + " ) 三十";
                // Months 1, 3, 5, 7, 8, 10 and 12 query day 31. Every other month, including 4, 6,
                // 9 and 11, gets a literal 0 for day 31.
                if (month == "1" || month == "3" || month == "5" || month == "7" || month == "8" || month == "10" || month == "12")
                {
                    str = str + ",(select CONVERT(decimal(12,2),isnull(sum(gongzi),0)) from dbo.tg_gongzi where datediff(day,riqi,Convert(date,'" + shi + "-31'))=0 and lei='" + lei + "' and userid=" + uid + " ) 三十一";
                }
                else
                {
                    str = str + ",(0) 三十一";
                }
                DataSet da = (GetDataSet(str));
                return da;
            }
        }







        /// <summary>
        /// Pages tg_Recharge rows whose Spread_ID has yiji_id equal to id, without the union with
        /// id itself used elsewhere, keeping only the highest-id row per dingdan. Each row gains
        /// UserName and qian. Both the page and the count go straight to _engine.
        /// </summary>
        public DataSet re_Seach(string id,string zihao,string account, string dingdan,  string sta_ren,string end_ren,string sta_fen, string end_fen,string sta_qian, string end_qian, DateTime? addstart, DateTime? addend, string gameid, string serverid, int pagesize, int index, out int count)
        {
            id = Literal(id);
            zihao = Literal(zihao);
            account = Literal(account);
            dingdan = Literal(dingdan);
            sta_ren = Number(sta_ren);
            end_ren = Number(end_ren);
            sta_fen = Number(sta_fen);
            end_fen = Number(end_fen);
            sta_qian = Number(sta_qian);
            end_qian = Number(end_qian);
            // where opens with the highest-id condition on alias t1. That is why {3} below is " t1
            // where " plus where, and the count query uses the same alias.
            string where = " id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)";
            if (string.IsNullOrEmpty(zihao))
            {
                where = where + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "')";
            }
            else 
            {
                where = where + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "' and UserName like '%" + zihao + "%')";
            }
            if (!string.IsNullOrEmpty(sta_qian))
            {
                where = where + " and R_Money>=" + sta_qian;
            }
            if (!string.IsNullOrEmpty(end_qian))
            {
                where = where + " and R_Money<=" + end_qian;
            }
            // Here sta_ren and end_ren bound D_MoneyEr, and sta_fen and end_fen bound SProEr, all
            // as unquoted numbers after Number.
            if (!string.IsNullOrEmpty(sta_ren))
            {
                where = where + " and D_MoneyEr>=" + sta_ren;
            }
            if (!string.IsNullOrEmpty(end_ren))
            {
                where = where + " and D_MoneyEr<=" + end_ren;
            }
            if (!string.IsNullOrEmpty(sta_fen))
            {
                where = where + " and SProEr>=" + sta_fen;
            }
            if (!string.IsNullOrEmpty(end_fen))
            {
                where = where + " and SProEr<=" + end_fen;
            }
            if (!string.IsNullOrEmpty(account))
            {
                where = where + " and R_Account like '%" + account + "%'  ";
            }
           
            if (addstart != null)
            {
                where += " and datetime >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {
                where += " and datetime <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {

                where += " and GameID=" + (int.Parse(gameid));

            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {

                where += " and ServerID=" + (int.Parse(serverid));

            }
            // As in Seach, an order id matches on Userid and DateTime taken from that order rather
            // than on dingdan.
            if (!string.IsNullOrEmpty(dingdan))
            {
                where = where + " and Userid=(select UserId from xy_order where  OrderId = '" + dingdan + "') and DateTime=(select PayTime from xy_order where  OrderId = '" + dingdan + "') ";
            }
            string sqlDatas =
   @"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";

            object[] objParam =
           {
	                pagesize, 
	               "ID",
                 "tg_Recharge",
                   " t1 where "+where,
	              pagesize, 
	              index 
        
            };
            string sqlDatas2 = string.Format(
            sqlDatas,
            objParam);

            // The page is wrapped so each row gains UserName from tg_SpreadUser and qian =
            // R_Money*SProEr/100 as decimal(12,2); R_Money 300 with SProEr 5 gives 15.00. A
            // Spread_ID with no tg_SpreadUser row gets a null UserName from the left join.
            string mysql = "select aa.*,tg_SpreadUser.UserName,CONVERT(decimal(12,2),(aa.R_Money*aa.SProEr/100)) as qian from("+sqlDatas2+")aa left join tg_SpreadUser on aa.Spread_ID=tg_SpreadUser.Spread_ID";
            DataSet ds = _engine.QueryDataSet(mysql);

            string sqlCount = "select count(*) from tg_Recharge t1 where " + where;
            count = Convert.ToInt32(_engine.Query(sqlCount).Rows[0][0].ToString());
            return ds;
        }

        /// <summary>
        /// Pages every tg_Recharge row, not only the highest id per dingdan, whose Userid has an
        /// xy_user_fields row with sui equal to the argument. The derived table has no alias of its
        /// own; whereAndOrderby supplies " s where 1=1 ", which gives it alias s.
        /// </summary>
        public IList<com.ixvavia.model.tg_Recharge> SeachQian(string sui ,int pagesize, int index, out int count)
        {
            string where = " 1=1 ";
            return GetDatas<com.ixvavia.model.tg_Recharge>("(select tg_Recharge.* from  tg_Recharge left join xy_user_fields on xy_user_fields.UserId=tg_Recharge.Userid where xy_user_fields.sui='" + Literal(sui) + "' )", pagesize, index, " s where  " + where, out count);

        }

        /// <summary>
        /// First reads a page of tg_Recharge_Bl rows matching userid, the dates and account. For
        /// each of those rows it then reads a page of tg_Recharge rows with that UserID as
        /// Spread_ID and the same filters plus game and server. It returns the total R_Money and
        /// the total R_Money times fcbl/100 as default decimal strings.
        /// </summary>
        public string[] GetSeachTC(string account,string userid, DateTime? addstart, DateTime? addend, string gameid, string serverid,   int pagesize, int index, out int count)
        {
            string[] ss = new string[2];
            decimal sumMoney = 0;
            decimal sumTC = 0;
            //查找该推广员下的所有推广员
            account = Literal(account);
            userid = Literal(userid);
            string where0 = " 1=1 ";
            // A userid of "0" or empty adds no userid filter.
            if (userid != "0" && userid != "")
            {
                where0 = where0 + " and userid= '" + userid + "'"; 
            }
            if (addstart != null)
            {
                where0 += " and datetime >= '" + addstart.Value + "' ";
            }

            if (addend != null)
            {
                where0 += " and datetime <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where0 = where0 + " and R_Account = '" + account + "' ";

            }
            // count is overwritten by every inner GetDatas call. On return it holds the last row's
            // tg_Recharge total, or this tg_Recharge_Bl total when the page is empty.
            IList<com.ixvavia.model.tg_Recharge_Bl> list = GetDatas<com.ixvavia.model.tg_Recharge_Bl>("tg_Recharge_Bl", pagesize, index, " where  " + where0, out count);
            for (int k = 0; k < list.Count; k++)
            {
                string where = "1=1 ";
                where = where + " and Spread_ID= '" + list[k].UserID + "'";
                if (addstart != null)
                {
                    where += " and datetime >= '" + addstart.Value + "' ";
                }

                if (addend != null)
                {
                    where += " and datetime <= '" + addend.Value + "' ";
                }
                if (!string.IsNullOrEmpty(account))
                {
                    where = where + " and R_Account = '" + account + "' ";

                }
                if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
                {

                    where += " and GameID=" + (int.Parse(gameid));

                }
                if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
                {

                    where += " and ServerID=" + (int.Parse(serverid));

                }
                // The inner query is paged with the same pagesize and index as the outer one, so
                // only that page of each Spread_ID's rows is summed.
                IList<com.ixvavia.model.tg_Recharge> ls = GetDatas<com.ixvavia.model.tg_Recharge>("tg_Recharge", pagesize, index, " where  " + where, out count);
                sumMoney += ls.Sum(r => r.R_Money);
                // sumTC uses the tg_Recharge_Bl row's current fcbl rather than the rates stored on
                // each tg_Recharge row. An R_Money sum of 500 with fcbl 12 adds 500 * 12 / 100 =
                // 60.
                sumTC = sumTC + (ls.Sum(r => r.R_Money) * (Convert.ToDecimal(list[k].fcbl) / 100));
            }
            ss[0] = sumMoney.ToString();
            ss[1] = sumTC.ToString();
            return ss;
        }

        /// <summary>
        /// Returns totals for the same order set and filters as SeachNeicha in a five-slot array.
        /// [0] is the summed PayMoney of all matches, [2] and [3] are the count and sum of matches
        /// with CreateTime on or after today's date, and slots 1 and 4 stay null. count receives
        /// the total number of matches.
        /// </summary>
        public string[] GetNeichong(string id, string moshi,
             string dingdan, string account, DateTime? addstart, DateTime? addend, string str_qian, string end_qian, string gameid, string serverid, String fenlei, int pagesize, int index, out int count)
        {
            string[] strr = new string[5];
            id = Literal(id);
            moshi = Literal(moshi);
            dingdan = Literal(dingdan);
            account = Literal(account);
            str_qian = Number(str_qian);
            end_qian = Number(end_qian);
            string wheress = " ";
            if (!string.IsNullOrEmpty(account))
            {
                wheress = wheress + " and xy_users.Account  like '%" + account + "%' ";
            }
            if (!string.IsNullOrEmpty(str_qian))
            {
                wheress = wheress + " and xy_order.PayMoney >=" + str_qian;
            }
            if (!string.IsNullOrEmpty(end_qian))
            {
                wheress = wheress + " and xy_order.PayMoney <=" + end_qian;
            }
            if (addstart != null)
            {
                wheress += " and xy_order.CreateTime >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {
                wheress += " and xy_order.CreateTime <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {

                wheress += " and xy_order.gameid=" + (int.Parse(gameid));

            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {

                wheress += " and xy_order.serverid=" + (int.Parse(serverid));

            }
            if (!string.IsNullOrEmpty(dingdan))
            {
                wheress = wheress + " and OrderId= '" + dingdan + "' ";
            }
            // Both branches add a status clause. A null fenlei, the all-label or the paid label
            // select the paid Staus text; anything else selects Staus '5'.
            if (fenlei == "全部" || fenlei == "已发放" || fenlei == null)
            {
                wheress = wheress + " and Staus = '已发放'  ";
            }
            else
            {
                wheress = wheress + " and Staus = '5'  ";
            }
            if (moshi != "全部模式" && moshi != null)
            {
                wheress = wheress + " and PayType = '" + moshi + "'  ";
            }



            String sqlCount = " select count(*) as shu, sum(CONVERT(decimal(12,2), xy_order.PayMoney)) as R_Money  from xy_order"
                + " left join xy_users on xy_users.ID=xy_order.UserId where UserId in(select UserID from tg_Spread_Admin where 1=1"
                + " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "') union select '" + id + "')  "
                + wheress + " and PayType like '前台内充%'";


            // The total comes uncached from _engine, while the today figures below come through
            // GetDataSet.
            DataTable dta = _engine.Query(sqlCount);
            count = Convert.ToInt32(dta.Rows[0][0].ToString());

            // Today is DateTime.Now.ToShortDateString() in the current culture, compared with
            // CreateTime as a quoted string. The query text, and so its cache key, changes when
            // the date changes.
            String sqlTCTotal = " select count(*) as shu, sum(CONVERT(decimal(12,2), xy_order.PayMoney)) as R_Money  from xy_order "
                + " left join xy_users on xy_users.ID=xy_order.UserId where UserId in(select UserID from tg_Spread_Admin where 1=1"
                + " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "') union select '" + id + "') "
                + wheress + " and PayType like '前台内充%'"
                 + " and xy_order.CreateTime >= '" + DateTime.Now.ToShortDateString() + "'";

            DataSet ds2 = GetDataSet(sqlTCTotal);


            // huan turns the empty text read from a NULL SUM, when nothing matched, into "0".
            strr[0] = huan(dta.Rows[0][1].ToString());
            strr[2] = huan(ds2.Tables[0].Rows[0][0].ToString());
            strr[3] = huan(ds2.Tables[0].Rows[0][1].ToString());

            return strr;
        }

        //获取显示订单中是的已发充值及提成总金额
        public string[] GetSeachTC_QT(string id, int ji, string dingdan, string account, DateTime? addstart, DateTime? addend, string str_qian, string end_qian, string str_fen, string end_fen, string sta_bili, string end_bili, string gameid, string serverid, int pagesize, int index, out int count)
        {

            string[] ss = new string[6];
            id = Literal(id);
            dingdan = Literal(dingdan);
            account = Literal(account);
            // The money, amount and rate bounds go through Literal rather than Number and are
            // compared as quoted strings.
            str_qian = Literal(str_qian);
            end_qian = Literal(end_qian);
            str_fen = Literal(str_fen);
            end_fen = Literal(end_fen);
            sta_bili = Literal(sta_bili);
            end_bili = Literal(end_bili);
            string where = " 1=1 ";
            // id is dereferenced by ToString here, so a null id throws NullReferenceException. An
            // empty id skips the Spread_ID filter.
            if (!string.IsNullOrEmpty(id.ToString()))
            {
                where = where + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "')";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where = where + " and R_Account like '%" + account + "%'";
            }
            if (addstart != null)
            {
                where += " and datetime >= '" + addstart.Value + "' ";
            }

            if (addend != null)
            {
                where += " and datetime <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {

                where += " and GameID=" + (int.Parse(gameid));

            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {

                where += " and ServerID=" + (int.Parse(serverid));

            }
            if (!string.IsNullOrEmpty(str_qian))
            {
                where = where + " and PayMoney >= '" + str_qian + "'  ";
            }
            if (!string.IsNullOrEmpty(end_qian))
            {
                where = where + " and PayMoney <= '" + end_qian + "'  ";
            }
            if (ji == 1)
            {
                if (!string.IsNullOrEmpty(str_fen))
                {
                    where = where + " and D_Money >= '" + str_fen + "'  ";
                }
                if (!string.IsNullOrEmpty(end_fen))
                {
                    where = where + " and D_Money <= '" + end_fen + "'  ";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(str_fen))
                {
                    where = where + " and D_MoneyEr >= '" + str_fen + "'  ";
                }
                if (!string.IsNullOrEmpty(end_fen))
                {
                    where = where + " and D_MoneyEr <= '" + end_fen + "'  ";
                }
            }
            if (ji == 1)
            {
                if (!string.IsNullOrEmpty(sta_bili))
                {
                    where = where + " and SPro >= '" + sta_bili + "'  ";
                }
                if (!string.IsNullOrEmpty(end_bili))
                {
                    where = where + " and SPro <= '" + end_bili + "'  ";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(sta_bili))
                {
                    where = where + " and SProEr >= '" + sta_bili + "'  ";
                }
                if (!string.IsNullOrEmpty(end_bili))
                {
                    where = where + " and SProEr <= '" + end_bili + "'  ";
                }
            }
            if (!string.IsNullOrEmpty(dingdan))
            {
                where = where + " and dingdan= '" + dingdan + "' ";
            }

            // Column 2 sums PayMoney*SPro/100 and column 3 sums PayMoney*SProEr/100, and the ji
            // check below picks one by position. Example: orders of 200 and 100 with SPro 10 and
            // SProEr 4 give 30.00 and 12.00.
            string sqlCount = "select count(*) as shu, sum(CONVERT(decimal(12,2), aa.PayMoney)) as R_Money, CONVERT(decimal(12,2),sum( aa.PayMoney*aa.SPro/100)) as D_Money, CONVERT(decimal(12,2),sum(aa.PayMoney*aa.SProEr/100))  from ( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa where" + where;

            DataSet ds1 = GetDataSet(sqlCount);

            // This is the same aggregate bounded by today's short date string. Both queries go
            // through GetDataSet, and the text of this one changes with the date.
            string strToday = "select count(*) as shu, sum(CONVERT(decimal(12,2), aa.PayMoney)) as R_Money, CONVERT(decimal(12,2),sum( aa.PayMoney*aa.SPro/100)) as D_Money, CONVERT(decimal(12,2),sum(aa.PayMoney*aa.SProEr/100))  from ( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa where" + where + " and datetime >= '" + DateTime.Now.ToShortDateString() + "'";
            DataSet ds2 = GetDataSet(strToday);



            count = Convert.ToInt32(ds1.Tables[0].Rows[0][0].ToString());

            ss[0] = huan(ds1.Tables[0].Rows[0][1].ToString());
            if (ji == 1)
            {
                ss[1] = huan(ds1.Tables[0].Rows[0][2].ToString());
                ss[4] = huan(ds2.Tables[0].Rows[0][2].ToString());
            }
            else
            {
                ss[1] = huan(ds1.Tables[0].Rows[0][3].ToString());
                ss[4] = huan(ds2.Tables[0].Rows[0][3].ToString());
            }
            ss[2] = huan(ds2.Tables[0].Rows[0][0].ToString());
            ss[3] = huan(ds2.Tables[0].Rows[0][1].ToString());
            return ss;
        }

        /// <summary>
        /// Returns "0" for null or empty and any other text unchanged. It is used on aggregate
        /// cells that read as empty text when SUM had no rows.
        /// </summary>
        public string huan(string aa)
        {
            if (aa == null || aa == "")
            {
                aa = "0";
            }
            return aa;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL string: O'Neil
        /// becomes O''Neil. null stays null and concatenates as empty text.
        /// </summary>
        private static string Literal(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Normalises numeric filter text. null or empty passes through; anything else is parsed as
        /// a decimal with NumberStyles.Number in the invariant culture and printed back
        /// invariantly, so " -1,234.50 " becomes "-1234.50". Non-numeric text throws
        /// FormatException and a value beyond decimal range throws OverflowException, both before
        /// any SQL is built.
        /// </summary>
        private static string Number(string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return decimal.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        //获取显示未充值及提成总金额
        public string[] GetSeachTX_QT(string id, int ji, string dingdan, string account, DateTime? addstart, DateTime? addend, string str_qian, string end_qian, string gameid, string serverid, int pagesize, int index, out int count)
        {

            string[] ss = new string[2];
            decimal sumMoney = 0;
            decimal sumTC = 0;
            id = Literal(id);
            dingdan = Literal(dingdan);
            account = Literal(account);
            str_qian = Literal(str_qian);
            end_qian = Literal(end_qian);
            string where = " 1=1 ";
            if (!string.IsNullOrEmpty(id.ToString()))
            {
                where = where + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "')";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where = where + " and R_Account like '%" + account + "%'";
            }
            if (addstart != null)
            {
                where += " and datetime >= '" + addstart.Value + "' ";
            }

            if (addend != null)
            {
                where += " and datetime <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {

                where += " and GameID=" + (int.Parse(gameid));

            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {

                where += " and ServerID=" + (int.Parse(serverid));

            }
            if (!string.IsNullOrEmpty(str_qian))
            {
                where = where + " and R_Money >= '" + str_qian + "'  ";
            }
            if (!string.IsNullOrEmpty(end_qian))
            {
                where = where + " and R_Money <= '" + end_qian + "'  ";
            }
            if (!string.IsNullOrEmpty(dingdan))
            {
                where = where + " and dingdan= '" + dingdan + "'";
            }
            // pageSize int.MaxValue with page 1 makes the paged GetDatas return every match at
            // offset 0, and count receives the same total.
            IList<com.ixvavia.model.tg_Recharge> list = GetDatas<com.ixvavia.model.tg_Recharge>("tg_Recharge", int.MaxValue, 1, " where " + where, out count);

            if (list.Count > 0)
            {
                sumMoney = list.Sum(k => k.R_Money);
                if (ji == 1)
                {
                    sumTC = list.Sum(k => k.D_Money);
                }
                else
                {
                    sumTC = list.Sum(k => k.D_MoneyEr);
                }
            }
            else
            { sumMoney = 0; sumTC = 0; }


            ss[0] = sumMoney.ToString("F2");
            ss[1] = sumTC.ToString("F2");


            return ss;
        }

        /// <summary>
        /// Aggregates xy_order joined to the highest-id tg_Recharge row per dingdan for the
        /// Spread_IDs whose yiji_id is id, optionally narrowed by UserName, with the same bounds as
        /// re_Seach. It returns [0] total PayMoney, [1] total PayMoney*SProEr/100, [2] today's
        /// count, [3] today's PayMoney and [4] today's SProEr amount. count is the all-dates match
        /// count.
        /// </summary>
        public string[] re_GetSeachTC_QT(string id,
           string zihao, string account, string dingdan, string sta_ren, string end_ren, string sta_fen, string end_fen, string sta_qian, string end_qian, DateTime? addstart, DateTime? addend, string gameid, string serverid,  int pagesize, int index, out int count)
        {

            string[] ss = new string[5];
            id = Literal(id);
            zihao = Literal(zihao);
            account = Literal(account);
            dingdan = Literal(dingdan);
            sta_ren = Number(sta_ren);
            end_ren = Number(end_ren);
            sta_fen = Number(sta_fen);
            end_fen = Number(end_fen);
            sta_qian = Number(sta_qian);
            end_qian = Number(end_qian);
            string where = " 1=1 ";
            if (string.IsNullOrEmpty(zihao))
            {
                where = where + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "')";
            }
            else
            {
                where = where + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "' and UserName like '%" + zihao + "%')";
            }
            if (!string.IsNullOrEmpty(sta_qian))
            {
                where = where + " and R_Money>=" + sta_qian;
            }
            if (!string.IsNullOrEmpty(end_qian))
            {
                where = where + " and R_Money<=" + end_qian;
            }
            if (!string.IsNullOrEmpty(sta_ren))
            {
                where = where + " and D_MoneyEr>=" + sta_ren;
            }
            if (!string.IsNullOrEmpty(end_ren))
            {
                where = where + " and D_MoneyEr<=" + end_ren;
            }
            if (!string.IsNullOrEmpty(sta_fen))
            {
                where = where + " and SProEr>=" + sta_fen;
            }
            if (!string.IsNullOrEmpty(end_fen))
            {
                where = where + " and SProEr<=" + end_fen;
            }
            if (!string.IsNullOrEmpty(account))
            {
                where = where + " and R_Account like '%" + account + "%'  ";
            }
            
            if (addstart != null)
            {
                where += " and datetime >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {
                where += " and datetime <= '" + addend.Value + "' ";
            }
            // The game and server bounds are qualified with xy_order, because both joined tables
            // have GameID and ServerID columns.
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {

                where += " and xy_order.GameID=" + (int.Parse(gameid));

            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {

                where += " and xy_order.ServerID=" + (int.Parse(serverid));

            }
            if (!string.IsNullOrEmpty(dingdan))
            {
                where = where + " and dingdan= '" + dingdan + "' ";
            }

            // The join starts from xy_order, but the Spread_ID clause in where tests a tg_Recharge
            // column, so orders without a matching tg_Recharge row are left out.
            string sqlCount = "select count(*) as shu, sum(CONVERT(decimal(12,2), xy_order.PayMoney)) as R_Money, CONVERT(decimal(12,2),sum( xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money, CONVERT(decimal(12,2),sum(xy_order.PayMoney*tg_Recharge.SProEr/100))  from xy_order left join (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge on tg_Recharge.dingdan=xy_order.OrderId  where " + where;

            DataSet ds1 = GetDataSet(sqlCount);

            string strToday = "select count(*) as shu, sum(CONVERT(decimal(12,2), xy_order.PayMoney)) as R_Money, CONVERT(decimal(12,2),sum( xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money, CONVERT(decimal(12,2),sum(xy_order.PayMoney*tg_Recharge.SProEr/100))  from xy_order left join (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge on tg_Recharge.dingdan=xy_order.OrderId  where " + where + " and datetime >= '" + DateTime.Now.ToShortDateString() + "'";
            DataSet ds2 = GetDataSet(strToday);


            count = Convert.ToInt32(ds1.Tables[0].Rows[0][0].ToString());

            ss[0] = huan(ds1.Tables[0].Rows[0][1].ToString());
            ss[1] = huan(ds1.Tables[0].Rows[0][3].ToString());
            ss[2] = huan(ds2.Tables[0].Rows[0][0].ToString());
            ss[3] = huan(ds2.Tables[0].Rows[0][1].ToString());
            ss[4] = huan(ds2.Tables[0].Rows[0][3].ToString());
            return ss;
        }


        //获取可分配充值总额
        public DataSet getdataSource()
        {
            DataSet ds = GetDataSet("select * from  dbo.tg_Recharge_Bl ");
            ds.Tables[0].Columns.Add("Count");
            ds.Tables[0].Columns.Add("SumMoney");
            ds.Tables[0].Columns.Add("SumTC");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                    string ss = "select(select COUNT (*)from dbo.tg_Spread_Admin where SpreadID='" + ds.Tables[0].Rows[i]["userid"] + "')Count,isnull((select SUM(R_Money) from dbo.tg_Recharge where Spread_ID='" + ds.Tables[0].Rows[i]["userid"] + "'),0)sumMoney";
                    DataSet ds1 = GetDataSet(ss);
                    ds.Tables[0].Rows[i]["Count"] = ds1.Tables[0].Rows[0]["Count"].ToString();
                    ds.Tables[0].Rows[i]["SumMoney"] = ds1.Tables[0].Rows[0]["sumMoney"].ToString();
                    ds.Tables[0].Rows[i]["SumTC"] = Convert.ToDecimal(ds1.Tables[0].Rows[0]["sumMoney"].ToString()) * (Convert.ToDecimal(ds.Tables[0].Rows[i]["fcbl"]) / 100);
            }

            return ds;
        }

        public string[] getQianSource(string chuan, int ji)
        {

            string[] ss = new string[2];
            decimal sumMoney = 0;
            decimal sumTC = 0;
          
            // Totals the highest-id tg_Recharge row per dingdan for users whose xy_user_fields sui
            // matches chuan. An aggregate without GROUP BY returns a single row, and isnull makes
            // its cells 0 when nothing matches.
            DataSet ds = GetDataSet("select isnull( sum(R_Money),0),isnull(sum(D_Money),0),isnull(sum(D_MoneyEr),0) from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge where Userid in( select UserId from xy_user_fields where sui='" + Literal(chuan) + "')");
            if (ds.Tables[0].Rows.Count > 0)
            {
                sumMoney = Convert.ToDecimal(ds.Tables[0].Rows[0][0].ToString());
                // ji 1 reports the D_Money sum and any other ji the D_MoneyEr sum; both results
                // are formatted with F2.
                if (ji == 1)
                {
                    sumTC = Convert.ToDecimal(ds.Tables[0].Rows[0][1].ToString());
                }
                else
                {
                    sumTC = Convert.ToDecimal(ds.Tables[0].Rows[0][2].ToString());
                }
            }
            else
            { sumMoney = 0; sumTC = 0; }

            ss[0] = sumMoney.ToString("F2");
            ss[1] = sumTC.ToString("F2");
            return ss;
        }


        //查找该推广员下所有的差值
        public string[] chazhi(string ids ,int ji)
        {
            string[] ss = new string[9];
            ids = Literal(ids);
            string where = "";
            DataSet db;
            if (ji == 1)
            {
                where = @"select (select count(*) from tg_Spread_Admin where SpreadID='"+ids+ "' "
                  + "or SpreadID in(select Spread_ID from tg_SpreadUser where yiji_id='" + ids + "')) renshu,"
                 + "(select count(*) from tg_SpreadUser where yiji_id='" + ids + "')tuiguang,"
                 + "(select COUNT(*) from tg_Spread_Admin where SpreadID in(select Spread_ID from tg_SpreadUser where yiji_id='" + ids + "')) zizhuce, "
                 + "(select CONVERT(decimal(12,2),sum( aa.PayMoney)) as chongzhishu from ( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa where 1=1 " + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + ids + "'  union select '" + ids + "') )"
                    + ""
                + " chongzhishu,(select fcbl from tg_Recharge_Bl where userid='" + ids + "') fencheng,"
                + "(select CONVERT(decimal(12,2),sum( aa.PayMoney*aa.SPro/100)) as chongzhishu from ( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa where 1=1 " + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + ids + "'  union select '" + ids + "') )"
                 + " tixianzong,(isnull((select SUM (ApplyMoney)  from  tg_SpreadUserDeil where IsSH=1 and UserID='" + ids + "'),0)) tixian,"
                  + "(isnull((select SUM(ApplyMoney) from dbo.tg_SpreadUserDeil where IsSH=0 and UserID='" + ids + "'),0)) tishengqing,"
                  + "(isnull((select SUM (R_Money) from tg_Recharge where Spread_ID in(select Spread_ID from tg_SpreadUser where yiji_id='" + ids + "')),0)) zichong";
            }
            else
            {
                where = @"select (select count(*) from tg_Spread_Admin where SpreadID='" + ids + "' "
                + ") renshu,"
                                 + "(0)tuiguang,"
                 + "(0) zizhuce, "
                 + "(select CONVERT(decimal(12,2),sum( aa.PayMoney)) as chongzhishu from ( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa where 1=1 " + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + ids + "'  union select '" + ids + "') )"
                    + ""
                + " chongzhishu,(select fcbler from tg_Recharge_Bl where userid='" + ids + "') fencheng,"
                + "(select CONVERT(decimal(12,2),sum( aa.PayMoney*aa.SProEr/100)) as chongzhishu from ( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa where 1=1 " + " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + ids + "'  union select '" + ids + "') )"
                 + " tixianzong,(isnull((select SUM (ApplyMoney)  from  tg_SpreadUserDeil where IsSH=1 and UserID='" + ids + "'),0)) tixian,"
                  + "(isnull((select SUM(ApplyMoney) from dbo.tg_SpreadUserDeil where IsSH=0 and UserID='" + ids + "'),0)) tishengqing,"
                  + "(0) zichong";
            }
            // XY.Cache.Clear is called before GetDataSet looks up the key for this query.
            XY.Cache.Clear();
            db = GetDataSet(where);
            // The column positions are 0 renshu, 1 tuiguang, 2 zizhuce, 3 chongzhishu, 4 fencheng,
            // 5 tixianzong, 6 tixian, 7 tishengqing and 8 zichong. Columns 5 to 7 pass through
            // huan so that an empty sum becomes "0" before the subtraction below.
            string total = db.Tables[0].Rows[0][5].ToString();
            total = huan(total);
            string withdrawn = db.Tables[0].Rows[0][6].ToString();
            withdrawn = huan(withdrawn);
            string pending = db.Tables[0].Rows[0][7].ToString();
            pending = huan(pending);
            ss[0] = db.Tables[0].Rows[0][0].ToString();
            ss[1] = db.Tables[0].Rows[0][1].ToString();
            ss[2] = db.Tables[0].Rows[0][2].ToString();
            ss[3] = db.Tables[0].Rows[0][3].ToString();
            ss[4] = db.Tables[0].Rows[0][5].ToString();
            // ss[5] is column 5 minus columns 6 and 7, so 300 - 120 - 50 gives 130. ss[4] carries
            // column 5 unchanged, and ss[6] to ss[8] carry columns 6 to 8 without huan.
            ss[5] = (Convert.ToDouble(total) - Convert.ToDouble(withdrawn) - Convert.ToDouble(pending)).ToString();
            ss[6] = db.Tables[0].Rows[0][6].ToString();
            ss[7] = db.Tables[0].Rows[0][7].ToString();
            ss[8] = db.Tables[0].Rows[0][8].ToString();
         

            return ss;

        }


        public IList<com.ixvavia.model.tg_Recharge> GetSeachQian(string sui, int pagesize, int index, out int count)
        {
            // Pages the highest-id tg_Recharge row per dingdan for users whose sui matches,
            // through a derived table aliased b. whereAndOrderby is empty, so the numbered query
            // has no where of its own.
            return GetDatas<com.ixvavia.model.tg_Recharge>("(select * from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge  where Userid in( select UserId from xy_user_fields where sui='" + Literal(sui) + "') ) b", pagesize, index, "", out count);

        }

        /// <summary>
        /// Returns "1" when tg_Recharge has any row with this dingdan and "0" otherwise. The lookup
        /// goes through GetDataSet, keyed on this exact text.
        /// </summary>
        public string GetDingdan(string dingdan)
        {
            DataSet ds = GetDataSet("select * from  dbo.tg_Recharge where dingdan='"+Literal(dingdan)+"'");

            if (ds.Tables[0].Rows.Count > 0)
            {
                return "1";
            }
            else
            {
                return "0";
            }


        }
        #endregion

        /// <summary>
        /// Created by Engine.CreateEngine() when the instance is constructed. Every method here
        /// reaches the database through it.
        /// </summary>
        private readonly IDataBase _engine = Engine.CreateEngine();

        /// <summary>
        /// The body is empty. The _engine field initializer runs before it.
        /// </summary>
        public tg_Recharge()
        {
        }

    }
}
