/*
 * Holds one game's catalogue data: name and type, status flags, web and forum strings, a currency
 * name and an integer exchange ratio, timestamps, a description, twenty image strings, ordering
 * numbers and recommendation switches. Each property is a direct get/set over its own private
 * field, so flags and numbers never influence one another inside the class. The image fields _img1
 * to _img10 come first; _img11 to _img20 follow after the ordering and payment fields, and the
 * properties keep that same order. Being Serializable, the class exposes these private field names
 * to binary serialization.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_games】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理游戏基本信息<br/>
    ///		生成时间：2012-11-17 12:45:04<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_games : IModelContext
    {
        #region	模型安全代码
        /// <summary>
        /// ID starts at 0; nothing in this class assigns it.
        /// </summary>
        int _iD;
        string _name;
        string _type;
        /// <summary>
        /// Live is an int while the other on/off settings here are bools, so it can carry any
        /// integer and starts at 0.
        /// </summary>
        int _live;
        /// <summary>
        /// ShowGroup and OnFream are bools that start false.
        /// </summary>
        bool _showGroup;
        bool _onFream;
        /// <summary>
        /// WebSite and Bbs are held as plain strings with no format check.
        /// </summary>
        string _webSite;
        string _bbs;
        string _currency;
        /// <summary>
        /// An int, so the ratio holds whole numbers only. If calling code multiplies a paid amount
        /// by it, 10 paid at a ratio of 100 gives 1000, while an unset instance, still at 0, turns
        /// every amount into 0.
        /// </summary>
        int _bitMoney;
        /// <summary>
        /// CreateTime and JoinTime are separate values, both DateTime.MinValue until set; nothing
        /// orders one before the other.
        /// </summary>
        DateTime _createTime;
        DateTime _joinTime;
        /// <summary>
        /// OnPay, IsDelete and Hot are independent bools that all start false, so a fresh instance
        /// reads as not payable, not deleted and not hot.
        /// </summary>
        bool _onPay;
        bool _isDelete;
        bool _hot;
        string _disc;
        /// <summary>
        /// Ten image strings are declared here and ten more after PayPage; all start null and none
        /// is required.
        /// </summary>
        string _img1;
        string _img2;
        string _img3;
        string _img4;
        string _img5;
        string _img6;
        string _img7;
        string _img8;
        string _img9;
        string _img10;
        /// <summary>
        /// G_Index, Index and OthIndex are three separate ints, all starting at 0; setting one
        /// leaves the others unchanged, and nothing prevents two games sharing a value.
        /// </summary>
        int _g_Index;
        string _g_PlayStyle;
        int _Index;
        /// <summary>
        /// IsRecommend and OthIsRecommend are separate switches next to Index and OthIndex; nothing
        /// links a switch to its number, so a game can have an index while its switch is false.
        /// </summary>
        bool _IsRecommend;
        int _OthIndex;
        bool _OthIsRecommend;
        /// <summary>
        /// PayPage is stored as given; an empty or null value is accepted.
        /// </summary>
        string _PayPage;
        /// <summary>
        /// Declared after PayPage, these ten fields continue the image sequence from _img11.
        /// </summary>
        string _img11;
        string _img12;
        string _img13;
        string _img14;
        string _img15;
        string _img16;
        string _img17;
        string _img18;
        string _img19;
        string _img20;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_games()
        {
        }
        /// <summary>
        /// 自增长ID
        /// </summary>
        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// 游戏名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 游戏类型
        /// </summary>
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// 是否运营
        /// </summary>
        public int Live
        {
            get { return _live; }
            set { _live = value; }
        }

        /// <summary>
        /// 分组
        /// </summary>
        public bool ShowGroup
        {
            get { return _showGroup; }
            set { _showGroup = value; }
        }

        /// <summary>
        /// 是否上线
        /// </summary>
        public bool OnFream
        {
            get { return _onFream; }
            set { _onFream = value; }
        }

        /// <summary>
        /// 游戏官网地址
        /// </summary>
        public string WebSite
        {
            get { return _webSite; }
            set { _webSite = value; }
        }

        /// <summary>
        /// 游戏论坛地址
        /// </summary>
        public string Bbs
        {
            get { return _bbs; }
            set { _bbs = value; }
        }

        /// <summary>
        /// 游戏币名称
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        /// 兑换比例
        /// </summary>
        public int BitMoney
        {
            get { return _bitMoney; }
            set { _bitMoney = value; }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        /// <summary>
        /// 游戏上架时间
        /// </summary>
        public DateTime JoinTime
        {
            get { return _joinTime; }
            set { _joinTime = value; }
        }

        /// <summary>
        /// 游戏是否开启充值
        /// </summary>
        public bool OnPay
        {
            get { return _onPay; }
            set { _onPay = value; }
        }

        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDelete
        {
            get { return _isDelete; }
            set { _isDelete = value; }
        }

        /// <summary>
        /// 是否热门游戏
        /// </summary>
        public bool Hot
        {
            get { return _hot; }
            set { _hot = value; }
        }

        /// <summary>
        /// 详细描述
        /// </summary>
        public string Disc
        {
            get { return _disc; }
            set { _disc = value; }
        }
        /// <summary>
        /// Img1 through Img10 have no doc comments but behave like Img11 to Img20: each returns and
        /// stores its own field unchanged.
        /// </summary>
        public string Img1
        {
            get { return _img1; }
            set { _img1 = value; }
        }
        public string Img2
        {
            get { return _img2; }
            set { _img2 = value; }
        }
        public string Img3
        {
            get { return _img3; }
            set { _img3 = value; }
        }
        public string Img4
        {
            get { return _img4; }
            set { _img4 = value; }
        }
        public string Img5
        {
            get { return _img5; }
            set { _img5 = value; }
        }
        public string Img6
        {
            get { return _img6; }
            set { _img6 = value; }
        }
        public string Img7
        {
            get { return _img7; }
            set { _img7 = value; }
        }
        public string Img8
        {
            get { return _img8; }
            set { _img8 = value; }
        }
        public string Img9
        {
            get { return _img9; }
            set { _img9 = value; }
        }
        public string Img10
        {
            get { return _img10; }
            set { _img10 = value; }
        }

        /// <summary>
        /// 游戏排序号
        /// </summary>
        public int G_Index
        {
            get { return _g_Index; }
            set { _g_Index = value; }
        }

        /// <summary>
        /// 游戏玩法
        /// </summary>
        public string G_PlayStyle
        {
            get { return _g_PlayStyle; }
            set { _g_PlayStyle = value; }
        }

        /// <summary>
        /// 推荐游戏排序号
        /// </summary>
        public int Index
        {
            // The property is named Index and reads _Index, not the similarly named _g_Index
            // behind G_Index.
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// 推荐游戏的开关
        /// </summary>
        public bool IsRecommend
        {
            get { return _IsRecommend; }
            set { _IsRecommend = value; }
        }

        /// <summary>
        /// 第三方推荐游戏排序号
        /// </summary>
        public int OthIndex
        {
            get { return _OthIndex; }
            set { _OthIndex = value; }
        }

        /// <summary>
        /// 第三方推荐游戏的开关
        /// </summary>
        public bool OthIsRecommend
        {
            get { return _OthIsRecommend; }
            set { _OthIsRecommend = value; }
        }

        /// <summary>
        /// 充值跳转页面
        /// </summary>
        public string PayPage
        {
            get { return _PayPage; }
            set { _PayPage = value; }
        }
        /// <summary>
        /// 游戏图片11
        /// </summary>
        public string Img11
        {
            get { return _img11; }
            set { _img11 = value; }
        }
        /// <summary>
        /// 游戏图片12
        /// </summary>
        public string Img12
        {
            get { return _img12; }
            set { _img12 = value; }
        }
        /// <summary>
        /// 游戏图片13
        /// </summary>
        public string Img13
        {
            get { return _img13; }
            set { _img13 = value; }
        }
        /// <summary>
        /// 游戏图片14
        /// </summary>
        public string Img14
        {
            get { return _img14; }
            set { _img14 = value; }
        }
        /// <summary>
        /// 游戏图片15
        /// </summary>
        public string Img15
        {
            get { return _img15; }
            set { _img15 = value; }
        }
        /// <summary>
        /// 游戏图片16
        /// </summary>
        public string Img16
        {
            get { return _img16; }
            set { _img16 = value; }
        }
        /// <summary>
        /// 游戏图片17
        /// </summary>
        public string Img17
        {
            get { return _img17; }
            set { _img17 = value; }
        }
        /// <summary>
        /// 游戏图片18
        /// </summary>
        public string Img18
        {
            get { return _img18; }
            set { _img18 = value; }
        }
        /// <summary>
        /// 游戏图片19
        /// </summary>
        public string Img19
        {
            get { return _img19; }
            set { _img19 = value; }
        }
        /// <summary>
        /// 游戏图片20
        /// </summary>
        public string Img20
        {
            // Img20 is the last of the twenty image properties; adding another means a new field
            // and property pair, since there is no collection.
            get { return _img20; }
            set { _img20 = value; }
        }
        #endregion
    }
}
