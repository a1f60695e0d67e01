/*
 * Holds one game-activity entry as plain fields behind read/write properties, each getter
 * returning its field and each setter storing the value unchanged. The activity window is two
 * independent DateTime values, and text attributes such as the recommendation setting are kept as
 * strings, so all interpretation is left to calling code. Instances are marked Serializable, so
 * the private field names are part of the binary serialized form.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【houdong_game】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：后台添加游戏活动<br/>
    ///		生成时间：2012-11-17 12:45:03<br/>
    /// </remarks>
    [System.Serializable]
    public class houdong_game : IModelContext
    {
        #region	模型安全代码
        /// <summary>
        /// Lower-case id backs the public Id property; mappers that work on property names see Id,
        /// while binary serialization records the field name id.
        /// </summary>
        int id;
        string _biaoti;
        string _biaotu;
        string _jianjie;
        string _jiantu;
        string _xingzhi;
        string _neirong;
        /// <summary>
        /// The recommendation setting is a string, not a bool, so callers compare text values, and
        /// null means it was never set.
        /// </summary>
        string _tuijian;
        /// <summary>
        /// TimeSta and TimeEnd are set separately and nothing checks that the start precedes the
        /// end; both begin as DateTime.MinValue.
        /// </summary>
        DateTime _TimeSta;
        DateTime _TimeEnd;
        string _kong1;
        string _kong2;
        /// <summary>
        /// 构造函数
        /// </summary>
        public houdong_game()
        {
        }
        /// <summary>
        /// Id
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 游戏标题
        /// </summary>
        public string Biaoti
        {
            get { return _biaoti; }
            set { _biaoti = value; }
        }

        /// <summary>
        /// 主题图
        /// </summary>
        public string Biaotu
        {
            get { return _biaotu; }
            set { _biaotu = value; }
        }

        /// <summary>
        /// 标题介绍
        /// </summary>
        public string Jianjie
        {
            get { return _jianjie; }
            set { _jianjie = value; }
        }

        /// <summary>
        /// 介绍图片
        /// </summary>
        public string Jiantu
        {
            get { return _jiantu; }
            set { _jiantu = value; }
        }

        /// <summary>
        /// 活动类型
        /// </summary>
        public string Xingzhi
        {
            get { return _xingzhi; }
            set { _xingzhi = value; }
        }

        /// <summary>
        /// 详细内容
        /// </summary>
        public string Neirong
        {
            get { return _neirong; }
            set { _neirong = value; }
        }

        /// <summary>
        /// 推荐上架
        /// </summary>
        public string Tuijian
        {
            get { return _tuijian; }
            set { _tuijian = value; }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime TimeSta
        {
            get { return _TimeSta; }
            set { _TimeSta = value; }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime TimeEnd
        {
            get { return _TimeEnd; }
            set { _TimeEnd = value; }
        }

        /// <summary>
        /// 备用字段
        /// </summary>
        public string kong1
        {
            get { return _kong1; }
            set { _kong1 = value; }
        }

        /// <summary>
        /// 备用字段
        /// </summary>
        public string kong2
        {
            get { return _kong2; }
            // The this qualifier makes no difference here; the setter stores into the same _kong2
            // field the getter reads.
            set { this._kong2 = value; }
            
        }
        #endregion
    }
}
