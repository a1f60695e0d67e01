namespace com.ixvavia.database
{
using com.ixvavia.DB.Interface;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

using com.ixvavia.database.Factory;

using com.ixvavia.engine;



using com.ixvavia.model;
using System;

public class scorearticle
{
    private readonly IDataBase _engine = EngineFactory.CreateEngine();
   public  virtual long Add<T>(T item) where T : com.ixvavia.DB.Interface.IModelContext
        {
            var sql = Produce.Append(item);
            return this._engine.Append(sql);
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
    
    public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
    {

        if (pageIndex <= 0)
            pageIndex = 1;
        var sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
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
                    if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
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

    public xy_scorearticle GetArticle()
    {
        var a = GetDatas2<xy_scorearticle>("select * from xy_scorearticle where [key]='article' order by ID desc");
        if (a.Count > 0)
            return a[0];
        return null;
    }
    public xy_scorearticle GetFoot()
    {
        var a = GetDatas2<xy_scorearticle>("select * from xy_scorearticle  where [key]='foot' order by ID desc");
        if (a.Count > 0)
            return a[0];
        return null;
    }
}
}
