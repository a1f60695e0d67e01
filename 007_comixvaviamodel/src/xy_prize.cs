/*
 * Holds the settings of one prize for the draw: name and image, the points cost of a paid draw,
 * the daily free count, a quantity, a begin and end number, nine per-level integers, and a
 * virtual-item switch with its name and number. Every property is a plain get/set over its private
 * field, so the class performs no draw, no probability calculation and no range check. It is
 * Serializable, so the private field names are part of the binary form.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_prize】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理后台抽奖参数<br/>
    ///		生成时间：2012-11-17 12:45:05<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_prize : IModelContext
    {
        #region	模型安全代码
        int _ID;
        string _Name;
        string _Url;
        /// <summary>
        /// EveryUse is an int points cost; zero and negative values are stored as given.
        /// </summary>
        int _EveryUse;
        /// <summary>
        /// EverydayFree starts at 0, so a new instance grants no free draws until the caller sets
        /// it.
        /// </summary>
        int _EverydayFree;
        int _EverydayNum;
        /// <summary>
        /// BeginNumber and EndNumber are independent ints; nothing keeps BeginNumber at or below
        /// EndNumber, and both start at 0.
        /// </summary>
        int _BeginNumber;
        int _EndNumber;
        /// <summary>
        /// Vip1 to Vip9 are nine separate ints, one per level number in the name; this class
        /// neither sums nor normalises them, so values meant as shares may add up to anything.
        /// </summary>
        int _Vip1;
        int _Vip2;
        int _Vip3;
        int _Vip4;
        int _Vip5;
        int _Vip6;
        int _Vip7;
        int _Vip8;
        int _Vip9;
        /// <summary>
        /// isVirtual starts false and does not clear vName or vNumber when changed; the three are
        /// set independently.
        /// </summary>
        bool _isVirtual;
        string _vName;
        /// <summary>
        /// vNumber is an int starting at 0, kept apart from EverydayNum, so changing one leaves the
        /// other as it was.
        /// </summary>
        int _vNumber;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_prize()
        {
        }
        /// <summary>
        /// 编号
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// 奖品名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 奖品图片
        /// </summary>
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        /// <summary>
        /// 付费抽奖一次所需要的积分
        /// </summary>
        public int EveryUse
        {
            get { return _EveryUse; }
            set { _EveryUse = value; }
        }

        /// <summary>
        /// 每天免费次数
        /// </summary>
        public int EverydayFree
        {
            get { return _EverydayFree; }
            set { _EverydayFree = value; }
        }

        /// <summary>
        /// 奖品数量
        /// </summary>
        public int EverydayNum
        {
            get { return _EverydayNum; }
            set { _EverydayNum = value; }
        }

        /// <summary>
        /// 开始抽奖序号
        /// </summary>
        public int BeginNumber
        {
            get { return _BeginNumber; }
            set { _BeginNumber = value; }
        }

        /// <summary>
        /// 结束抽奖序号
        /// </summary>
        public int EndNumber
        {
            get { return _EndNumber; }
            set { _EndNumber = value; }
        }

        /// <summary>
        /// 对应的vip等级 奖品的概率
        /// </summary>
        public int Vip1
        {
            get { return _Vip1; }
            set { _Vip1 = value; }
        }

        /// <summary>
        /// 对应的vip等级 奖品的概率
        /// </summary>
        public int Vip2
        {
            get { return _Vip2; }
            set { _Vip2 = value; }
        }

        /// <summary>
        /// 对应的vip等级 奖品的概率
        /// </summary>
        public int Vip3
        {
            get { return _Vip3; }
            set { _Vip3 = value; }
        }

        /// <summary>
        /// 对应的vip等级 奖品的概率
        /// </summary>
        public int Vip4
        {
            get { return _Vip4; }
            set { _Vip4 = value; }
        }

        /// <summary>
        /// 对应的vip等级 奖品的概率
        /// </summary>
        public int Vip5
        {
            get { return _Vip5; }
            set { _Vip5 = value; }
        }

        /// <summary>
        /// 对应的vip等级 奖品的概率
        /// </summary>
        public int Vip6
        {
            get { return _Vip6; }
            set { _Vip6 = value; }
        }

        /// <summary>
        /// 对应的vip等级 奖品的概率
        /// </summary>
        public int Vip7
        {
            get { return _Vip7; }
            set { _Vip7 = value; }
        }

        /// <summary>
        /// 对应的vip等级 奖品的概率
        /// </summary>
        public int Vip8
        {
            get { return _Vip8; }
            set { _Vip8 = value; }
        }

        /// <summary>
        /// 对应的vip等级 奖品的概率
        /// </summary>
        public int Vip9
        {
            // Vip9 is the highest of the per-level fields; supporting another level means adding
            // another field and property.
            get { return _Vip9; }
            set { _Vip9 = value; }
        }

        /// <summary>
        /// 是否启用虚拟物品
        /// </summary>
        public bool isVirtual
        {
            get { return _isVirtual; }
            set { _isVirtual = value; }
        }

        /// <summary>
        /// 虚拟物品名称
        /// </summary>
        public string vName
        {
            get { return _vName; }
            set { _vName = value; }
        }

        /// <summary>
        /// 伪装物品数量
        /// </summary>
        public int vNumber
        {
            get { return _vNumber; }
            set { _vNumber = value; }
        }
        #endregion
    }
}
