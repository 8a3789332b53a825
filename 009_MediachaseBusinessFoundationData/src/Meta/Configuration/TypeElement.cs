/*
 * Describes one configuration entry that pairs a required key name with two assembly-qualified
 * type names, an installer and a binder, each falling back to a built-in default when omitted. The
 * static constructor creates the shared ConfigurationProperty descriptors once, and the instance
 * properties read and write values through the base indexer keyed by those descriptors.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Configuration
{
	using System;
	using System.Configuration;
	using System.ComponentModel;

	public class TypeElement : ConfigurationElement
	{
		static TypeElement()
		{
			// The name is required and acts as the element key, so a collection of these elements
			// identifies each entry by it.
			_name =new ConfigurationProperty("name", typeof(string), "", ConfigurationPropertyOptions.IsRequired|ConfigurationPropertyOptions.IsKey);
			_installer =new ConfigurationProperty("installer", typeof(string), "Mediachase.BusinessFoundation.Data.Meta.Management.DefaultMetaFieldInstaller, Mediachase.BusinessFoundation.Data", ConfigurationPropertyOptions.None);
			_binder =new ConfigurationProperty("binder", typeof(string), "Mediachase.BusinessFoundation.Data.Meta.DefaultMetaObjectPropertyBinder, Mediachase.BusinessFoundation.Data", ConfigurationPropertyOptions.None);
			_properties = new ConfigurationPropertyCollection();
			_properties.Add(_name);
			_properties.Add(_installer);
			_properties.Add(_binder);
		}

		/// <summary>
		/// Used by the configuration system when it reads an element from a file; values then come
		/// from the attributes or the defaults.
		/// </summary>
		public TypeElement()
		{
		}

		/// <summary>
		/// Each argument must be non-null; values are stored through the property setters, so they
		/// land in the same storage the file reader fills.
		/// </summary>
		public TypeElement(string name, string installer, string binder)
		{
			if ( name == null )
			{
				throw new ArgumentNullException("name");
			}
			if ( installer == null )
			{
				throw new ArgumentNullException("installer");
			}
			if ( binder == null )
			{
				throw new ArgumentNullException("binder");
			}

			Name = name;
			Installer = installer;
			Binder = binder;
		}
		#region Private Fields
		private static readonly ConfigurationProperty _name;
		private static readonly ConfigurationProperty _installer;
		private static readonly ConfigurationProperty _binder;

		private static ConfigurationPropertyCollection _properties;

		#endregion
		#region Public Properties
		[ConfigurationProperty("name",
			IsKey=true,
			DefaultValue = "")]
		public string Name
		{
			get { return (string)base[_name]; }
			set { base[_name] = value; }
		}

		[ConfigurationProperty("installer",
			DefaultValue = "Mediachase.BusinessFoundation.Data.Meta.Management.DefaultMetaFieldInstaller, Mediachase.BusinessFoundation.Data")]
		public string Installer
		{
			get { return (string)base[_installer]; }
			set { base[_installer] = value; }
		}

		[ConfigurationProperty("binder",
			DefaultValue = "Mediachase.BusinessFoundation.Data.Meta.DefaultMetaObjectPropertyBinder, Mediachase.BusinessFoundation.Data")]
		public string Binder
		{
			get { return (string)base[_binder]; }
			set { base[_binder] = value; }
		}

		#endregion
	}
}
