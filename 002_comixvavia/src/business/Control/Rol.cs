/*
 * Thin facade over database.Rol for per-user xy_rol records. It covers lookups by user and answer,
 * by key or by value, and add and add-or-edit, which return the data layer's result unchanged.
 * GetItemk and GetItemv unwrap a single field and return null when no record matches.
 */
using System.Collections.Generic;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using com.ixvavia.database;
using System.Security.Cryptography;




namespace com.ixvavia.business.Control
{
    public class Rol
    {
        /// <summary>
        /// One data-access instance is shared by every call on this object.
        /// </summary>
        database.Rol _rol = new database.Rol();
        public IList<xy_rol> GetRolByAccount(int uid, string userqa)
        {

            return _rol.GetUserIdByqa(uid, userqa);

        }

        public string GetItemk(long uid, string key)
        {
            var xy_q = _rol.GetItemk(uid,key);
            if(xy_q != null)
            {
                return xy_q.sy_Key;
            }else
            {
                return null;
            }
        }

        public string GetItemv(long uid, string value)
        {
            var xy_q = _rol.GetItemv(uid, value);
            if (xy_q != null)
            {
                return xy_q.sy_Value;
            }
            else
            {
                return null;
            }
        }

        public xy_rol GetUserRolById(int uid)
        {
            return _rol.GetUserRolById(uid);
        }
        public long Add(xy_rol source)
        {
            return _rol.Add(source);
        }
        public long AddEdit(xy_rol source)
        {
            return _rol.AddEdit(source);
        }
    }
}
