/*
 * Reads and writes product data by building SQL text, running it through one database engine and
 * mapping the returned DataTable rows onto model objects by reflection. The cached readers key an
 * XY.Cache entry on the MD5 of the final SQL text and keep it for 30 minutes, so identical text
 * inside that span skips the query. The paged readers wrap the filter in a ROW_NUMBER subquery and
 * run a second count(*) query that returns through the out parameter. Update and delete calls go
 * straight to the engine and leave cache entries in place. Caller strings pass through Escape or
 * SafeIdList before they are joined into SQL.
 */
using System;
using System.Collections.Generic;
using com.ixvavia.DB.Interface;
using System.Data.SqlClient;
using System.Data;
using com.ixvavia.engine;
using com.ixvavia.model;
using System.Reflection;
using System.Text.RegularExpressions;
namespace com.ixvavia.database {
  public class product : General {
    /// <summary>
    /// Created once per product instance and shared by every query, update and delete below.
    /// </summary>
    private IDataBase _engine = EngineFactory.CreateEngine ();
    /// <summary>
    /// On a miss the list is built and cached; on a hit the stored object is cast to List&lt;T&gt;.
    /// The key ignores T and the calling method, so the same SQL text cached by GetDataTable or
    /// GetObject would make this cast throw.
    /// </summary>
    public virtual IList<T> GetDatasMar<T> (string sql) where T : IModelContext {
      string id = XY.MD5 (sql);
      object obj = XY.Cache.Get (id);
      if (obj == null) {
        DataTable ds = this._engine.Query (sql);
        IList<T> results = DataTableToList<T> (ds);
        XY.Cache.Add (id, results, new System.TimeSpan (00, 30, 00));
        return results;
      }
      return (List<T>)obj;
    }
    /// <summary>
    /// Caches the whole DataTable under the MD5 of the SQL, the same key scheme the list readers
    /// use.
    /// </summary>
    public virtual DataTable GetDataTable (string sql) {
      string id = XY.MD5 (sql);
      object obj = XY.Cache.Get (id);
      if (obj == null) {
        DataTable ds = this._engine.Query (sql);
        XY.Cache.Add (id, ds, new System.TimeSpan (00, 30, 00));
        try {
          return ds;
        } catch {
          return null;
        }
      } else {
        try {
          return (DataTable)obj;
        } catch {
          return null;
        }
      }
    }
    /// <summary>
    /// Each row becomes a new T created by full type name, so T needs a public parameterless
    /// constructor. Every public property of T must have a column of the same name, since dr[name]
    /// throws for a missing column.
    /// </summary>
    internal IList<T> DataTableToList<T> (DataTable table)
    where T : class {
      Type typeinfo = typeof (T);
      Assembly asm = Assembly.GetAssembly (typeinfo);
      IList<T> results = new List<T>();
      object obj;
      T model;
      PropertyInfo[] pinfo;
      string name;
      foreach (DataRow dr in table.Rows) {
        obj = asm.CreateInstance (typeinfo.FullName);
        model = (T)obj;
        pinfo = model.GetType().GetProperties();
        foreach (PropertyInfo field in pinfo) {
          name = field.Name;
          // Compared by type name, so a nullable bool ("Nullable`1") takes the general branch
          // below.
          if (field.PropertyType.Name == "Boolean") {
            // A bit column arrives as True or False, so "False" upper-cased matches; "0" covers
            // numeric flags. DBNull gives an empty string and ends up true.
            if (dr[name].ToString ().ToUpper () == "0" || dr[name].ToString ().ToUpper () == "FALSE") {
              field.SetValue (model, false, null);
            } else {
              field.SetValue (model, true, null);
            }
          } else {
            // DBNull becomes null, which a non-nullable value-type property cannot take; other
            // values are set unconverted, so the column type must match the property type.
            if (dr.IsNull (name)) {
              field.SetValue (model, null, null);
            } else {
              field.SetValue (model, dr[name], null);
            }
          }
        }
        results.Add (model);
      }
      return results;
    }
    /// <summary>
    /// Returns the first column of the first row. An empty result returns null and caches nothing,
    /// so that query runs again on every call.
    /// </summary>
    public virtual object GetObject (string sql){
        string id = XY.MD5 (sql);
        object obj = XY.Cache.Get (id);
        if (obj == null){
          DataTable ds = this._engine.Query (sql);
          if (ds.Rows.Count==0){
            return null;
          }else{
            XY.Cache.Add (id, ds.Rows[0][0], new System.TimeSpan (00, 30, 00));
            try {
              return ds.Rows[0][0];
            } catch {
              return null;
            }
          } 
        } else {
          try {
            return obj;
          } catch {
            return null;
          }
        }
      }
    public IList<T> GetDatas2<T> (string sql) where T : IModelContext {
      string id = XY.MD5 (sql);
      object obj = XY.Cache.Get (id);
      if (obj == null) {
        DataTable ds = this._engine.Query (sql);
        IList<T> results = DataTableToList<T> (ds);
        XY.Cache.Add (id, results, new System.TimeSpan (00, 30, 00));
        return results;
      }
      return (List<T>)obj;
    }
     /// <summary>
     /// Orders by ID descending and keeps pageSize rows after row pageSize*(pageIndex-1); with
     /// pageSize 10 and pageIndex 3 that is rows 21 to 30. whereAndOrderby is reused after the
     /// table name in the count query, so it must be empty or a where clause.
     /// </summary>
     public IList<T> GetDatas1<T> (string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext {
      if (pageIndex <= 0){
        pageIndex = 1;
      }
      string searchSql = string.Format ("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
      string id = XY.MD5 (searchSql);
      // The total is cached beside the page under a derived key so a cache hit can still fill
      // count.
      string countId = id + "_count";
      object obj = XY.Cache.Get (id);
      if (obj == null) {
        string countSql = string.Format ("select count(*) from {0} {1}", tableName, whereAndOrderby);
        DataTable ds = this._engine.Query (searchSql);
        DataTable countDs = this._engine.Query (countSql);
        try {
          count = Convert.ToInt32 (countDs.Rows[0][0]);
        } catch {
          count = 0;
        }
        IList<T> results = DataTableToList<T> (ds);
        XY.Cache.Add (id, results,new System.TimeSpan(00,30,00));
        XY.Cache.Add (countId, count,new System.TimeSpan(00,30,00));
        return results;
      }else{
        object counts = XY.Cache.Get(countId);
        // If the count entry is gone while the page entry remains, Convert.ToInt32(null) gives 0.
        count = Convert.ToInt32(counts);
        return (IList<T>)obj;
      }
    }

    /// <summary>
         /// 获取分类下分类
         /// </summary>
         public IList<xy_pCategory> GetClass(int index)
         {
             // Returns the category itself plus its direct children only, not deeper levels.
             return GetDatas2<xy_pCategory>("select * from xy_pCategory where ID=" + index + " or ParentID=" + index);
         }

    /// <summary>
    /// Expects a list ending in a comma, such as "3,5,7,", which becomes "3,5,7". A string with no
    /// comma makes LastIndexOf return -1 and Remove throw. The table is always xy_product whatever
    /// T is.
    /// </summary>
    public IList<T> GetDatas<T> (string id) where T : IModelContext {
        id=id.Remove (id.LastIndexOf (","), 1);
        id=SafeIdList (id);
        return GetDatas2<T> ("select * from xy_product  where ID in( " + id + ")");        
    }

    /// <summary>
    /// 根据分类查商品
    /// </summary>
    /// <param name="id">分类编号，以逗号分隔</param>
    /// <param name="pageSize">页面大小</param>
    /// <param name="pageIndex">页面索引 从1开始算</param>
    /// <param name="count">商品数量</param>
    /// <returns>xy_product</returns>
    public IList<xy_product> GetProductBypClass (string id, int pageSize, int pageIndex, out int count,string order,int score,string vip) {
      // Same trailing-comma handling as GetDatas(string).
      id=id.Remove (id.LastIndexOf (","), 1);
      id=SafeIdList (id);
      string order1="";
      string sql="";
      // Default template numbers rows ascending; the "...asc" keys below switch it to descending,
      // so "pricedesc" gives ascending row order and "priceasc" descending.
      string sql1="select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} asc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";
      if(order=="pricedesc"){
        order1= "pWorth ";
        sql="where isdelete=0 and pClass in("+id+")";
      }
      if(order=="priceasc"){
        order1= "pWorth ";
        sql="where isdelete=0 and pClass in( " +id+") ";
        sql1="select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";
      }
      if(order=="numberdesc"){
        order1= "pNumber ";
        sql="where isdelete=0 and pClass in( " +id+")";
      }
      if(order=="numberasc"){
        order1= "pNumber ";
        sql="where isdelete=0 and pClass in( " +id+")";
        sql1="select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";
      }
      if(order=="timedesc"){
        order1= "pUnderTime ";
        sql="where isdelete=0 and pClass in( " +id+")";
      }
      if(order=="timeasc"){
        order1= "pUnderTime ";
        sql="where isdelete=0 and pClass in( " +id+") ";
        sql1="select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";
      }
      // Keeps rows whose pVipNeed contains vip, whose pWorth is at most score, and whose current
      // time lies between pUpTime and pUnderTime. The time is inserted as DateTime.Now text in the
      // current culture's format.
      if(order=="change"){
        order1="pWorth";
        sql="where isdelete=0 and pVipNeed like'%" +Escape(vip)+"%' and pClass in( " +id+") and pWorth<="+score+"and pUpTime<'"+System.DateTime.Now+"' and pUnderTime>'"+System.DateTime.Now+"'";
      }
      // An order value not listed leaves order1 and the filter empty, so the statement has no
      // ordering column. This path is not cached.
      return GetDatas<xy_product> ("xy_product", pageSize, pageIndex, sql, out count,order1,sql1);
    }

    /// <summary>
    /// 获得商品列表
    /// </summary>
    /// <param name="pageSize">页面大小</param>
    /// <param name="pageIndex">页面索引 从1开始算</param>
    /// <param name="count">结果集的数量</param>
    /// <returns>List对象</returns>
    public IList<xy_product> GetLists(int pageSize,int pageIndex,out int count){
      // Cached page of non-deleted products, newest ID first.
      return GetDatas1<xy_product>("xy_product",pageSize,pageIndex,@" where isdelete = 0  ",out count);
    }

    public IList<xy_product> GetList(int pageSize,int pageIndex,out int count,string order,int score,string vip){
      string order1="";
      string sql="";
      // Same key scheme as GetProductBypClass with underscore names and no category filter;
      // price_asc orders by disprice while price_desc orders by pWorth.
      string sql1="select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} asc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";
      if(order=="price_desc"){
        order1= "pWorth ";
        sql=" where isdelete=0 ";
      }
      if(order=="price_asc"){
        order1= "disprice ";
        sql=" where isdelete=0 ";
        sql1="select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";
      }
      if(order=="number_desc"){
        order1= "pNumber ";
        sql=" where isdelete=0 ";
      }
      if(order=="number_asc"){
        order1= "pNumber ";
        sql=" where isdelete=0 ";
        sql1="select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";
      }
      if(order=="time_desc"){
        order1= "pUpTime ";
        sql=" where isdelete=0 ";
      }
      if(order=="time_asc"){
        order1= "pUpTime ";
        sql=" where isdelete=0 ";
        sql1="select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))";
      }
      if(order=="change"){
        order1="disprice";
        sql="where isdelete=0  and pVipNeed like '%"+Escape(vip)+"%' and disprice<="+score+"and pUpTime<'"+System.DateTime.Now+"' and pUnderTime>'"+System.DateTime.Now+"'";
      }
      return GetDatas<xy_product> ("xy_product", pageSize, pageIndex, sql, out count,order1,sql1);
    }

    /// <summary>
    /// Uncached page ordered by the [index] column descending.
    /// </summary>
    public IList<xy_product> GetList(int pageSize,int pageIndex,out int count){
      return GetDatass<xy_product>("xy_product",pageSize,pageIndex,@" where isdelete = 0 ",out count);
    }
    public IList<xy_product> GetLis(){
      DateTime date=System.DateTime.Now;
      // The key is the MD5 of this text, which includes the current time, so a cached entry is
      // reused only while the formatted time is unchanged.
      string sql="select * from xy_product where isdelete = 0 and pUpTime<'"+date+"' and pUnderTime>'"+date+"'";
      return GetDatasMar<xy_product>(sql);
    }
      /// <summary>
      /// Same paging and count as GetDatas1 but ordered by [index] and never cached.
      /// </summary>
      public virtual IList<T> GetDatass<T> (string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext {
      if (pageIndex <= 0){
        pageIndex = 1;
      }
      string searchSql = string.Format ("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "[index]", tableName, whereAndOrderby, pageSize, pageIndex);
      string countSql = string.Format ("select count(*) from {0} {1}", tableName, whereAndOrderby);
      DataTable ds = this._engine.Query (searchSql);
      DataTable countDs = this._engine.Query (countSql);
      try {
        count = Convert.ToInt32 (countDs.Rows[0][0]);
      } catch {
        count = 0;
      }
      return DataTableToList<T> (ds);
    }

    /// <summary>
    /// order is the column name and orderby is the whole format template; {0}..{5} receive
    /// pageSize, column, table, filter, pageSize and pageIndex in that order.
    /// </summary>
    public virtual IList<T> GetDatas<T> (string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count,string order,string orderby) where T : IModelContext {
      if (pageIndex <= 0){
        pageIndex = 1;
      }
      string searchSql = string.Format (orderby, pageSize,order,tableName, whereAndOrderby, pageSize, pageIndex);
      string countSql = string.Format ("select count(*) from {0} {1}", tableName, whereAndOrderby);
      DataTable ds = this._engine.Query (searchSql);
      DataTable countDs = this._engine.Query (countSql);
      try {
        count = Convert.ToInt32 (countDs.Rows[0][0]);
      } catch {
        count = 0;
      }
      return DataTableToList<T> (ds);
    }

    public IList<xy_VitualProduct> GetVlist(int pageSize, int pageIndex, out int count) {
    // An empty filter pages every row of the table.
    return GetDatas1<xy_VitualProduct> ("xy_VitualProduct", pageSize, pageIndex, "", out count);
  }

    public IList<xy_product> MyGetList(int pageSize,int pageIndex,out int count){
        return GetDatas1<xy_product>("xy_product",pageSize,pageIndex,@" where isdelete = 0 and pIsRecommend='是' ",out count);
    }

    /// <summary>
    /// A class number of 0 is treated as class 1.
    /// </summary>
    public IList<xy_product> GetList(int pageSize,int pageIndex,out int count,int pclass){
      if (pclass==0){
        pclass = 1;
      }
      return GetDatas1<xy_product>("xy_product",pageSize,pageIndex,@" where isdelete = 0 and pClass="+pclass,out count);
    }

    public string GetName(string name){
      // Returns the name when a product with exactly that name exists; otherwise GetObject returns
      // null and ToString throws NullReferenceException.
      return GetObject("select pName from xy_product where pName='"+Escape(name)+"'").ToString();
    }

    /// <summary>
    /// 封装查询商品库存方法
    /// </summary>
    /// <param name="pid">商品Id</param>
    /// <returns>封装的库存数量</returns>
    public int GetList(int pid) {
      // Read through the cached GetObject, so for up to 30 minutes after the first read it keeps
      // returning that value even after UpdateNumber.
      return XY.ToInt (GetObject ("select pNumber from xy_product where ID="+pid));
    }

    /// <summary>
    /// 封装商品库存数量修改方法
    /// </summary>
    /// <param name="pid">商品编号</param>
    /// <param name="number">要修改的数量</param>
    /// <returns>受影响的结果</returns>
    public int UpdateNumber(int pid, int number) {
      // Sets the stock to number outright rather than adding to it.
      return Update("update xy_product set pNumber="+number+" where ID="+pid);
    }

    /// <summary>
    /// 封装修改商品库存方法
    /// </summary>
    /// <param name="sql">增加、修改sql语句</param>
    /// <returns>受影响的结果</returns>
    public int Update(string sql) {
      // Exceptions thrown by the engine call reach the caller.
      int ret=this._engine.Update (sql);
      try {
        return ret;
      } catch {
        return -1;
      }
    }

    /// <summary>
    /// 删除指定的商品
    /// </summary>
    /// <param name="pid">商品编号</param>
    /// <returns>删除之后受影响的条数</returns>
    public int DeleteProduce(int pid) {
      // Removes the row; DeleteProduce1 instead marks rows with isdelete=1.
      return Delete("delete from xy_product where ID="+pid);
    }

    public int DeleteProduce1(string pid){
      // Same trailing-comma list handling as GetDatas(string), applied to product IDs.
      pid=pid.Remove (pid.LastIndexOf (","), 1);
      pid=SafeIdList (pid);
      return Delete ("update xy_product set isdelete=1 where ID in( " + pid + ")");
   }

    /// <summary>
    /// 删除商品
    /// </summary>
    /// <param name="sql">删除sql语句</param>
    /// <returns>受影响的结果</returns>
    public int Delete(string sql) {
      // The engine result is converted with XY.ToInt before it is returned.
      int ret=XY.ToInt(this._engine.Delete (sql));
      try {
        return ret;
      } catch{
        return -1;
      }
    }

    /// <summary>
    /// 封装查询商品方法
    /// </summary>
    /// <param name="id">商品Id</param>
    /// <returns>商品</returns>
    public xy_product GetProduct(int id) {
      // Cached through GetDatas2; returns null when no row has that ID.
      IList<xy_product> l = GetDatas2<xy_product>("select * from xy_product where ID="+id);
      if (l.Count>0) {
        return l[0];
      }
      return null;
    }

    /// <summary>
    /// 获得Datatable对象
    /// </summary>
    /// <returns>Datatable对象</returns>
    public DataTable GetProduce() {
      // Includes rows with isdelete set.
      return GetDataTable("select * from xy_product");
    }

    /// <summary>
    /// 封装基础方法
    /// </summary>
    /// <typeparam name="T">对象类型</typeparam>
    /// <param name="tableName">表名</param>
    /// <param name="pageSize">页面大小</param>
    /// <param name="pageIndex">页面索引 从1开始算</param>
    /// <param name="whereAndOrderby">sql语句</param>
    /// <param name="count">返回结果集的数量，可以根据这个量就算出分页的数量</param>
    /// <returns>List集合</returns>
    public IList<T> GetDatas<T>(string tableName,int pageSize,int pageIndex,string whereAndOrderby,out int count) where T :IModelContext {
      // The test is a case-insensitive substring match, so any filter text containing "where" gets
      // " and ..." appended. tableName is ignored and xy_product is always paged.
      if (whereAndOrderby.ToLower().Contains ("where")) {
        whereAndOrderby += " and isdelete = 0 ";
      } else {
        whereAndOrderby += " where isdelete = 0";
      }
      return GetDatas1<T> ("xy_product", pageSize, pageIndex, whereAndOrderby, out count);
    }

    /// <summary>
    /// get
    /// </summary>
    /// <param name="id">产品Id</param>
    /// <returns>产品对象</returns>
    public xy_product GetDatas(int id) {
      // Same lookup and caching as GetProduct.
      IList<xy_product> l = GetDatas2<xy_product> ("select * from xy_product where ID="+id);
      if (l.Count>0) {
        return l[0];
      }
      return null;
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a '...' literal; null stays null and joins
    /// into SQL as an empty string.
    /// </summary>
    private static string Escape(string value) {
      return value == null ? null : value.Replace ("'", "''");
    }

    /// <summary>
    /// Keeps digits, commas, whitespace and hyphens only; "1,2;x 3" becomes "1,2 3".
    /// </summary>
    private static string SafeIdList(string ids) {
      return Regex.Replace (ids, @"[^\d,\s-]", "");
    }
  }
}
