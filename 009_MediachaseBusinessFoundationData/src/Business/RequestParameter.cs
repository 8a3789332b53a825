using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation.Data.Business
{
	/// <summary>
	/// A named parameter of a <see cref="Request"/>.
	/// </summary>
	[Serializable]
	public class RequestParameter
	{
		private string _name;
		private object _value;

		public RequestParameter(string name, object value)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			_name = name;
			_value = value;
		}

		public string Name
		{
			get { return _name; }
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}

	/// <summary>
	/// The parameters of a <see cref="Request"/>, by name.
	/// </summary>
	[Serializable]
	public class RequestParameterCollection : KeyedCollection<string, RequestParameter>
	{
		protected override string GetKeyForItem(RequestParameter item)
		{
			return item.Name;
		}

		/// <summary>
		/// Gets the parameter with the name, or null.
		/// </summary>
		public new RequestParameter this[string name]
		{
			get
			{
				if (name != null && this.Contains(name))
					return base[name];
				return null;
			}
		}

		/// <summary>
		/// Gets the value of the parameter, or the default value when there is no such parameter.
		/// </summary>
		public T GetValue<T>(string name, T defaultValue)
		{
			RequestParameter parameter = this[name];
			if (parameter == null || parameter.Value == null)
				return defaultValue;
			return (T)parameter.Value;
		}
	}
}
