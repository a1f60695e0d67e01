/*
 * Holds one user group as serializable pass-through properties: a name, a description, two bool
 * flags and a permissions string.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Linq.Expressions;

namespace com.ixvavia.model
{
    /// <summary>
    /// 用户组表
    /// </summary>
    [Serializable]
    public partial class xy_group : IModelContext
    {
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 用户组名称
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        /// <summary>
        /// 是否会员组(是否可以修改该组的权限)
        /// </summary>
        public bool Multiple
        {
            // Multiple and IsAdmin are independent bools; nothing here makes one imply the other.
            get { return this._Multiple; }
            set { this._Multiple = value; }
        }
        /// <summary>
        /// 是否为管理组
        /// </summary>
        public bool IsAdmin
        {
            get { return this._isAdmin; }
            set { this._isAdmin = value; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string Describe
        {
            get { return this._describe; }
            set { this._describe = value; }
        }
        /// <summary>
        /// 权限列表信息,以相应的验证角色ID
        /// </summary>
        public string Permissions
        {
            // Permissions is one string. Nothing here splits it into ids or checks them against
            // xy_authority, so that work falls to callers.
            get { return this._permissions; }
            set { this._permissions = value; }
        }

    }
}
