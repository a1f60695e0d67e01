/*
 * Business layer for BBS boards (bbs_bk rows). It reads boards through database.bbs.bk, creates
 * boards with an optional uploaded image, renames and re-images them, and flags them deleted. It
 * also passes moderator and experience settings on to the data layer. Uploaded images are saved
 * under /upload/bbs/ with the client's file name and stored on the row as a site-relative URL.
 * Methods report success as the string 200 and failure as a localized message or -1.
 */
using System.Collections.Specialized;
using com.ixvavia.model;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System;
using System.Data;
using com.ixvavia.database;
using System.Data.SqlClient;

namespace com.ixvavia.business.View.BBS
{
    public class bk
    {
       
        /// <summary>
        /// One data-access object per instance; acc and group serve the account and group lookups
        /// in the moderator methods.
        /// </summary>
        com.ixvavia.database.bbs.bk _bk = new database.bbs.bk();
        com.ixvavia.database.Account acc = new database.Account();
        com.ixvavia.database.Group group = new database.Group();
        public com.ixvavia.model.bbs_bk GetBK(int Id)
        {
            return _bk.GetBK(Id);
        }
        public IList<com.ixvavia.model.bbs_bk> GetBKList(int gameId)
        {
            return _bk.GetBKList(gameId);
        }
        public string Add(HttpContext context)
        {
            NameValueCollection form = sdk.Form(context.Request.Form);
            string UrlPath1 = "";
            
            string fileSavePath = HttpContext.Current.Server.MapPath("/upload/bbs/");
            if (context.Request.Files["fileimg"] != null)
            {
                string FileName = context.Request.Files["fileimg"].FileName;
                // Some browsers send the full client path. Only the text after its last backslash
                // is kept, so C:\pics\a.png becomes a.png.
                int i = FileName.IndexOf("\\");
                string fileName1 = "";
             

                if (i > 0)
                {
                    fileName1 = FileName.Substring(FileName.LastIndexOf("\\"));
                    fileName1 = fileName1.Replace("\\", "").ToString();

                }
                else
                {
                    fileName1 = FileName;
                }
                string fileName = "";
                string fileEx = "";
             
                // GetFileName also strips any forward-slash path that is left.
                fileName1 = System.IO.Path.GetFileName(fileName1);
                var file = System.Web.HttpContext.Current.Request.Files["fileimg"];
                if (fileName1 != string.Empty)
                {

                    string kzm = System.IO.Path.GetExtension(file.FileName);
                    // Only these exact lower-case extensions pass; for example, photo.JPG is
                    // refused.
                    if (!(kzm == ".jpg" || kzm == ".gif" || kzm == ".png" || kzm == ".jpeg"))
                    {
                        return "图片格式错误,仅可上传:jpg jpeg gif png等";
                    }


                    fileName = FileName; //客户端文件路径
                    fileEx = fileName.Substring(fileName.LastIndexOf(".")); //文件扩展名
                    // A file that already has the same name in the folder is overwritten.
                    file.SaveAs(fileSavePath + fileName1);
                }

                // This is set whenever the fileimg field is present, even when its name is empty,
                // giving just /upload/bbs/.
                UrlPath1 = "/upload/bbs/" + fileName1;
            }
            com.ixvavia.model.bbs_bk model = new model.bbs_bk
            {
                Gameid = form["compgame"],
                bkname = form["txtBKName"],
                img = UrlPath1,
                Jibie =Convert.ToInt32( form["txtjibie"].Trim()),
                IsDelete = 0

            };
            // A game id of 0 is replaced with the text of a subquery for the next id in bbs_bk.
            if (model.Gameid == "0")
            {
                model.Gameid = "(select max(id+1) from bbs_bk )";
            }
            long num = 0;
            num = _bk.Add<model.bbs_bk>(model);
            // A positive id or row count from Add means success.
            return num > 0 ? "200" : Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// Renames a board and, when fileimg1 carries a file, also replaces its image. It builds
        /// the UPDATE text itself, passing every value through SqlText.
        /// </summary>
        public string gai(HttpContext context)
        {
            NameValueCollection form = sdk.Form(context.Request.Form);
            string UrlPath1 = "";

            string fileSavePath = HttpContext.Current.Server.MapPath("/upload/bbs/");
            if (context.Request.Files["fileimg1"] != null && context.Request.Files["fileimg1"].FileName != string.Empty)
            {
                string FileName = context.Request.Files["fileimg1"].FileName;
                string kzm = System.IO.Path.GetExtension(FileName);
                // Here the extension is checked before the name is processed, and the file is
                // saved only after that check passes.
                if (!(kzm == ".jpg" || kzm == ".jpeg" || kzm == ".png" || kzm == ".gif"))
                {
                    return "请上传图片文件";
                }


                int i = FileName.IndexOf("\\");
                string fileName1 = "";


                if (i > 0)
                {
                    fileName1 = FileName.Substring(FileName.LastIndexOf("\\"));
                    fileName1 = fileName1.Replace("\\", "").ToString();

                }
                else
                {
                    fileName1 = FileName;
                }
                string fileName = "";
                string fileEx = "";

                fileName1 = System.IO.Path.GetFileName(fileName1);
                var file = System.Web.HttpContext.Current.Request.Files["fileimg1"];
                if (fileName1 != string.Empty)
                {
                    fileName = FileName; //客户端文件路径
                    fileEx = fileName.Substring(fileName.LastIndexOf(".")); //文件扩展名
                   
                    file.SaveAs(fileSavePath + fileName1);
                }

                UrlPath1 = "/upload/bbs/" + fileName1;
            }



            com.ixvavia.DB.Interface.IDataBase _dataBase = com.ixvavia.engine.EngineFactory.CreateEngine();
            string sql = "";
            // This repeats the upload condition, so the img column is rewritten only when a new
            // file was supplied.
            if (context.Request.Files["fileimg1"] != null && context.Request.Files["fileimg1"].FileName != string.Empty)
            {
                sql = "update bbs_bk set img='" + SqlText(UrlPath1) + "',bkname='" + SqlText(form["txtBKName1"].Trim()) + "' where id='" + SqlText(form["ida"].Trim()) + "'";
            }
            else
            {
                sql = "update bbs_bk set bkname='" + SqlText(form["txtBKName1"].Trim()) + "' where id='" + SqlText(form["ida"].Trim()) + "'";
            }
            int result = _dataBase.Update(sql);
            // Returns -1 when no row was changed, for example when ida matches no board.
            return result > 0 ? "200" : "-1";
        }
        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil, and null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        public string update(NameValueCollection form)
        {
            // The board id comes from evid, and the board must exist because its fields are set
            // directly.
            int id = XY.ToInt(form["evid"]);

            model.bbs_bk bk = _bk.GetBK(id);
            bk.bkname = form["txtBKName"];
            bk.Gameid = form["compgame"];
            long result = _bk.Update<model.bbs_bk>(bk);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }
        public string delete(NameValueCollection form)
        {
            int id = XY.ToInt(form["evid"]);

            model.bbs_bk bk = _bk.GetBK(id);
            // The flag is set on the row before it is handed to Delete.
            bk.IsDelete = 1;
            long result = _bk.Delete<model.bbs_bk>(bk);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }
        public DataSet GetGameBK(HttpRequest Request)
        {

            // Params searches the query string, form, cookies and server variables for compgame.
            string GameID = Request.Params["compgame"];

            return _bk.GetGameBK(GameID);
        }
        public DataSet GetGameBZ(HttpRequest Request)
        {

            DataSet dSet = _bk.GetGameBZ();
            return dSet;
        }
        public DataSet GetBBsjy(HttpRequest Request)
        {
            DataSet dSet = _bk.GetbbsJY();
            return dSet;
        }
        public DataSet GetGameBKzhu()
        {
            DataSet dSet = _bk.GetGameBKzhu();
            return dSet;
        }
        public string updateJY(NameValueCollection form)
        {
            string quan = form["quan"];
            // quan is expected to end with a trailing separator, which is cut off; for example,
            // 1,2,3, becomes 1,2,3. An empty value returns MSG-0193.
            if (quan != "")
            {
                quan = quan.Substring(0, quan.Length - 1);

                return _bk.GetJYgai(quan) > 0 ? "200" : Lng.Lang("MSG-0085");
            }
            else
            {
                return Lng.Lang("MSG-0193");
            }
        }
        public string updateBZ(NameValueCollection form)
        {
            string Account = form["Account"];

            string quan = form["quan"];
            model.xy_group groupM = group.GetGroupByName("BBSAdmin");
            model.xy_users UsersGrade = acc.GetUserByAccount(Account);

            // Moderator rights are passed to the data layer only for an account that exists;
            // otherwise MSG-0188 is returned.
            if (UsersGrade != null)
                return _bk.Getgai(Account, quan) > 0 ? "200" : Lng.Lang("MSG-0085");

            else
            {
                return Lng.Lang("MSG-0188");
            }
        }
        public string addBZ(NameValueCollection form)
        {

            string Account = form["Account"];

            string quan = form["quan"];
            model.xy_group groupM = group.GetGroupByName("BBSAdmin");
            model.xy_users UsersGrade = acc.GetUserByAccount(Account);

            // Same account check as updateBZ, but this adds the rights instead of changing them.
            if (UsersGrade != null)
                return _bk.GetAdd(Account, quan) > 0 ? "200" : Lng.Lang("MSG-0085");

            else
            {
                return Lng.Lang("MSG-0188");
            }
        }
        public string addJY(NameValueCollection form)
        {
            string Account = form["Account"];
            model.xy_users UsersGrade = acc.GetUserByAccount(Account);

            // Both a missing account and a failed add return MSG-0192.
            if (UsersGrade != null)
                return _bk.GetJYAdd(Account) > 0 ? "200" : Lng.Lang("MSG-0192");

            else
            {
                return Lng.Lang("MSG-0192");
            }
        }

    }
}
