using com.ixvavia.common.Enums;
using com.ixvavia.model;

namespace com.ixvavia.business.Control
{
    /// <summary>回收站: records what the back office deleted, and restores or purges it.</summary>
    public class Recycle
    {
        private readonly com.ixvavia.database.Recycle _recycle = new com.ixvavia.database.Recycle();

        /// <summary>记录一条删除 (id of the deleted row, its kind, its name, who deleted it).</summary>
        public void DeleteItem(long id, Recycles type, string name, string operatorName)
        {
            _recycle.Add(new xy_recycle
            {
                DataId = (int)id,
                Type = (int)type,
                Information = name,
                Account = operatorName,
                Date = XY.NowTime
            });
        }

        /// <summary>恢复数据</summary>
        public string DataBack(string id)
        {
            xy_recycle item = _recycle.DataBack(XY.ToInt(id));
            if (item == null)
            {
                return Lng.Lang("MSG-0085");
            }
            XY.Cache.Clear();
            return _recycle.CallBack((Recycles)item.Type, item) == RecyclesBack.Sole ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>彻底删除</summary>
        public string DataDelete(string id)
        {
            xy_recycle item = _recycle.DataBack(XY.ToInt(id));
            if (item == null)
            {
                return Lng.Lang("MSG-0085");
            }
            XY.Cache.Clear();
            return _recycle.DeleteData((Recycles)item.Type, item) == RecyclesBack.Sole ? "200" : Lng.Lang("MSG-0085");
        }
    }
}
