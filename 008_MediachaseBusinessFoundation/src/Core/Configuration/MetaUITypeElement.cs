using System;
using System.Configuration;

namespace Mediachase.BusinessFoundation.Core.Configuration
{
	/// <summary>
	/// A meta UI type (a form, list or other UI kind) that meta classes can have.
	/// </summary>
	public class MetaUITypeElement : ConfigurationElement
	{
		[ConfigurationProperty("id", IsRequired = true, IsKey = true)]
		public string Id
		{
			get { return (string)this["id"]; }
			set { this["id"] = value; }
		}

		[ConfigurationProperty("category", IsRequired = true)]
		public string Category
		{
			get { return (string)this["category"]; }
			set { this["category"] = value; }
		}

		[ConfigurationProperty("isSystem", DefaultValue = false)]
		public bool IsSystem
		{
			get { return (bool)this["isSystem"]; }
			set { this["isSystem"] = value; }
		}

		[ConfigurationProperty("dataSource", DefaultValue = MetaUITypeDataSource.Default)]
		public MetaUITypeDataSource DataSource
		{
			get { return (MetaUITypeDataSource)this["dataSource"]; }
			set { this["dataSource"] = value; }
		}
	}
}
