/*
 * Wraps a string-to-object dictionary that is used to build query strings. The caller passes the
 * dictionary in, may reorder it with Sort, and reads it out with ToQueryString or GetValue. Sort
 * replaces the held dictionary with a newly built one in the chosen order, and ToQueryString walks
 * entries in the order the dictionary enumerates them. Sort therefore has to run before
 * ToQueryString for the order to show in the output.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

#endregion

namespace com.ixvavia.business.CallBack.lannorix
{
    /// <summary>
    ///     Dictionary
    ///     方法:
    ///     1.ToQueryString 字典转成QueryString
    ///     2.GetValue 获取字典里某个指定key的value
    ///     3.Sort 字典排序
    /// </summary>
    public class SupperDictionary
    {
        /// <summary>
        /// Until the first Sort this is the same dictionary object the caller passed, so later
        /// changes by the caller show up here. After Sort it is a new dictionary.
        /// </summary>
        private Dictionary<string, object> _queryString;

        public SupperDictionary(Dictionary<string, object> parm)
        {
            _queryString = parm;
        }

        /// <summary>
        ///     排序
        /// </summary>
        /// <param name="sd">升/降序</param>
        public void Sort(Sorted sd)
        {
            // Any value other than ASC, DESC included, takes the descending branch. Keys are
            // compared with the default string ordering.
            switch (sd)
            {
                case Sorted.ASC:
                    _queryString =
                        _queryString.OrderBy(idc => idc.Key).ToDictionary(o => o.Key, p => p.Value);
                    break;
                default:
                    _queryString =
                        _queryString.OrderByDescending(idc => idc.Key).ToDictionary(o => o.Key, p => p.Value);
                    break;
            }
        }

        /// <summary>
        ///     排序
        /// </summary>
        /// <param name="sd">升/降序</param>
        /// <param name="according">根据Key 或者Value 排序</param>
        public void Sort(Sorted sd, Accord according)
        {
            // KEY defers to the key-only overload, and any other Accord value sorts by value.
            if (according == Accord.KEY)
                Sort(sd);
            else
            {
                if (sd == Sorted.ASC)
                    _queryString =
                        _queryString.OrderBy(idc => idc.Value).ToDictionary(o => o.Key, p => p.Value);
                else
                    _queryString =
                        _queryString.OrderByDescending(idc => idc.Value)
                            .ToDictionary(o => o.Key, p => p.Value);
            }
        }

        /// <summary>
        ///     转成QueryString
        /// </summary>
        /// <returns></returns>
        public string ToQueryString()
        {
            var result = "";
            foreach (var item in _queryString)
                result += item.Key + "=" + item.Value + "&";

            // Each pair adds a trailing '&', which is cut off here. For example, {a:1, b:2} builds
            // "a=1&b=2&" and returns "a=1&b=2". An empty dictionary returns "".
            if (result.Length > 1) result = result.Substring(0, result.Length - 1);
            return result;
        }

        /// <summary>
        ///     转成QueryString
        /// </summary>
        /// <param name="options">是否清除空的参数</param>
        /// <returns></returns>
        public string ToQueryString(StringSplitOptions options)
        {
            var result = "";
            foreach (var item in _queryString)
                if (options == StringSplitOptions.RemoveEmptyEntries &&
                    !string.IsNullOrEmpty("" + item.Value))
                    result += item.Key + "=" + item.Value + "&";
            if (result.Length > 1) result = result.Substring(0, result.Length - 1);
            return result;
        }

        public T GetValue<T>(string key)
        {
            // A missing key returns default(T), meaning null for reference types or 0 for int,
            // instead of throwing. A present value that is not a T makes the cast throw
            // InvalidCastException.
            if (_queryString.ContainsKey(key))
                return (T) _queryString[key];
            return default(T);
        }

        public object GetValue(string key)
        {
            // Reuses the generic overload with object, so it returns the stored value unchanged,
            // or null when the key is absent.
            return GetValue<object>(key);
        }

        #region Nested type: Accord

        public enum Accord
        {
            KEY,
            VALUE
        }

        #endregion

        #region Nested type: Sorted

        public enum Sorted
        {
            ASC,
            DESC
        }

        #endregion
    }
}
