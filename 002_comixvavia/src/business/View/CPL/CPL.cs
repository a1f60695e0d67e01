using System.Collections.Specialized;
using com.ixvavia.model;

namespace com.ixvavia.business.View.CPL
{
    /// <summary>CPL 合作: one xy_CPL row per partner link (the form's fields by column name).</summary>
    public class CPL
    {
        public string Append(NameValueCollection form)
        {
            XY.Cache.Clear();
            long r = new com.ixvavia.database.CPL().Add(new xy_CPL
            {
                PortUid = form["PortUid"],
                HGameID = XY.ToInt(form["HGameID"], 0),
                HServerID = XY.ToInt(form["HServerID"], 0),
                HID = form["HID"],
                HKey = form["HKey"],
                HCallBack = form["HCallBack"],
                UserTo = form["UserTo"],
                UserKey = form["UserKey"],
                BelongsTo = form["BelongsTo"]
            });
            return r > 0 ? "200" : Lng.Lang("MSG-0085");
        }
    }
}
