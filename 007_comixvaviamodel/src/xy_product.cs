/*
 * Holds one shop product row. It contains integer key, worth, sold, remaining, discounted-price,
 * class and sort values, a double discount rate, up and down times, and a delete flag. It also
 * holds strings for the name, the 0/1 switches, the introduction, the details and the image paths.
 * Every property is a plain wrapper over its field, so the relations the doc comments describe,
 * such as discount, automatic delivery and virtual items, are applied only by code that reads this
 * type.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 商品表
    /// </summary>
    [Serializable]
    public partial class xy_product : IModelContext
    {

        /// <summary>
        /// 商品ID
        /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string pName
        {
            get { return this._pName; }
            set { this._pName = value; }
        }
        /// <summary>
        /// 商品价值
        /// </summary>
        public int pWorth
        {
            // pWorth, pSellNumber and pNumber are independent ints. Selling one item does not move
            // 1 from pNumber to pSellNumber here; callers must assign both.
            get { return this._pWorth; }
            set { this._pWorth = value; }
        }
        /// <summary>
        /// 商品已售数量
        /// </summary>
        public int pSellNumber
        {
            get { return this._pSellNumber; }
            set { this._pSellNumber = value; }
        }
        /// <summary>
        /// 商品剩余数量
        /// </summary>
        public int pNumber
        {
            get { return this._pNumber; }
            set { this._pNumber = value; }
        }
        /// <summary>
        /// vip等级交换条件大于vip等级
        /// 0为大于0级 但如果是1，用户为1级也行
        /// </summary>
        public string pVipNeed
        {
            // pVipNeed is a string, so a level check must parse it first, for example "2" to 2. A
            // non-numeric value is stored without complaint.
            get { return this._pVipNeed; }
            set { this._pVipNeed = value; }
        }
        /// <summary>
        /// 0为未推荐,1为推荐
        /// </summary>
        public string pIsRecommend
        {
            // These 0/1 switches are strings, so any text is accepted. A reader comparing with "1"
            // treats "true" or " 1" as off.
            get { return this._pIsRecommend; }
            set { this._pIsRecommend = value; }
        }
        /// <summary>
        /// 0为非虚拟物品,1为虚拟物品
        /// 虚拟物品需要在虚拟物品表中添加具体的物品才能被叫做虚拟物品.
        /// </summary>
        public string pIsVirtual
        {
            get { return this._pIsVirtual; }
            set { this._pIsVirtual = value; }
        }
        /// <summary>
        /// 0为未开启自动发货
        /// 如果是是开启。但是他是虚拟物品，那自动发货就会屏蔽掉，没有意义
        /// </summary>
        public string pIsAutomatically
        {
            get { return this._pIsAutomatically; }
            set { this._pIsAutomatically = value; }
        }
        /// <summary>
        /// 0为未开启折扣
        /// </summary>
        public string pIsDiscount
        {
            get { return this._pIsDiscount; }
            set { this._pIsDiscount = value; }
        }
        /// <summary>
        /// 如果开启折扣,折扣比率为多少
        /// </summary>
        public double pDiscount
        {
            // pDiscount is a double, unlike the decimal ratios in other models, so a rate is held
            // as the nearest binary value. For example, 0.1 + 0.2 gives 0.30000000000000004 in
            // double.
            get { return this._pDiscount; }
            set { this._pDiscount = value; }
        }
        /// <summary>
        /// 上架时间
        /// </summary>
        public DateTime pUpTime
        {
            get { return this._pUpTime; }
            set { this._pUpTime = value; }
        }
        /// <summary>
        /// 下架时间,如果是0.则不限制时间
        /// </summary>
        public DateTime pUnderTime
        {
            // pUpTime and pUnderTime are not checked against each other, so a down time earlier
            // than the up time is stored as given.
            get { return this._pUnderTime; }
            set { this._pUnderTime = value; }
        }
        /// <summary>
        /// 商品介绍
        /// </summary>
        public string pIntroduce
        {
            get { return this._pIntroduce; }
            set { this._pIntroduce = value; }
        }
        /// <summary>
        /// 是否删除
        /// </summary>
        public bool isdelete
        {
            // isdelete is a bool, while the switches above are strings, so it has only two states.
            get { return this._isdelete; }
            set { this._isdelete = value; }
        }
        /// <summary>
        /// 商品类别1首页推荐,2县城,0未知
        /// </summary>
        public int pClass
        {
            // pClass accepts any int, and values outside the commented ones are stored as given.
            get { return this._pClass; }
            set { this._pClass = value; }
        }
        /// <summary>
        /// 图片地址1
        /// </summary>
        public string imgurl1
        {
            // The ten image paths are separate properties, not a list. Walking them needs explicit
            // access to imgurl1 through imgurl10, and null slots pass through.
            get { return this._imgurl1; }
            set { this._imgurl1 = value; }
        }
        /// <summary>
        /// 图片地址2
        /// </summary>
        public string imgurl2
        {
            get { return this._imgurl2; }
            set { this._imgurl2 = value; }
        }
        /// <summary>
        /// 图片地址3
        /// </summary>
        public string imgurl3
        {
            get { return this._imgurl3; }
            set { this._imgurl3 = value; }
        }
        /// <summary>
        /// 图片地址4
        /// </summary>
        public string imgurl4
        {
            get { return this._imgurl4; }
            set { this._imgurl4 = value; }
        }
        /// <summary>
        /// 图片地址5
        /// </summary>
        public string imgurl5
        {
            get { return this._imgurl5; }
            set { this._imgurl5 = value; }
        }
        /// <summary>
        /// 图片地址6
        /// </summary>
        public string imgurl6
        {
            get { return this._imgurl6; }
            set { this._imgurl6 = value; }
        }
        /// <summary>
        /// 图片地址7
        /// </summary>
        public string imgurl7
        {
            get { return this._imgurl7; }
            set { this._imgurl7 = value; }
        }
        /// <summary>
        /// 图片地址8
        /// </summary>
        public string imgurl8
        {
            get { return this._imgurl8; }
            set { this._imgurl8 = value; }
        }
        /// <summary>
        /// 图片地址9
        /// </summary>
        public string imgurl9
        {
            get { return this._imgurl9; }
            set { this._imgurl9 = value; }
        }
        /// <summary>
        /// 图片地址10
        /// </summary>
        public string imgurl10
        {
            get { return this._imgurl10; }
            set { this._imgurl10 = value; }
        }
        /// <summary>
        /// 商品打折价格
        /// </summary>
        public int disprice
        {
            // disprice is an int stored separately, not computed from pWorth and pDiscount. For
            // example, a worth of 100 at 0.8 does not set it to 80.
            get { return this._disprice; }
            set { this._disprice = value; }
        }
        /// <summary>
        /// 排序
        /// </summary>
        public int index
        {
            // index is a plain int, and nothing keeps sort values unique, so ties are possible.
            get { return this._index; }
            set { this._index = value; }
        }
        /// <summary>
        /// 详细资料
        /// </summary>
        public string what
        {
            // what is free text stored verbatim alongside pIntroduce; the two are independent.
            get { return this._what; }
            set { this._what = value; }
        }

    }
}
