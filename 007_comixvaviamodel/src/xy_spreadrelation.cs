/*
 * Links an upper user id, a lower user id and a link id as serializable int properties that store
 * values unchanged.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 推广员下级用户群关系表
    /// </summary>
    [Serializable]
    public partial class xy_spreadrelation : IModelContext
    {
       /// <summary>
       /// ID(不站存储空间)
       /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 上级(UserId)
        /// </summary>
        public int UserId
        {
            get { return this._userId; }
            set { this._userId = value; }
        }
        /// <summary>
        /// 下级(UserId)
        /// </summary>
        public int BaseId
        {
            // Nothing stops BaseId from equalling UserId, for example 7 and 7, and nothing stops
            // duplicate pairs; such checks belong to callers.
            get { return this._baseId; }
            set { this._baseId = value; }
        }
        /// <summary>
        /// 主表(ID)
        /// </summary>
        public int LinkId
        {
            // LinkId is a plain int, and no existence check ties it to a main-table row.
            get { return this._linkId; }
            set { this._linkId = value; }
        }

    }
}
