using Mediachase.Data.Provider.Internal;

namespace Mediachase.BusinessFoundation.Data.Meta
{
    /// <summary>
	/// A collection of MetaObjectProperty.
	/// </summary>
    ///	<threadsafety static="true" instance="false" />
	public class MetaObjectPropertyCollection : IndexedCollectionBase<MetaObjectProperty>
    {
        #region Constructor
        /// <summary>
        /// Create MetaObjectPropertyCollection .
        /// </summary>
        internal MetaObjectPropertyCollection () : base (delegate(MetaObjectProperty x) { return x.Name; })
        {
        }
        #endregion

        /// <summary>
        /// Adds the property.
        /// </summary>
        /// <param name="property">The property.</param>
        internal void Add(MetaObjectProperty property)
        {
            base.AddItem(property);
        }

        /// <summary>
        /// Removes the property at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        internal void RemoveAt(int index)
        {
            base.RemoveItemAt(index);
        }
	}
}
