/*
 * A configuration section whose Properties override returns one static
 * ConfigurationPropertyCollection, created empty and shared by every instance.
 */
using System.Configuration;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.Configuration
{
	public class MetaClassManagerSection : ConfigurationSection
	{
		private static ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();

		protected override ConfigurationPropertyCollection Properties
		{
			get { return _properties; }
		}
	}
}
