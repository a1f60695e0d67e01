/*
 * Records one entry of a user id, an integer score and a time as serializable pass-through
 * properties.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
     [Serializable]
   public partial class xy_qdday:IModelContext
    {
          public int ID
          {
              get { return this._iD; }
              set { this._iD = value; }
          }
          public int userid
          {
              get { return this._userid; }
              set { this._userid = value; }
          }
          public int score
          {
              // score is a whole-number int. Nothing here totals scores across entries or limits
              // how many entries a user has.
              get { return this._score; }
              set { this._score = value; }
          }
          public DateTime datetime
          {
              get { return this._datetime; }
              set { this._datetime = value; }
          }


    }
}
