using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Per-user display settings for a view: hidden field names, extra filters and sorting, and
	/// per-field attributes stored under "field:attribute" keys.
	/// </summary>
	[Serializable()]
	public class MetaViewPreference : IMetaViewPreference
	{
		#region Private Members
		private MetaView _metaView=null;
		private List<string> _hidenFields = new List<string>();

		private FilterElementCollection _filters = new FilterElementCollection();
		private SortingElementCollection _sorting = new SortingElementCollection();
		private AttributeCollection _attributes = new AttributeCollection();
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaViewPreference"/> class.
		/// </summary>
		public MetaViewPreference()
		{
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the meta view.
		/// </summary>
		/// <value>The meta view.</value>
		[XmlIgnore()]
		public MetaView MetaView
		{
			get
			{
				return _metaView;
			}
			set
			{
				_metaView = value;
			}
		}


		/// <summary>
		/// Gets the hiden fields.
		/// </summary>
		/// <value>The hiden fields.</value>
		public List<string> HidenFields
		{
			get
			{
				return _hidenFields;
			}
		}

		/// <summary>
		/// Gets or sets the attributes.
		/// </summary>
		/// <value>The attributes.</value>
		public AttributeCollection Attributes
		{
			get
			{
				return _attributes;
			}
			set
			{
				_attributes = value;
			}
		}

		/// <summary>
		/// Gets the filters.
		/// </summary>
		/// <value>The filters.</value>
		public virtual FilterElementCollection Filters
		{
			get
			{
				return _filters;
			}
		}

		/// <summary>
		/// Gets the sorting.
		/// </summary>
		/// <value>The sorting.</value>
		public virtual SortingElementCollection Sorting
		{
			get
			{
				return _sorting;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Compares the meta fields.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns></returns>
		protected virtual int CompareMetaField(MetaField x, MetaField y)
		{
			// The base comparison leaves the order as it is. List.Sort is not stable, so a
			// subclass that needs a fixed column order overrides this.
			return 0;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets the visible meta fields.
		/// </summary>
		/// <returns></returns>
		public virtual MetaField[] GetVisibleMetaField()
		{
			List<MetaField> retVal = new List<MetaField>();

			foreach (MetaField eachField in this.MetaView.AvailableFields)
			{
				// MetaView has to be set before this is called, or it throws.
				if (!this.HidenFields.Contains(eachField.Name))
					retVal.Add(eachField);
			}

			retVal.Sort(CompareMetaField);

			return retVal.ToArray();
		}


		/// <summary>
		/// Gets the attribute.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns></returns>
		public T GetAttribute<T>(string fieldName, string attributeName, T defaultValue)
		{
			if (fieldName == null)
				throw new ArgumentNullException("fieldName");
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			string key = CreateAttributeKey(fieldName, attributeName);
			if (this.Attributes.ContainsKey(key))
				return (T)this.Attributes[key];
			else
				return defaultValue;
		}

		/// <summary>
		/// Gets the attribute.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns></returns>
		public T GetAttribute<T>(string fieldName, string attributeName)
		{
			return this.GetAttribute<T>(fieldName, attributeName, default(T));
		}

		/// <summary>
		/// Gets the attribute.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns></returns>
		public object GetAttribute(string fieldName, string attributeName, object defaultValue)
		{
			if (fieldName == null)
				throw new ArgumentNullException("fieldName");
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			string key = CreateAttributeKey(fieldName, attributeName);
			if (this.Attributes.ContainsKey(key))
				return this.Attributes[key];
			else
				return defaultValue;
		}

		/// <summary>
		/// Gets the attribute.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns></returns>
		public object GetAttribute(string fieldName, string attributeName)
		{
			return this.GetAttribute(fieldName, attributeName, null);
		}

		/// <summary>
		/// Sets the attribute.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="NewValue">The new value.</param>
		/// <returns></returns>
		public bool SetAttribute<T>(string fieldName, string attributeName, T NewValue)
		{
			string key = CreateAttributeKey(fieldName, attributeName);

			// Returns false when an equal value is already stored, so the caller can skip saving;
			// any other case writes the value and returns true.
			if (this.Attributes.ContainsKey(key) && Object.Equals(this.Attributes[key], NewValue))
			{
				return false;
			}
			else
			{
				this.Attributes[key] = NewValue;
				return true;
			}
		}

		/// <summary>
		/// Creates the attribute key with fieldName and attribute Name.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns></returns>
		protected static string CreateAttributeKey(string fieldName, string attributeName)
		{
			if (fieldName == null)
				throw new ArgumentNullException("fieldName");
			if (attributeName == null)
				throw new ArgumentNullException("attributeName");

			// For example, field "Title" with attribute "Width" gives the key "Title:Width". A
			// field name that contains ':' can collide with another pair.
			return fieldName + ":" + attributeName;
		}

		/// <summary>
		/// Hides the meta field.
		/// </summary>
		/// <param name="Index">The i.</param>
		public void HideMetaField(int Index)
		{
			// Index counts visible fields in their sorted order, not AvailableFields, and an index
			// out of range throws.
			MetaField[] fields = GetVisibleMetaField();

			if (!this.HidenFields.Contains(fields[Index].Name))
				this.HidenFields.Add(fields[Index].Name);
		}

		/// <summary>
		/// Hides the meta field.
		/// </summary>
		/// <param name="MetafieldName">Name of the metafield.</param>
		public void HideMetaField(string MetafieldName)
		{
			if (!this.HidenFields.Contains(MetafieldName))
				this.HidenFields.Add(MetafieldName);
		}

		/// <summary>
		/// Shows the meta field.
		/// </summary>
		/// <param name="MetafieldName">Name of the metafield.</param>
		public void ShowMetaField(string MetafieldName)
		{
			this.HidenFields.Remove(MetafieldName);
		}

		/// <summary>
		/// Shows all meta field.
		/// </summary>
		public void ShowAllMetaField()
		{
			this.HidenFields.Clear();
		}
		#endregion

		#region IMetaViewPreference Members
		/// <summary>
		/// The interface calls go through protected virtuals, so a subclass can change what
		/// MetaView.List receives without changing the public properties.
		/// </summary>
		FilterElementCollection IMetaViewPreference.GetFilters()
		{
			return this.GetFilters();
		}

		/// <summary>
		/// Gets the filters.
		/// </summary>
		/// <returns></returns>
		protected virtual FilterElementCollection GetFilters()
		{
			return this.Filters;
		}

		SortingElementCollection IMetaViewPreference.GetSorting()
		{
			return this.GetSorting();
		}

		/// <summary>
		/// Gets the sorting.
		/// </summary>
		/// <returns></returns>
		protected virtual SortingElementCollection GetSorting()
		{
			return this.Sorting;
		}

		MetaField[] IMetaViewPreference.GetVisibleMetaField()
		{
			return this.GetVisibleMetaField();
		}
		#endregion
	}
}
