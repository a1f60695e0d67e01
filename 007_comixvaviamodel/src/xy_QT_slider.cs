/*
 * Holds one slide entry as serializable properties that store their strings verbatim: a title, alt
 * text, a link target and an image path.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 综合游戏
    /// </summary>
    [Serializable]
    public partial class xy_QT_slider : IModelContext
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
        /// 名称
        /// </summary>
        public string qTitle
        {
            get { return this._qTitle; }
            set { this._qTitle = value; }
        }
        /// <summary>
        /// alt标记
        /// </summary>
        public string qAlt
        {
            // Kept independent of qTitle; an empty alt does not fall back to the title.
            get { return this._qAlt; }
            set { this._qAlt = value; }
        }
        /// <summary>
        /// a标记
        /// </summary>
        public string qHref
        {
            // Link and image strings are not validated as URLs, so relative, absolute, empty or
            // null values all pass through.
            get { return this._qHref; }
            set { this._qHref = value; }
        }
        /// <summary>
        /// img路径
        /// </summary>
        public string qImg
        {
            get { return this._qImg; }
            set { this._qImg = value; }
        }

    }
}
