using System;

namespace Mediachase.BusinessFoundation.Data.Business
{
	/// <summary>
	/// A record of a meta class as the <see cref="BusinessManager"/> hands it on: the class name,
	/// the primary key (null for a new record) and the property values.
	/// </summary>
	[Serializable]
	public class EntityObject
	{
		private string _metaClassName;
		private PrimaryKeyId? _primaryKeyId;
		private EntityObjectPropertyCollection _properties = new EntityObjectPropertyCollection();

		public EntityObject()
		{
		}

		public EntityObject(string metaClassName)
		{
			_metaClassName = metaClassName;
		}

		public EntityObject(string metaClassName, PrimaryKeyId primaryKeyId)
		{
			_metaClassName = metaClassName;
			_primaryKeyId = primaryKeyId;
		}

		/// <summary>
		/// Gets or sets the name of the meta class.
		/// </summary>
		public string MetaClassName
		{
			get { return _metaClassName; }
			set { _metaClassName = value; }
		}

		/// <summary>
		/// Gets or sets the primary key; null for a record that is not stored yet.
		/// </summary>
		public PrimaryKeyId? PrimaryKeyId
		{
			get { return _primaryKeyId; }
			set { _primaryKeyId = value; }
		}

		/// <summary>
		/// Gets the properties.
		/// </summary>
		public EntityObjectPropertyCollection Properties
		{
			get { return _properties; }
		}

		/// <summary>
		/// Gets or sets the value of the property; setting adds the property when it is missing.
		/// </summary>
		public object this[string name]
		{
			get
			{
				EntityObjectProperty property = _properties[name];
				return property == null ? null : property.Value;
			}
			set
			{
				EntityObjectProperty property = _properties[name];
				if (property == null)
					_properties.Add(name, value);
				else
					property.Value = value;
			}
		}
	}
}
