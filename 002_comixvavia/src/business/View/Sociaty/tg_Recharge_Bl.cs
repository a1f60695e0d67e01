/*
 * Handles the business side of promotion-ratio (fcbl) records: lookups by id, account or spreadID,
 * plus form posts that add, update, change State or delete a record. Each method goes through the
 * one database-layer tg_Recharge_Bl held in _recharge, and some steps also build SQL strings and
 * run them on an engine from EngineFactory. Add is the main path. It resolves the posted username
 * to an account, stops if the separate Recharge_Bl store already has that account, and then either
 * updates an existing JI == 1 record with its spread user and tg_xinzi row, or inserts a new
 * record, spread user and tg_xinzi row. Most methods return "200" or a localized message.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using com.ixvavia.database;
using com.ixvavia.engine;
using System.Data;


namespace com.ixvavia.business.View.Sociaty
{
   public class tg_Recharge_Bl
    {

       /// <summary>
       /// Returns whatever the database layer yields for this id, with no check made here.
       /// </summary>
       public com.ixvavia.model.tg_Recharge_Bl GetRecharge(int Id)

       {
           return  _recharge.GetRecharge(Id);
       
       }



       public model.tg_Recharge_Bl GetRechargeAccount(string Account)
       {
           return _recharge.GetRechargeAccount(Account);
       }

       /// <summary>
       /// Overload keyed by the integer spreadID. Add reaches it with the account's numeric ID.
       /// </summary>
       public model.tg_Recharge_Bl GetRechargeAccount(int spreadID)
       {
           return _recharge.GetRechargeAccount(spreadID);
       }


       /// <summary>
       /// Created for each instance of this class and used by every method below.
       /// </summary>
       private com.ixvavia.database.tg_Recharge_Bl _recharge = new com.ixvavia.database.tg_Recharge_Bl();


       public string Add(NameValueCollection form)
       {

           // Resolves the posted Username. ToString() throws if the field is absent, and an
           // unknown user returns the localized message MSG-0148.
           var ac = _recharge.GetAccount(form["Username"].ToString());
           if (ac == null) return Lng.Lang("MSG-0148");

           Recharge_Bl xrecharge = new Recharge_Bl();
           // Any record found for this account in the separate Recharge_Bl store blocks the add
           // with a fixed message.
           var x = xrecharge.GetRechargeAccount(ac.Account);
           if (x != null)
           {
               return "旧版cp系统已经存在推广关系，新版系统不能增加推广关系。";
           }



           // Whether a record already exists for the account decides between the update branch and
           // the insert branch.
           var hs = _recharge.GetRechargeAccount(ac.Account);
           if (hs != null)
           {
               // Only records with JI equal to 1 may be updated. Any other JI value returns the
               // fixed refusal in the else branch.
               if (hs.JI == 1)
               {
                   //修改推广员
                   var spader = new tg_Spread().GetSpreadUser(ac.ID);
                   // Builds a new business instance, which forwards to the database overload
                   // GetRechargeAccount(int) using ac.ID.
                   var sper = new tg_Recharge_Bl().GetRechargeAccount(ac.ID);
                   if (sper != null)
                   {

                       // If spader was not found, its update is skipped here and the row is
                       // inserted further down.
                       sper.fcbl = Convert.ToDecimal(form["fcbl"]);
                       _recharge.Update(sper);
                       if (spader != null)
                       {
                           spader.SPro = Convert.ToDecimal(form["fcbl"]);
                           var z = _recharge.Update(spader);
                       }

                       var cp = EngineFactory.CreateEngine();

                       // Also writes the new fcbl to every row whose ji equals this account's ID.
                       // For example, an ac.ID of 57 gives "where ji=57".
                       string sqm = "update tg_Recharge_Bl set fcbl =" + Convert.ToDecimal(form["fcbl"]) + " where ji=" + ac.ID;

                       int sh = cp.Update(sqm);
                   }
                   // The spread user decides the result. If one is found, SPro is set again and
                   // tg_xinzi is upserted. If none is found, a new spread user is inserted.
                   if (spader != null)
                   {

                       //修改spea表
                       spader.SPro = Convert.ToDecimal(form["fcbl"]);
                       _recharge.Update(spader);



                       var cp = EngineFactory.CreateEngine();

                       // Inserts a tg_xinzi row holding the user and the posted idhao as
                       // neichongid, or updates neichongid if a row for that user already exists.
                       string sqm = "if not exists (select * from tg_xinzi where userid=" + ac.ID + ") insert into tg_xinzi (userid,neichongid)values(" + ac.ID + "," + XY.ToInt(form["idhao"]) + ") else update tg_xinzi set neichongid=" + XY.ToInt(form["idhao"]) + " where userid=" + ac.ID;

                       int sh = cp.Update(sqm);

                       // Success is judged only by this statement's row count, not by the earlier
                       // Update calls.
                       return sh > 0 ? "200" : Lng.Lang("MSG-0085");

                   }
                   else
                   {
                       //插入表
                       spader = new model.tg_SpreadUser()
                      {
                          Phone = "",
                          Cash_Money = 0,
                          D_Account = "",
                          D_Bank = "",
                          D_UserName = "",
                          datetime = DateTime.Now,
                          Email = "",
                          QQ = "",
                          Spread_ID = (ac.ID).ToString(),
                          SPro = Convert.ToDecimal(form["fcbl"]),
                          SQ_Cash_Money = 0,
                          Sur_Money = 0,
                          U_Card = "",
                          UserName = "",
                          yiji_id = "1"

                      };
                       // The result here depends only on this insert's count.
                       var z = _recharge.Add(spader);

                       return z > 0 ? "200" : Lng.Lang("MSG-0085");


                   }

               }
               else
               {
                   return "二级推广员不能修改成一级推广员。";
               }
           }
           else
           {
               //增加推广员
               var ss = new model.tg_Recharge_Bl()
               {
                   username = form["Username"],
                   Account = ac.Account,
                   UserID = ac.ID,
                   fcbl = Convert.ToDecimal(form["fcbl"]),
                   datetime = DateTime.Now,
                   JI = 1

               };
               // A new top-level record gets a matching spread user whose SPro equals fcbl and
               // whose yiji_id is "1".
               var spader = new model.tg_SpreadUser()
               {
                   Phone = "",
                   Cash_Money = 0,
                   D_Account = "",
                   D_Bank = "",
                   D_UserName = "",
                   datetime = DateTime.Now,
                   Email = "",
                   QQ = "",
                   Spread_ID = (ac.ID).ToString(),
                   SPro = Convert.ToDecimal(form["fcbl"]),
                   SQ_Cash_Money = 0,
                   Sur_Money = 0,
                   U_Card = "",
                   UserName = form["Username"],
                   yiji_id = "1"

               };
               // The spread user is inserted before the recharge record. Only the second insert's
               // count decides the message, and the tg_xinzi result sh is not checked.
               _recharge.Add(spader);
               var z = _recharge.Add(ss);

               string sqm = "if not exists (select * from tg_xinzi where userid=" + ac.ID + ") insert into tg_xinzi (userid,neichongid)values(" + ac.ID + "," + XY.ToInt(form["idhao"]) + ") else update tg_xinzi set neichongid=" + XY.ToInt(form["idhao"]) + " where userid=" + ac.ID;

               var cp = EngineFactory.CreateEngine();

               int sh = cp.Update(sqm);

               // Success returns MSG-0151 here, not the "200" returned by the update branch.
               return z > 0 ? Lng.Lang("MSG-0151") : Lng.Lang("MSG-0085");
           }

       }
       //查看推广员
       public System.Collections.Generic.IList<com.ixvavia.model.tg_Recharge_Bl> Seach(System.Web.HttpRequest Request, int pagesize, int index, out int count)
       {

           // Only the username parameter filters the search. pagesize and index pass straight
           // through for paging, and count comes back from the database layer.
           string name = Request.Params["username"];




           return _recharge.Seach(name, pagesize, index, out count);
       }


       public DataSet Seachc(string acc, string addtime_start, string addtime_end, int shu, int ye, out int count)
       {
           string name = acc;
           
           DateTime? addtimes=null;
           
           // An empty start falls back to 2010-1-1. A null start is not treated as empty.
           if (addtime_start != "")
           {
               addtimes = XY.ToDateTime(addtime_start);
           }
           else
           {
               addtimes = XY.ToDateTime("2010-1-1");
           }

           DateTime? addtimee = null;

           if (addtime_end != "")
           {
                 // Appending 23:59:59 makes the whole end day fall inside the range.
                 addtimee= XY.ToDateTime(addtime_end + " 23:59:59");
           }
           else
           {
               // With no end given, the range runs up to the current moment.
               addtimee = XY.ToDateTime(DateTime.Now);
           }



            

           return _recharge.Seach(name, addtimes, addtimee, shu, ye, out count);
       }
       


       //更新账户信息
       public string zt(NameValueCollection form)
       {

           int id = XY.ToInt(form["evid"]);

           // zt sets State to 1 and hf sets it to 0. Both save through Update and return "200"
           // when a row changed.
           var Bl = _recharge.GetRecharge(id);


           Bl.State = 1;

           var v = _recharge.Update(Bl);

           return v > 0 ? "200" : Lng.Lang("MSG-0085");
       }

       public string hf(NameValueCollection form)
       {


           int id = XY.ToInt(form["evid"]);

           var Bl = _recharge.GetRecharge(id);


           Bl.State = 0;

           var v = _recharge.Update(Bl);

           return v > 0 ? "200" : Lng.Lang("MSG-0085");
       }




       public string delete(NameValueCollection form)
       {


           int id = XY.ToInt(form["evid"]);

           var Bl = _recharge.GetRecharge(id);

           // State is set to 2 before the object is passed to Delete.
           Bl.State = 2;

           var v = _recharge.Delete(Bl);


           // Rows keyed by this record's UserID are then removed from four related tables whatever
           // v was, so the returned status reflects only the first delete.
           var sqlp = EngineFactory.CreateEngine();

           sqlp.Delete("delete from tg_Spread_Admin where SpreadID='" + Bl.UserID + "'");
           sqlp.Delete("delete from tg_Recharge where Spread_ID='" + Bl.UserID + "'");
           sqlp.Delete("delete from tg_youxilian where name='" + Bl.UserID + "'");
           sqlp.Delete("delete from tg_SpreadUser where Spread_ID='" + Bl.UserID + "'");
           
           return v > 0 ? "200" : Lng.Lang("MSG-0085");
       }



    }
}
