/*
 * Describes one game room. It has integer settings for the game, stakes, entry amount, maximum
 * amount and index, an open flag, and strings for the name, room id, host, port, launcher, site
 * id, referrer and billing code. Every property is a plain wrapper over its field, so no range or
 * consistency rule is enforced.
 */
using System;
using com.ixvavia.DB.Interface;


namespace com.ixvavia.model
{
    /// <summary>
    /// 综合游戏房间列表
    /// </summary>
    [Serializable]
    public partial class xy_QT_room : IModelContext
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 游戏ID
        /// </summary>
        public int QID
        {
            get { return this._qID; }
            set { this._qID = value; }
        }
        /// <summary>
        /// 底注值
        /// </summary>
        public int QRBase
        {
            // QRBase, QRJoin and QRMax are independent ints. Nothing ensures QRJoin <= QRMax, so a
            // room with join 500 and max 100 is stored as given.
            get { return this._qRBase; }
            set { this._qRBase = value; }
        }
        /// <summary>
        /// 能进最低的钱
        /// </summary>
        public int QRJoin
        {
            get { return this._qRJoin; }
            set { this._qRJoin = value; }
        }
        /// <summary>
        /// 最高钱
        /// </summary>
        public int QRMax
        {
            get { return this._qRMax; }
            set { this._qRMax = value; }
        }
        /// <summary>
        /// 房间沉默
        /// </summary>
        public int QROnlineBse
        {
            get { return this._qROnlineBse; }
            set { this._qROnlineBse = value; }
        }
        /// <summary>
        /// /房间开关
        /// </summary>
        public bool QROpen
        {
            // A bool, so a room is either open or not; there is no third state.
            get { return this._qROpen; }
            set { this._qROpen = value; }
        }
        /// <summary>
        /// 房间名字
        /// </summary>
        public string QRName
        {
            get { return this._qRName; }
            set { this._qRName = value; }
        }
        /// <summary>
        /// 房间下标
        /// </summary>
        public int QRIndex
        {
            // QRIndex is an ordinary int, and nothing keeps indexes unique or contiguous across
            // rooms.
            get { return this._qRIndex; }
            set { this._qRIndex = value; }
        }
        /// <summary>
        /// 游戏房间唯一标识
        /// </summary>
        public string QRRoomId
        {
            // The room id is a string distinct from the integer ID key, and nothing here makes it
            // unique.
            get { return this._QRRoomId; }
            set { this._QRRoomId = value; }
        }
        /// <summary>
        /// 房间服务器ip
        /// </summary>
        public string QRHost
        {
            // Host and port are separate strings. The port is not parsed, so "8080" and "abc" are
            // both accepted, and a caller must convert it before using it as a number.
            get { return this._QRHost; }
            set { this._QRHost = value; }
        }
        /// <summary>
        /// 房间服务器端口
        /// </summary>
        public string QRPort
        {
            get { return this._QRPort; }
            set { this._QRPort = value; }
        }
        /// <summary>
        /// 游戏启动器
        /// </summary>
        public string QRBootFile
        {
            // The launcher string is stored as given, with no path or existence check.
            get { return this._QRBootFile; }
            set { this._QRBootFile = value; }
        }
        /// <summary>
        /// 启动时带入游戏siteid
        /// </summary>
        public string QRSiteid
        {
            get { return this._QRSiteid; }
            set { this._QRSiteid = value; }
        }
        /// <summary>
        /// 推广人
        /// </summary>
        public string QRReferrer
        {
            get { return this._QRReferrer; }
            set { this._QRReferrer = value; }
        }
        /// <summary>
        /// 计费代码
        /// </summary>
        public string QRRecharge
        {
            get { return this._QRRecharge; }
            set { this._QRRecharge = value; }
        }

    }
}
