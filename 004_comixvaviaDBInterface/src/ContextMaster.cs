/*
 * Base type for contexts: it reports the runtime type's GUID as a string, returns a constant from
 * ToString, and turns direct calls to Equals into compile errors.
 */
namespace com.ixvavia.DB.Interface {
    /// <summary>
    /// 上下文的基础类型
    /// </summary>
    public class ContextMaster {
        /// <summary>
        /// 获取类型的GUID
        /// </summary>
        /// <returns></returns>
        public string GetGUID() {
            // GetType() gives the runtime type, so a subclass instance reports the subclass's
            // GUID.
            return GetType().GUID.ToString();
        }

        public override string ToString() {
            // Every instance returns the same constant, whatever its type or state.
            return "maintainer@mail.example";
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// The true flag makes any call bound to this override a compile error.
        /// </summary>
        [System.Obsolete("不允许使用这个方法", true)]
        public override bool Equals(object obj) {
            return base.Equals(obj);
        }
    }
}
