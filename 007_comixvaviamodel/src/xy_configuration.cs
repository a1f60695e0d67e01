/*
 * Holds one key/value configuration entry, with an integer key and a soft-delete flag, as
 * serializable properties that store strings unchanged.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 系统配置
    /// </summary>
    [Serializable]
    public partial class xy_configuration : IModelContext
    {
       public int ID//ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        public string Key//配置关键字
        {
            get { return this._key; }
            set { this._key = value; }
        }
        /// <summary>
        /// Value is always a string, so numbers or flags must be parsed by the reader, for example
        /// "30" to 30.
        /// </summary>
        public string Value//配置信息
        {
            get { return this._value; }
            set { this._value = value; }
        }
        public bool isdelete
       {
           get
           {
               return this._isdelete;
           }
           set
           {
               this._isdelete = value;
           }
       }

    }
}
