/*
 * Builds and runs SQL Server statements for order rows by reading the public properties of entity
 * objects through reflection. UpdateX and Append turn an object into UPDATE or INSERT text, using
 * AppendSpr to decide which values are quoted, and DataTableToList maps query rows back onto new
 * objects by matching column names to property names. The GetDatas overloads run a query through
 * an IDataBase from engine.EngineFactory and store the mapped list, plus the row count for the
 * paged form, in XY.Cache under a key taken from XY.MD5 of the SQL text. A repeated identical SQL
 * string is then answered from XY.Cache without querying. The cf_order methods assemble WHERE
 * fragments from their filter arguments and feed them into these helpers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Data;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using System.Collections;

namespace com.ixvavia.database
{
    /// <summary>
    /// The class has no fields, and each public method obtains its own IDataBase from
    /// engine.EngineFactory.CreateEngine(), so an instance carries no state between calls.
    /// </summary>
    public class CfOrder
    {
        #region 操作方法
        /// <summary>
        /// Produces "update &lt;T name&gt; set [Prop] = value,... where ID = &lt;id&gt;" from T's
        /// public properties. The property named ID (in any letter case) supplies the WHERE clause
        /// instead of a SET item. Null-valued properties are left out, so their columns keep their
        /// stored values. Example: {ID=5, Name="O'Neil", Qty=3, Paid=true} gives SET items [Name] =
        /// 'O''Neil', [Qty] = 3 and [Paid] = 1, followed by where ID = 5.
        /// </summary>
        private string UpdateX<T>(T entity)
        {
            // The table name and property list come from the compile-time type T. Append instead
            // uses entity.GetType(), so the two differ when a derived object is passed as its base
            // type.
            Type type = typeof(T);

            string sql = "update " + type.Name + " set ";
            string str = " ";

            string idVal = "";

            PropertyInfo[] properties = type.GetProperties();

            foreach (PropertyInfo info2 in properties)
            {
                // The ID value is concatenated unquoted after "ID = ". If the type has no ID
                // property, idVal stays empty and the statement has no where clause.
                if (info2.Name.ToUpper() == "ID")
                {
                    idVal = " where ID = " + info2.GetValue(entity, null);
                    continue;
                }

                object obj2 = new object();
                obj2 = info2.GetValue(entity, null);

                // A null value produces no SET item, so an update cannot write NULL into a column.
                if (obj2 == null)
                    continue;

                // Booleans become the numbers 1 or 0. Because AppendSpr returns false for Boolean,
                // they are written without quotes.
                if (info2.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(obj2))
                    {
                        obj2 = 1;
                    }
                    else
                    {
                        obj2 = 0;
                    }
                }

                // Quoted values have each single quote doubled so that the text stays inside one
                // SQL literal. Unquoted numeric values are concatenated through their ToString()
                // text.
                if (AppendSpr(info2.PropertyType))
                {
                    str += "[" + info2.Name + "] = '" + obj2.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    str += "[" + info2.Name + "] = " + obj2;
                }
                str += ",";
            }

            // This drops the trailing comma after the last SET item. If there are no SET items, it
            // removes only the initial space, which leaves an empty SET list.
            str = str.Remove(str.Length - 1, 1);
            sql = sql + str + idVal;
            return sql;

        }

        /// <summary>
        /// 字段类型判断,决定是否加单引号
        /// </summary>
        /// <param name="type">数据类型</param>
        private bool AppendSpr(Type type)
        {
            // The switch tests Type.Name, which is the CLR name, such as Int32, Decimal, Double or
            // Boolean. Nullable<int> reports "Nullable`1", and float reports "Single", so both
            // fall to default and are quoted, as are String, DateTime and Guid.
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

        /// <summary>
        /// Builds "insert into &lt;type name&gt; ([Col],...)VALUES(v,...) ; SELECT
        /// SCOPE_IDENTITY()". Every public property except ID becomes a column, and a null value
        /// becomes the NULL keyword. Example: {ID=0, Name="a", Qty=2} gives "insert into X
        /// ([Name],[Qty])VALUES('a',2) ; SELECT SCOPE_IDENTITY()", where X is the entity's type
        /// name.
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbValues = new StringBuilder();
            string typeStr = entity.GetType().Name;
            string sql = "insert into " + typeStr + " (";

            PropertyInfo[] properties = entity.GetType().GetProperties();

            foreach (PropertyInfo propertyInfo in properties)
            {
                string name = propertyInfo.Name;
                // ID is left out of the column list so that the table supplies its value. The
                // SELECT SCOPE_IDENTITY() appended at the end reads that value back in the same
                // batch.
                if (name.ToUpper() == "ID")
                {
                    continue;
                }
                object value = propertyInfo.GetValue(entity, null);

                // The column name is appended before the null check, so each column gets exactly
                // one value, either NULL or a literal, and the two lists stay aligned.
                sb.Append("[" + name + "],");

                if (value == null)
                {
                    sbValues.Append("NULL,");
                    continue;
                }

                #region 获取值
                // This compares the value's text with "TRUE". For a bool property that gives the
                // same 1 or 0 as the Convert.ToBoolean test in UpdateX.
                if (propertyInfo.PropertyType.Name == "Boolean")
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
                #endregion
                if (AppendSpr(propertyInfo.PropertyType))
                {
                    sbValues.Append("'" + value.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    sbValues.Append(value + ",");
                }
            }

            // This strips the trailing comma. If ID is the only property, the builder is empty,
            // and Substring(0, -1) throws ArgumentOutOfRangeException.
            string str = sb.ToString();
            str = str.Substring(0, str.Length - 1);
            sql += str;
            sql += ")VALUES(";

            str = sbValues.ToString();
            str = str.Substring(0, str.Length - 1);
            sql += str + ")";

            return sql + " ; SELECT SCOPE_IDENTITY()";
        }

        /// <summary>
        /// 增加
        /// </summary>
        public long Add<T>(T item) where T : IModelContext
        {
            // Returns whatever db.Append yields for the INSERT batch, whose final statement
            // selects SCOPE_IDENTITY().
            IDataBase db = engine.EngineFactory.CreateEngine();
            string sql = this.Append<T>(item);
            return db.Append(sql);
        }

        /// <summary>
        /// Creates one T per row and sets every public property from the column with the same name.
        /// DataRow's name indexer throws ArgumentException when a column is missing, so every query
        /// mapped here must return a column for each property; extra columns are ignored.
        /// Non-Boolean values are passed through with no conversion, so the column's CLR type must
        /// match the property type; for example, an int column into a long property throws
        /// ArgumentException.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table)
        {
            Type type = typeof(T);
            //当前的程序集
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                // Activator.CreateInstance<T>() requires T to have a public parameterless
                // constructor.
                T local = System.Activator.CreateInstance<T>();

                T entity = (T)local;
                PropertyInfo[] properties = entity.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo in properties)
                {
                    string name = propertyInfo.Name;
                    // Boolean properties are false only when the column text is "0" or "False".
                    // Any other text counts as true, and that includes DBNull, whose ToString() is
                    // empty.
                    if (propertyInfo.PropertyType.Name == "Boolean")
                    {
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                        {
                            propertyInfo.SetValue(entity, false, null);
                        }
                        else
                        {
                            propertyInfo.SetValue(entity, true, null);
                        }
                    }
                    else
                    {
                        // DBNull is mapped to a null argument for SetValue rather than passed
                        // through as a DBNull object.
                        if (row.IsNull(name))
                        {
                            propertyInfo.SetValue(entity, null, null);
                        }
                        else
                        {
                            propertyInfo.SetValue(entity, row[name], null);
                        }
                    }
                }
                list.Add(entity);
            }
            return list;
        }

        /// <summary>
        /// 获取自定义sql查询结果
        /// </summary>
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Pages by numbering rows with ROW_NUMBER ordered by ID descending, then taking the
            // top pageSize rows whose number exceeds pageSize*(pageIndex-1). Example: pageSize 15
            // and pageIndex 3 return rows 31 to 45. Because the order is always by ID, the source
            // named in tableName must have an ID column. whereAndOrderby is placed after the FROM
            // in both the page query and the count query, so it must be valid in both.
            IDataBase db = engine.EngineFactory.CreateEngine();
            // A zero or negative pageIndex is treated as page 1, which keeps the row offset from
            // going negative.
            if (pageIndex <= 0)
                pageIndex = 1;

            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            // The page is stored under the key XY.MD5 returns for the full page SQL, and the total
            // under that key plus "_count". Different filters, page sizes or pages therefore get
            // separate entries.
            string transStr = XY.MD5(sql);
            string countTrans = transStr + "_count";

            // On a hit, neither query runs. Rows written after the entry was added are not seen
            // while it remains in XY.Cache.
            object objStr = XY.Cache.Get(transStr);
            if (objStr == null)
            {
                string countSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);


                DataTable dt = db.Query(sql);
                DataTable dtTotal = db.Query(countSql);
                try
                {
                    // If reading the first cell fails for any reason, such as no rows or a
                    // non-numeric value, the count becomes 0.
                    count = Convert.ToInt32(dtTotal.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }

                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(transStr, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countTrans, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                object countStr = XY.Cache.Get(countTrans);
                // The count is read from its own entry. If XY.Cache.Get returns null here,
                // Convert.ToInt32(null) gives 0 while the list is still returned.
                count = Convert.ToInt32(countStr);
                return (IList<T>)objStr;
            }

        }

        public IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            IDataBase db = engine.EngineFactory.CreateEngine();

            // The key depends only on the SQL text. If the same SQL is requested with a different
            // T, the stored list of the other type is found and the cast below throws
            // InvalidCastException.
            string transStr = XY.MD5(sql);
            object objStr = XY.Cache.Get(transStr);
            if (objStr == null)
            {
                DataTable dt = db.Query(sql);
                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(transStr, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                return (List<T>)objStr;
            }
        }

        internal static long FindItemId<T>(T item)
        {
            // The result is -2 when the type has no ID property. A null ID value converts to 0.
            long itemId = -2L;
            PropertyInfo[] properties = item.GetType().GetProperties();
            foreach (PropertyInfo propertyInfo in properties)
            {
                string str = propertyInfo.Name;
                if (str.ToUpper() != "ID")
                {
                    continue;
                }
                object obj2 = propertyInfo.GetValue(item, null);
                itemId = Convert.ToInt64(obj2);
                break;
            }
            return itemId;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public long Update<T>(T item) where T : IModelContext
        {
            // Returns the entity's ID when db.Update reports at least one affected row, and -1
            // otherwise.
            IDataBase db = engine.EngineFactory.CreateEngine();
            string sql = this.UpdateX<T>(item);
            int num = db.Update(sql);
            long itemId = FindItemId<T>(item);
            if (num > 0)
            {
                return itemId;
            }
            return -1L;
        } 
        #endregion

        //------------------------------------------------------------操作方法定义完成------------------------------------------

        private static string Esc(string value)
        {
            // Doubles single quotes so that the value fits inside a '...' literal. Null stays
            // null, and concatenating null adds nothing, so Esc(null) yields the empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }


        public cf_order GetMore(int id)
        {
            // The int id is concatenated directly. The query goes through the cached GetDatas, and
            // the first row is returned, or null when there is none.
            IList<cf_order> ls = GetDatas<cf_order>("select * from cf_order where ID=" + id);
            if(ls.Count>0)
                return ls[0];
            return null;
        }

        public DataTable fangshi()
        {
            IDataBase db = engine.EngineFactory.CreateEngine();
            // Lists each distinct non-null fangshi value once through GROUP BY. This query
            // bypasses XY.Cache.
            DataTable dt = db.Query("select fangshi from cf_order where fangshi is not null group by fangshi ");
            
            return dt;
        }

        public IList<cf_order> GetAllOrder(int pageSize, int pageIndex, out int count)
        {
            // An empty filter pages over all cf_order rows, newest ID first.
            return GetDatas<cf_order>("cf_order",pageSize,pageIndex,"",out count);
        }

        public IList<cf_order> GetTiaoJianOrder(int pageSize, int pageIndex,string tianjian, out int count,out string csStr)
        {
            // Sums PayMoney into wj, cz and wc for three labels derived from payresult and
            // paygameresult. Both equal to '是' gives '已完结'. Neither equal gives '未充值'. Only
            // payresult equal gives '已充值'. Rows where only paygameresult is '是', or where either
            // column is NULL, get no label and count in no sum. tianjian filters the derived
            // table, so conditions on paygameresult see the labels rather than the stored values.
            string strSql = string.Format(@" select isnull(CONVERT(decimal(18,2),SUM( case when paygameresult ='已完结' then cf_order.PayMoney  end )),0) as wj,  isnull(CONVERT(decimal(18,2),SUM( case when paygameresult ='已充值' then cf_order.PayMoney  end )),0) as cz ,  isnull(CONVERT(decimal(18,2),SUM( case when paygameresult ='未充值' then cf_order.PayMoney  end )),0) as wc from (select  ID,PayOrderId,OrderId,State,SendCount,case when paygameresult='是' and payresult='是' then '已完结' when paygameresult!='是' and payresult!='是' then '未充值' when paygameresult!='是' and payresult='是' then '已充值' end as paygameresult,PayMoney,mNumber,PayDate,EndOff,PayResult,PayUid,SendTo,GameMoney,game,server,OrderTime,fangshi from cf_order)cf_order {0}",tianjian);
            IDataBase db = engine.EngineFactory.CreateEngine();
            DataTable dt = db.Query(strSql);
            // The SELECT has only aggregates and no GROUP BY, so SQL Server returns one row even
            // when nothing matches; ISNULL then makes each sum 0.
            if (dt.Rows.Count > 0)
            {
                // The first figure in csStr is wj+cz. For example, wj 10.00 and cz 5.50 give
                // 15.50; wc is shown separately.
                decimal bMoney = Convert.ToDecimal(dt.Rows[0]["wj"].ToString()) + Convert.ToDecimal(dt.Rows[0]["cz"].ToString());
                csStr = string.Format("总金额:{0}元,完结 {1} 元,未充值: {2} 元",bMoney,dt.Rows[0]["wj"],dt.Rows[0]["wc"]);
            }
            else
            {
                csStr = "";
            }
            // Passes the same derived table as tableName, so paging and the total count run
            // against the labelled rows under the same tianjian filter.
            return GetDatas<cf_order>("(select  ID,PayOrderId,OrderId,State,SendCount,case when paygameresult='是' and payresult='是' then '已完结' when paygameresult!='是' and payresult!='是' then '未充值' when paygameresult!='是' and payresult='是' then '已充值' end as paygameresult,PayMoney,mNumber,PayDate,EndOff,PayResult,PayUid,SendTo,GameMoney,game,server,OrderTime,fangshi from cf_order)cf_order", pageSize, pageIndex, tianjian, out count);   
        }


        /// <summary>
        /// The filter always starts with "where mNumber = ...", so every later condition can begin
        /// with "and". Each other argument adds a condition only when it carries a value. The page
        /// size is fixed at 15 in the SQL below.
        /// </summary>
        public IList<cf_order> GetOrder(string fangshi,int uid,string msId,DateTime? start,DateTime? end,DateTime? dstart, DateTime? dend, string game,string server, string orderID,string wj,int p,int pageIndex, out int count,out string msg)
        {
            count = 0;
            msg = "";
            string tianjian = "  where mNumber = '" + Esc(msId) + "' ";
            if (start.HasValue)
            {
                // The DateTime is inserted as its ToString() text inside quotes. DATEDIFF by DAY
                // >= 0 keeps rows on or after start's calendar day, whatever the time of day.
                tianjian += " and DATEDIFF(DAY,'" + start.Value+ "',PayDate)>=0";
            }
            if (end.HasValue)
            {
                // DATEDIFF <= 0 keeps rows up to and including the whole calendar day of end.
                tianjian += " and DATEDIFF(DAY,'" + end.Value + "',PayDate)<=0";
            }

            if (dstart.HasValue)
            {
                tianjian += " and DATEDIFF(DAY,'" + dstart.Value + "',OrderTime)>=0";
            }
            if (dend.HasValue)
            {
                tianjian += " and DATEDIFF(DAY,'" + dend.Value + "',OrderTime)<=0";
            }
            // Both "all" and "" mean no fangshi filter. A null fangshi passes both tests and adds
            // fangshi = ''.
            if(fangshi!="all" && fangshi!="")
            {
                tianjian += " and fangshi = '"+Esc(fangshi)+"'";
            }
            // The order id is matched as a substring through LIKE '%...%'.
            if (!string.IsNullOrEmpty(orderID))
            {
                tianjian += " and OrderId like '%" + Esc(orderID) + "%'";
            }
            // The values "-1", "", and "0" all mean no game filter. Otherwise the game's name is
            // looked up by ID in xy_games.
            if (game !="-1" && game !="" && game!="0")
            {
                tianjian += " and game in (select name from xy_games where ID='"+Esc(game)+"')";
            }
            
            if (server != "-1" && server != "" && server != "0")
            {
                tianjian += " and server in (select name from cynelios where ID='" + Esc(server) + "')";
            }

            // A uid of 0 means no merchant filter. Otherwise PayUid must be among the uid values
            // of cf_postuser rows whose mac equals that merchant's mNumber.
            if (uid != 0)
            {
                tianjian += " and PayUid in (select uid from cf_merchants left join cf_postuser on cf_merchants.mNumber=cf_postuser.mac where cf_merchants.ID=" + uid + " )";
            }
            // wj values "1", "2" and "3" select the same three result combinations that the CASE
            // below labels. Any other value adds no condition.
            if (wj == "1")
            {
                tianjian += " and PayGameResult='是' and PayResult='是'";
            }
            if (wj == "2")
            {
                tianjian += " and PayGameResult!='是' and PayResult!='是' ";
            }
            if (wj == "3")
            {
                tianjian += " and PayGameResult!='是' and PayResult='是' ";
            }

            // Here pageIndex is not clamped. pageIndex 0 gives row > 15*(0-1) = -15, so it returns
            // rows 1 to 15, the same as page 1.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by id desc) as row,ID,PayOrderId,OrderId,State,SendCount,EndOff,PayMoney,mNumber,PayDate, case when PayResult='是' and PayGameResult='是' then '已完结'  when PayResult='是' and PayGameResult!='是' then '已充值'  when PayResult!='是' and PayGameResult!='是' then '未充值'  end as PayGameResult,PayResult,PayUid,SendTo,GameMoney,game,server,OrderTime,fangshi from cf_order {1})a where a.row >( {2} * ({3}-1))",15, tianjian, 15, pageIndex);
            // Only the page list is cached. The count and totals below are queried on every call.
            IList<cf_order> ls = GetDatas<cf_order>(sql);
            string countSql = string.Format("select count(*) from cf_order {0}", tianjian);
            IDataBase db = engine.EngineFactory.CreateEngine();
            DataTable dt = db.Query(countSql);
            try
            {
                count = Convert.ToInt32(dt.Rows[0][0]);
            }
            catch
            {
                count = 0;
            }

            // Appending "and PayResult='是'" is valid because tianjian always begins with where.
            // The three columns are the row count, total PayMoney and total GameMoney, with ISNULL
            // turning an empty sum into 0.
            DataTable dt1 = db.Query("select count(*),CONVERT(decimal(18,2),isnull(SUM(PayMoney),0)),CONVERT(decimal(18,2),isnull(SUM(GameMoney),0)) from cf_order " + tianjian +" and PayResult='是'");
            try
            {
                // The summary uses &nbsp; separators, so it is meant to be rendered as HTML.
                msg = "充值总条数："+dt1.Rows[0][0] + "&nbsp;&nbsp;充值总金额："+dt1.Rows[0][1]+"元 &nbsp;&nbsp; 到游戏金额:"+dt1.Rows[0][2]+" 元 ";
            }
            catch
            {
                msg = "";
            }
            return ls;
        }

        public IList<cf_order> GetOrder( int pageSize, int pageIndex, out int count,string LogNumber)
        {
            // Pages over cf_order rows whose mNumber equals LogNumber, newest ID first.
            return GetDatas<cf_order>("cf_order", pageSize, pageIndex," where mNumber='"+Esc(LogNumber)+"' ", out count);
        }

        public cf_order GetMore(string oid,string mac)
        {
            // Returns the first row matching both OrderId and mNumber, or null when none matches.
            // The result is cached like the other GetDatas calls.
            IList<cf_order> ls = GetDatas<cf_order>("select top 1 * from cf_order where OrderId='" + Esc(oid) + "' and mNumber='"+Esc(mac)+"'");
            if (ls.Count > 0)
                return ls[0];
            return null;
        }


        public IList<cf_order> GetSendOrder(int count, int maxSend)
        {
            // Selects up to count rows that have EndOff 0, SendCount below maxSend, and both
            // results equal to '是'. There is no ORDER BY, so which rows are returned is left to
            // SQL Server. This query bypasses XY.Cache, so each call reads current rows.
            string strSql = string.Format("select top {0} * from cf_order where EndOff=0 and SendCount<{1} and PayResult='{2}' and PayGameResult='{3}'",count,maxSend,"是","是");
            IDataBase db = engine.EngineFactory.CreateEngine();
            return DataTableToList<cf_order>(db.Query(strSql)); 
        }
    }
}
