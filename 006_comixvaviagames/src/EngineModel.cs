/*
 * Serializable description of a game interface engine: authorised domains, author, version, name,
 * code text and two spare fields, each backed by a private field. The fields start as empty
 * strings and an empty list, so a new instance returns no nulls until a setter stores one. Company
 * and X2 return fixed text from getters with no field behind them, so BinaryFormatter never writes
 * them.
 */
using System;
using System.Collections.Generic;
namespace com.ixvavia.games
{
    /// <summary>
    /// 游戏接口引擎
    /// </summary>
    [Serializable]
    public class EngineModel
    {
        private string _key = "";
        /// <summary>
        /// The getter hands out the stored list itself, so a caller that adds a host changes this
        /// instance; the setter replaces the whole list.
        /// </summary>
        private List<string> _domain = new List<string>();
        private string _author = "";
        private string _ver = "";
        private string _name = "";
        private string _code = "";
        private string _additional = "";
        private string _additional2 = "";

        /// <summary>
        /// 备用配置字段2
        /// </summary>
        public string Additional2
        {
            get { return _additional2; }
            set { _additional2 = value; }
        }

        /// <summary>
        /// 备用配置字段1
        /// </summary>
        public string Additional
        {
            get { return _additional; }
            set { _additional = value; }
        }

        /// <summary>
        /// 加密的密钥
        /// </summary>
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// 用于提供接口服务的授权域名
        /// </summary>
        public List<string> Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        /// <summary>
        /// 作者
        /// </summary>
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        /// <summary>
        /// 接口的版本号
        /// </summary>
        public string Ver
        {
            get { return _ver; }
            set { _ver = value; }
        }

        /// <summary>
        /// 接口的名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 完整源码
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string Company
        {
            get { return "示例公司"; }
        }

        /// <summary>
        /// 作者联系方式
        /// </summary>
        public string X2
        {
            get { return "示例联系人,support@mail.example"; }
        }
    }
}
