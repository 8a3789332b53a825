using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// Ignore elements are used for the following cases:
	/// - legacy schema, need "deprecation" of some tables that should not be included in BF schema (to disable
	/// creation of Table, MetaClass for it, so it will become not usable.
	/// - when schemas need flexibility, and you have to "filter out" what should be included - ignore elements are used
	/// to exclude what was included by patterns from the include rule.
	/// </summary>
	[XmlType("Ignore")]
	public class IgnoreElement
	{
		#region Fields
		private string _id;
		private string _keyPattern;
		private string _parentKeys;
		private string[] _tmpParentKeys;
		#endregion

		#region .ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="IgnoreElement"/> class.
		/// </summary>
		public IgnoreElement()
		{
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[XmlAttribute("id")]
		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Gets or sets the key pattern.
		/// </summary>
		/// <value>The key pattern.</value>
		[XmlAttribute("name")]
		public string NamePattern
		{
			get { return _keyPattern; }
			set { _keyPattern = value; }
		}

		/// <summary>
		/// Gets or sets the parent keys.
		/// </summary>
		/// <value>The parent keys.</value>
		[XmlAttribute("parentKeys")]
		public string ParentKeys
		{
			get { return _parentKeys; }
			// Setting ParentKeys clears the cached split, so the next GetParentKeyPatterns call
			// reflects the new value.
			set { _tmpParentKeys = null; _parentKeys = value; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets the parent key patterns.
		/// </summary>
		/// <returns></returns>
		public string[] GetParentKeyPatterns()
		{
			// The result is computed once and cached. Callers receive the same array each time, so
			// changing it changes later results.
			if (_tmpParentKeys != null)
				return _tmpParentKeys;

			// Null or empty ParentKeys gives an empty array, never null. Otherwise the value is
			// split on ';', so for example "a;b" gives ["a", "b"].
			if (string.IsNullOrEmpty(this.ParentKeys))
				_tmpParentKeys = new string[0];
			else
				_tmpParentKeys = this.ParentKeys.Split(';');
			return _tmpParentKeys;
		}
		#endregion
	}
}
