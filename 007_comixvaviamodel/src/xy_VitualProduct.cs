/*
 * Holds one virtual item entry as IModelContext properties that store and return values unchanged.
 * It contains integer ids, a name, card and password strings, an add time, a send time kept as a
 * string, send and delete flags, and a sending-user string.
 */
using System;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
   public partial class xy_VitualProduct:IModelContext
    {
       public int ID
       {
           get
           {
               return this._ID;
           }
           set
           {
               this._ID = value;
           }
       }
        /// <summary>
        /// pId is a plain int with no check that it points at an existing product.
        /// </summary>
        public int pId
       {
           get
           {
               return this._pId;
           }
           set
           {
               this._pId = value;
           }
       }
        public string Name
       {
           get
           {
               return this._Name;
           }
           set
           {
               this._Name = value;
           }
       }
        public int Uid
       {
           get
           {
               return this._Uid;
           }
           set
           {
               this._Uid = value;
           }
       }
        /// <summary>
        /// The card and password strings are stored and returned verbatim; nothing here transforms
        /// them.
        /// </summary>
        public string cardId
       {
           get
           {
               return this._cardId;
           }
           set
           {
               this._cardId = value;
           }
       }
        public string pswd
       {
           get
           {
               return this._pswd;
           }
           set
           {
               this._pswd = value;
           }
       }
        public DateTime addTime
       {
           get
           {
               return this._addTime;
           }
           set
           {
               this._addTime = value;
           }
       }
        /// <summary>
        /// sendTime is a string while addTime is a DateTime, so comparing them requires parsing
        /// sendTime first. Any text, including an empty string, is accepted.
        /// </summary>
        public string sendTime
       {
           get
           {
               return this._sendTime;
           }
           set
           {
               this._sendTime = value;
           }
       }
        /// <summary>
        /// isSend is not tied to sendTime or sendUser, so setting it true leaves those fields
        /// unchanged.
        /// </summary>
        public bool isSend
       {
           get
           {
               return this._isSend;
           }
           set
           {
               this._isSend = value;
           }
       }
        public string sendUser
       {
           get
           {
               return this._sendUser;
           }
           set
           {
               this._sendUser = value;
           }
       }
        public bool isdelete
       {
           get
           {
               return this._isdelete;
           }
           set
           {
               this._isdelete = value;
           }
       }
    }
}
