using System;
using System.Collections;

namespace com.ixvavia.modulecontrol.Config
{
    /// <summary>
    /// Represents a typed collection of <see cref="RewriterRule"/> objects.
    /// </summary>
    /// <seealso cref="RewriterRule"/> 
    [Serializable()]
    public class RewriterRuleCollection : CollectionBase
    {
        public RewriterRuleCollection()
        {
        }

        #region Public Methods

        /// <summary>
        /// Adds a <see cref="RewriterRule"/> to the end of the collection.
        /// </summary>
        /// <param name="r">
        /// A <see cref="RewriterRule"/> to be added to the end of the collection.
        /// </param>
        /// <seealso cref="RewriterRule"/> 
        public virtual void Add(RewriterRule r)
        {
            // Goes through InnerList, so the CollectionBase OnInsert and OnValidate hooks are not
            // called, and null is accepted.
            InnerList.Add(r);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the <see cref="RewriterRule"/> at the specified index.
        /// </summary>
        public RewriterRule this[int index]
        {
            get
            {
                // Throws InvalidCastException if a non-RewriterRule was added through the IList
                // interface, and ArgumentOutOfRangeException for an index outside the list.
                return ((RewriterRule)(InnerList[index]));
            }
            set
            {
                InnerList[index] = value;
            }
        }
        #endregion
    }
}
