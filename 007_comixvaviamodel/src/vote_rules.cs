/*
 * Holds one voting-rules record as a serializable IModelContext type. It has an integer key and a
 * series of integer columns, each a bare property over its own backing field with no checks.
 */
using System;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 投票规则表
    /// </summary>
    [Serializable]
    public partial class vote_rules : IModelContext
    {
       /// <summary>
        /// 序号
       /// </summary>
        public int ID
        {
            get { return this._ID; }
            set { this._ID = value; }
        }
        /// <summary>
        /// 英雄联盟
        /// </summary>
        public int v1
        {
            // Reads and writes _v1. As with the other v-properties, any int, including 0 or a
            // negative, is stored unchanged.
            get { return this._v1; }
            set { this._v1 = value; }
        }
        /// <summary>
        /// DNF
        /// </summary>
        public int v2
        {
            get { return this._v2; }
            set { this._v2 = value; }
        }
        /// <summary>
        /// 武林外传
        /// </summary>
        public int v3
        {
            get { return this._v3; }
            set { this._v3 = value; }
        }
        /// <summary>
        /// 永恒冒险
        /// </summary>
        public int v4
        {
            get { return this._v4; }
            set { this._v4 = value; }
        }
        /// <summary>
        /// 劲舞团
        /// </summary>
        public int v5
        {
            get { return this._v5; }
            set { this._v5 = value; }
        }
        /// <summary>
        /// CF
        /// </summary>
        public int v6
        {
            get { return this._v6; }
            set { this._v6 = value; }
        }
        /// <summary>
        /// 星弈
        /// </summary>
        public int v7
        {
            get { return this._v7; }
            set { this._v7 = value; }
        }
        /// <summary>
        /// 轩辕传奇
        /// </summary>
        public int v8
        {
            get { return this._v8; }
            set { this._v8 = value; }
        }
        /// <summary>
        /// 造梦西游3
        /// </summary>
        public int v9
        {
            get { return this._v9; }
            set { this._v9 = value; }
        }
        /// <summary>
        /// 西游2
        /// </summary>
        public int v0
        {
            // v0 has its own backing field and is not an index into the others, so setting it
            // leaves v1 to v9 untouched.
            get { return this._v0; }
            set { this._v0 = value; }
        }
        /// <summary>
        /// 手机网游
        /// </summary>
        public int vnum
        {
            // vnum is independent of the v0 to v9 values and is not computed as their sum. For
            // example, setting v1 to 5 does not change vnum.
            get { return this._vnum; }
            set { this._vnum = value; }
        }

    }
}
