/*
 * Holds one permission entry as serializable pass-through properties: an integer key, a name, a
 * description and a role string.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 后台权限列表
    /// </summary>
    [Serializable]
    public partial class xy_authority : IModelContext
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 权限名称
        /// </summary>
        public string Name
        {
            // The name carries no uniqueness check.
            get { return this._name; }
            set { this._name = value; }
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
        /// 验证角色(Model.Controller.Action)
        /// </summary>
        public string Role
        {
            // Role is a single string. Nothing here splits or validates its dotted parts, so a
            // value without dots is stored too.
            get { return this._role; }
            set { this._role = value; }
        }

    }
}
