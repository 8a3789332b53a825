/*
 * An ITemplateSource over any object that can be indexed by a string key. An IDictionary is read
 * through its indexer, and anything else through a public instance Item[string] property found by
 * reflection. The parameterless constructor wraps an empty NameValueCollection, which takes the
 * reflection path.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Mediachase.BusinessFoundation.Data
{
	public class TemplateSource : ITemplateSource
	{
		#region ITemplateSource Members

        /// <summary>
        /// This method is virtual and the explicit interface member forwards to it, so an override
        /// also governs lookups made through ITemplateSource.
        /// </summary>
        public virtual object GetValue(string key)
		{
			if (this._innerValues is IDictionary)
				return ((IDictionary)this._innerValues)[key];
			
			PropertyInfo propInfo = GetItemPropertyInfo();
			return propInfo.GetValue(this._innerValues, new object[] { key });
		}

		#endregion

		private object _innerValues = null;
		protected object InnerValues
		{
			get { return _innerValues; }
			set { _innerValues = value; }
		}

		public TemplateSource() : this(new System.Collections.Specialized.NameValueCollection())
		{ }

		public TemplateSource(object externalSource)
		{
			if (externalSource == null)
				throw new ArgumentNullException("externalSource");

			_innerValues = externalSource;
		}

		#region ITemplateSource Members

		object ITemplateSource.GetValue(string key)
		{
			return GetValue(key);
		}

		#endregion

		/// <summary>
		/// Looked up on every call; throws ArgumentException when the wrapped type has no public
		/// indexer that takes a single string.
		/// </summary>
		protected virtual PropertyInfo GetItemPropertyInfo()
		{
			PropertyInfo itemProp = _innerValues.GetType().GetProperty("Item",
				BindingFlags.Public | BindingFlags.Instance, null, null, new Type[] { typeof(string) }, null);

			if (itemProp == null)
				throw new ArgumentException("The externalSource doesn't support Item[string name] property.");

			return itemProp;
		}
	}
}
