using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation.Data.Business
{
	/// <summary>
	/// The properties of an <see cref="EntityObject"/>, by name (case ignored).
	/// </summary>
	[Serializable]
	public class EntityObjectPropertyCollection : KeyedCollection<string, EntityObjectProperty>
	{
		public EntityObjectPropertyCollection()
			: base(StringComparer.OrdinalIgnoreCase)
		{
		}

		protected override string GetKeyForItem(EntityObjectProperty item)
		{
			return item.Name;
		}

		/// <summary>
		/// Gets the property with the name, or null.
		/// </summary>
		public new EntityObjectProperty this[string name]
		{
			get
			{
				if (name != null && this.Contains(name))
					return base[name];
				return null;
			}
		}

		/// <summary>
		/// Adds a property with the name and value.
		/// </summary>
		public EntityObjectProperty Add(string name, object value)
		{
			EntityObjectProperty property = new EntityObjectProperty(name, value);
			this.Add(property);
			return property;
		}

		/// <summary>
		/// Gets a value indicating whether there is a property with the name.
		/// </summary>
		public bool ContainsKey(string name)
		{
			return name != null && this.Contains(name);
		}

		/// <summary>
		/// Gets the value of the property, or the default value when there is no such property or
		/// its value is null.
		/// </summary>
		public T GetValue<T>(string name, T defaultValue)
		{
			EntityObjectProperty property = this[name];
			if (property == null || property.Value == null)
				return defaultValue;
			return (T)property.Value;
		}

		/// <summary>
		/// Returns a new array of the properties.
		/// </summary>
		public EntityObjectProperty[] ToArray()
		{
			EntityObjectProperty[] items = new EntityObjectProperty[this.Count];
			this.CopyTo(items, 0);
			return items;
		}
	}
}
