using System;
using System.Diagnostics.CodeAnalysis;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Describes one selectable condition for the filter builder; Key identifies it, and Name and
	/// Description are shown to the user.
	/// </summary>
	[Serializable]
	public class ConditionElement
	{
		private string _key;
		private string _name;
		private string _description;
		private ConditionElementType _type;
		private string _customControlPath;
		private string _customControlType;
		private ConditionSelectItemCollection _items;

		public ConditionElement(ConditionElementType type, string key)
		{
			Type = type;
			Key = key;
		}

		public ConditionElement(ConditionElementType type, string key, string name)
		{
			Type = type;
			Key = key;
			Name = name;
		}

		public ConditionElement(ConditionElementType type, string key, string name, string description)
		{
			Type = type;
			Key = key;
			Name = name;
			Description = description;
		}

		/// <summary>
		/// Items apply only to select-type elements; the other constructors leave Items null.
		/// </summary>
		public ConditionElement(ConditionElementType type, string key, string name, string description, ConditionSelectItemCollection items)
		{
			Type = type;
			Key = key;
			Name = name;
			Description = description;
			Items = items;
		}

		/// <summary>
		/// Gets or sets the key which used as unique identifier.
		/// </summary>
		/// <value>The key.</value>
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		/// <summary>
		/// Gets or sets the name of the element. Used for represntation for the user.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the description. Used for represntation for the user.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Gets or sets the type of the element can be Element, Custom or Combobox.
		/// </summary>
		/// <value>The type.</value>
		public ConditionElementType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Controls that will be used in builders.
		/// </summary>
		/// <value>The custom control path.</value>
		public string CustomControlPath
		{
			get { return _customControlPath; }
			set { _customControlPath = value; }
		}

		/// <summary>
		/// Gets or sets the type of the custom control to load into filter expression. Has meaning only for custom condition elements.
		/// </summary>
		/// <value>The type of the custom control.</value>
		public string CustomControlType
		{
			get { return _customControlType; }
			set { _customControlType = value; }
		}

		/// <summary>
		/// If element is select, their values could be stored here.
		/// </summary>
		/// <value>The items.</value>
		public ConditionSelectItemCollection Items
		{
			get { return _items; }
			set { _items = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionElement"/> class.
		/// </summary>
		public ConditionElement()
		{
		}
	}
}
