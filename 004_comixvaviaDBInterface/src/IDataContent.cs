using System.Collections.Generic;

namespace com.ixvavia.DB.Interface {
    /// <summary>
    /// 数据上下文
    /// </summary>
    public interface IDataContent {
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        long Add<T>(T item) where T : IModelContext;
        /// <summary>
        /// 添加数据(排除)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <param name="shield"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        long Add<T>(T item, bool shield, string column) where T : IModelContext;
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        long Add<T>(IList<T> item) where T : IModelContext;
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        long Delete<T>(T item) where T:IModelContext;
        /// <summary>
        /// 通过ID删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        long Delete<T>(long id) where T : IModelContext;
        /// <summary>
        /// 更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        long Update<T>(T item) where T : IModelContext;
        /// <summary>
        /// sql语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        object GetObject(string sql);
        /// <summary>
        /// sql语句
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        T GetObject<T>(string sql);
        /// <summary>
        /// 聚合函数
        /// </summary>
        /// <param name="selSql"></param>
        /// <returns></returns>
        int EngineSql(string selSql);
        /// <summary>
        /// 数据造化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        IList<T> GetDatas<T>() where T : IModelContext;
        /// <summary>
        /// 数据形象化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        IList<T> GetDatas<T>(string sql) where T : IModelContext;
        /// <summary>
        /// 数据分页化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="whereAndOrderby"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        IList<T> GetDatas<T>(string tableName,int pageSize,int pageIndex,string whereAndOrderby,out int count) where T : IModelContext;
    }
}
