/*
 * Page that answers with district rows as UTF-8 JSON. Page_Load resets the response and its
 * headers, then OutPutJson queries xy_common_district using the ui and spad request parameters and
 * writes the serialized list.
 */
using System;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using com.ixvavia.database;
using com.ixvavia.model;	

namespace com.ixvavia.business
{
    /// <summary>
    /// 获取城市信息
    /// </summary>
    public class JsonCityDatas : System.Web.UI.Page
    {
        private void JsonCityDatas_Error(object sender, EventArgs e)
        {
           
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Error += new EventHandler(JsonCityDatas_Error);
            var resp = Response;
            resp.Clear();
            resp.ContentEncoding = Encoding.GetEncoding("utf-8");
            resp.ContentType = "application/Json";
            resp.Charset = "utf-8";
            
           OutPutJson(Request,Response);
        }

        private void OutPutJson(HttpRequest Request,HttpResponse Response)
        {
            string sql = "select * from xy_common_district";

            var upip = XY.ToInt(Request.Params["ui"], 0);

            // A ui of -999 writes nothing, which leaves the JSON response body empty.
            if (upip == -999)
            {

            }
            else
            {
                // Values below 1 are raised to 0, so ui=-5 lists the rows whose upid is 0.
                if (upip < 1)
                {
                    upip = 0;
                }
                IList<xy_common_district> districts;
                // spad=uuip fetches the single row whose id equals ui; any other spad lists the
                // rows whose upid equals ui, ordered by id.
                if ((Request.Params["spad"] ?? "") == "uuip")
                {
                    sql = sql + " where id = " + upip;
                }
                else
                {
                    sql = sql + " where upid = " + upip + " order by id asc";
                }
                districts = new General().GetDatas<xy_common_district>(sql);
                Response.Write(XY.JToJson(districts));
            }
        }
    }
}
