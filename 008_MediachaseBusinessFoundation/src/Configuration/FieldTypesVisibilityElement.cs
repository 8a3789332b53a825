using System;
using System.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// The field type visibility rules for the meta classes whose names match MetaClassName.
	/// </summary>
	public class FieldTypesVisibilityElement : ConfigurationElement
	{
		[ConfigurationProperty("metaClassName", IsRequired = true, IsKey = true, DefaultValue = "*")]
		public string MetaClassName
		{
			get { return (string)this["metaClassName"]; }
			set { this["metaClassName"] = value; }
		}

		[ConfigurationProperty("", IsDefaultCollection = true)]
		public FieldTypeRuleCollection FieldTypeRules
		{
			get { return (FieldTypeRuleCollection)this[String.Empty]; }
		}
	}

	/// <summary>
	/// The rules of one location, written as rule elements and checked in order.
	/// </summary>
	[ConfigurationCollection(typeof(FieldTypeRuleElement), AddItemName = "rule")]
	public class FieldTypeRuleCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new FieldTypeRuleElement();
		}

		protected override Object GetElementKey(ConfigurationElement element)
		{
			FieldTypeRuleElement rule = (FieldTypeRuleElement)element;
			return rule.Name + "|" + rule.DataType + "|" + rule.ReferenceTo;
		}
	}
}
