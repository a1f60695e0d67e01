/*
 * Describes one game category with a name, a minimum and maximum value and a live setting, each
 * stored in a private field behind a read/write property.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_QT_Starts】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理QT系统游戏分类<br/>
    ///		生成时间：2012-11-17 12:45:04<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_QT_Starts : IModelContext
    {
        #region	模型安全代码
        int _iD;
        string _sName;
        /// <summary>
        /// sMin and sMax are independent ints; nothing checks that the minimum is no greater than
        /// the maximum, and both start at 0.
        /// </summary>
        int _sMin;
        int _smax;
        /// <summary>
        /// sLive is an int rather than a bool, so any integer value can be stored.
        /// </summary>
        int _sLive;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_QT_Starts()
        {
        }
        /// <summary>
        /// 编号
        /// </summary>
        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string sName
        {
            get { return _sName; }
            set { _sName = value; }
        }

        /// <summary>
        /// 最小星座
        /// </summary>
        public int sMin
        {
            get { return _sMin; }
            set { _sMin = value; }
        }

        /// <summary>
        /// 最大星座
        /// </summary>
        public int sMax
        {
            // The property sMax reads and writes the lower-case field _smax, so binary
            // serialization records the name _smax.
            get { return _smax; }
            set { _smax = value; }
        }

        /// <summary>
        /// 是否运营
        /// </summary>
        public int sLive
        {
            get { return _sLive; }
            set { _sLive = value; }
        }
        #endregion
    }
}
