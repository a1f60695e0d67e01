/*
 * Carries one board record as a serializable IModelContext type whose properties are bare get/set
 * wrappers over backing fields, with no validation, defaults or derived values. Runtime
 * serialization enabled by [Serializable] copies the fields, not these properties.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 版块管理表
    /// </summary>
    [Serializable]
    public partial class bbs_bk : IModelContext
    {
       /// <summary>
       /// 版块ID
       /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 游戏ID
        /// </summary>
        public string Gameid
        {
            get { return this._Gameid; }
            set { this._Gameid = value; }
        }
        /// <summary>
        /// 版块名称
        /// </summary>
        public string bkname
        {
            get { return this._bkname; }
            set { this._bkname = value; }
        }
        /// <summary>
        /// 是否删除(0没删除,1删除)
        /// </summary>
        public int IsDelete
        {
            // Any int is stored unchanged. Assigning 2 or -1 keeps 2 or -1, so readers must not
            // assume only the two commented values occur.
            get { return this._IsDelete; }
            set { this._IsDelete = value; }
        }
        /// <summary>
        /// 图片地址
        /// </summary>
        public string img
        {
            get { return this._img; }
            set { this._img = value; }
        }
        /// <summary>
        /// 级别(0显示在一级,1显示在二级)
        /// </summary>
        public int Jibie
        {
            get { return this._jibie; }
            set { this._jibie = value; }
        }

    }
}
