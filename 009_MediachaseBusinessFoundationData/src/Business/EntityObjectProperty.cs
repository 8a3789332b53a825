using System;

namespace Mediachase.BusinessFoundation.Data.Business
{
	/// <summary>
	/// A named value of an <see cref="EntityObject"/>.
	/// </summary>
	[Serializable]
	public class EntityObjectProperty
	{
		private string _name;
		private object _value;

		public EntityObjectProperty()
		{
		}

		public EntityObjectProperty(string name, object value)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			_name = name;
			_value = value;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
