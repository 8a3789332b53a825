/*
 * Describes one field type of the meta model: its name, display name, McDataType, free-form
 * attributes and enum items. Its static methods work out, per type name, which installer class and
 * which object-property binder class serve that type. They first read a static cache built once
 * from the configured MetaObjectOptions types. Names missing there fall back to a type named in
 * the '_InstallerType' or '_BinderType' attribute, or to the default implementation, and that
 * result is written back to the cache. IsUsed scans every field of every meta class for the given
 * type.
 */
using System;
using System.Collections;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data.Meta.Configuration;
using Microsoft.Extensions.Options;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[Serializable]
	public class MetaFieldType
	{
		#region MetaFieldType names
		/// <summary>
		/// Names of the field types; each constant's string value equals its identifier.
		/// </summary>
		public const string Guid = "Guid";
		public const string DateTime = "DateTime";
		public const string Date = "Date";
		public const string Integer = "Integer";
		public const string Float = "Float";
		public const string Currency = "Currency";
		public const string CheckboxBoolean = "CheckboxBoolean";
		public const string DropDownBoolean = "DropDownBoolean";
		public const string Text = "Text";
		public const string EMail = "EMail";
		public const string Url = "Url";
		public const string LongText = "LongText";
		public const string Html = "Html";
		public const string File = "File";
		public const string Image = "Image";
		public const string Reference = "Reference";
		public const string ReferencedField = "ReferencedField";
		public const string BackReference = "BackReference";
		public const string Card = "Card";
		public const string Link = "Link";
		public const string Aggregation = "Aggregation";
		public const string IntegerPercent = "IntegerPercent";
		public const string FloatPercent = "FloatPercent";
		public const string Duration = "Duration";
		public const string Decimal = "Decimal";
		public const string DecimalPercent = "DecimalPercent";
		public const string Enum = "Enum";
		public const string EnumMultiValue = "EnumMultiValue";
		#endregion

		private string _name = null;
		private string _friendlyName = null;
    private string _owner = null;
    private AccessLevel _accessLevel;
		private McDataType _mcDataType;
		/// <summary>
		/// Created with the instance and exposed without a setter, so callers add to this
		/// collection rather than replace it.
		/// </summary>
		private AttributeCollection _attributes = new AttributeCollection();
		/// <summary>
		/// Starts as an empty array, not null.
		/// </summary>
		private MetaEnumItem[] _enumItems = new MetaEnumItem[0];

		#region Constructors
		public MetaFieldType()
		{
		}

		public MetaFieldType(string name, McDataType dataType)
		{
			this.Name = name;
			this.McDataType = dataType;
		}

		public MetaFieldType(string name, string friendlyName, McDataType dataType)
		{
			this.Name = name;
			this.FriendlyName = friendlyName;
			this.McDataType = dataType;
		}
		#endregion

		#region Properties
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		public AccessLevel AccessLevel
		{
			get { return _accessLevel; }
			set { _accessLevel = value; }
		}

		public string FriendlyName
		{
			// Falls back to Name while no friendly name is set; assigning null brings that
			// fallback back.
			get { return (_friendlyName == null) ? this.Name : _friendlyName; }
			set { _friendlyName = value; }
		}

		public McDataType McDataType
		{
			get { return _mcDataType; }
			set { _mcDataType = value; }
		}

		public AttributeCollection Attributes
		{
			get { return _attributes; }
		}

		public MetaEnumItem[] EnumItems
		{
			get { return _enumItems; }
			set { _enumItems = value; }
		}

		#endregion

		#region Static Installers and Binders

		/// <summary>
		/// Options resolved through the service locator when Service is read; their Types list
		/// seeds both caches below.
		/// </summary>
		private static readonly Injected<IOptions<Mediachase.BusinessFoundation.Data.Meta.Configuration.MetaObjectOptions>> _metaObjectOptions;

		/// <summary>
		/// Each cache maps a type name to a loaded Type, or to an empty string when the
		/// configuration lists that type without an installer or binder. The fields are volatile so
		/// a thread reading outside the lock sees the fully built table.
		/// </summary>
		private static volatile Hashtable _binderTypeCache = null;
		private static volatile Hashtable _installerTypeCache = null;

		public static IMetaFieldInstaller GetInstaller(string typeName)
		{
			if (typeName == null)
				throw new ArgumentNullException("typeName");

			// Resolves the name through the current DataContext, then delegates to the overload
			// that takes a type.
			return GetInstaller(DataContext.Current.GetMetaFieldType(typeName));
		}

		public static IMetaFieldInstaller GetInstaller(MetaFieldType type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			object typeObject = null;

			#region Cache
			// Double-checked build: the table is filled in a local variable and published only at
			// the end, so no reader sees a half-filled cache. The second null check keeps two
			// threads from both building it.
			if (_installerTypeCache == null)
			{
				lock (typeof(MetaFieldType))
				{
					if (_installerTypeCache == null)
					{
						Hashtable cache = new Hashtable();
						if (_metaObjectOptions.Service.Value != null)
						{
							foreach (MetaObjectType metaObjectType in _metaObjectOptions.Service.Value.Types)
							{
								if (!string.IsNullOrEmpty(metaObjectType.Installer))
									cache.Add(metaObjectType.Name, AssemblyUtil.LoadType(metaObjectType.Installer));
								else
									cache.Add(metaObjectType.Name, string.Empty);
							}
						}
						_installerTypeCache = cache;
					}
				}
			}
			#endregion

			// Indexing a Hashtable with an absent key returns null, which sends unconfigured names
			// into the fallback below.
			typeObject = _installerTypeCache[type.Name];

			if (typeObject == null)
			{
				if (type.Attributes.ContainsKey("_InstallerType"))
					typeObject = AssemblyUtil.LoadType(type.Attributes.GetValue<string>("_InstallerType"));
				else
					typeObject = typeof(DefaultMetaFieldInstaller);

				// Writes are serialized under the same lock used for the build; caching the
				// fallback means the attribute is read only once per name.
				lock (typeof(MetaFieldType))
					_installerTypeCache[type.Name] = typeObject;
			}

			// An empty-string entry fails this cast, so a configured type whose Installer is blank
			// makes this method return null instead of the default installer.
			Type objectType = typeObject as Type;

			if (objectType == null)
				return null;
			else if (objectType == typeof(DefaultMetaFieldInstaller))
				return new DefaultMetaFieldInstaller();
			else
				return (IMetaFieldInstaller)Activator.CreateInstance(objectType);
		}

		public static IMetaObjectPropertyBinder GetObjectPropertyBinder(string typeName)
		{
			if (typeName == null)
				throw new ArgumentNullException("typeName");

			return GetObjectPropertyBinder(DataContext.Current.GetMetaFieldType(typeName));
		}

		public static IMetaObjectPropertyBinder GetObjectPropertyBinder(MetaFieldType type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			object typeObject = null;

			#region Cache
			if (_binderTypeCache == null)
			{
				lock (typeof(MetaFieldType))
				{
					if (_binderTypeCache == null)
					{
						Hashtable cache = new Hashtable();
						if (_metaObjectOptions.Service.Value != null)
						{
							foreach (MetaObjectType metaObjectType in _metaObjectOptions.Service.Value.Types)
							{
								if (!string.IsNullOrEmpty(metaObjectType.Binder))
									cache.Add(metaObjectType.Name, AssemblyUtil.LoadType(metaObjectType.Binder));
								else
									cache.Add(metaObjectType.Name, string.Empty);
							}
						}
						_binderTypeCache = cache;
					}
				}
			}
			#endregion

			typeObject = _binderTypeCache[type.Name];

			Type objectType = typeObject as Type;

			// Unlike the installer path, a cached entry is acted on directly here. An empty string
			// means no binder and returns null, a cached Type is instantiated, and only an absent
			// key goes on to the fallback.
			if (typeObject is string)
			{
				return null;
			}
			else if (objectType == typeof(DefaultMetaObjectPropertyBinder))
			{
				return new DefaultMetaObjectPropertyBinder();
			}
			else if (objectType != null)
			{
				return (IMetaObjectPropertyBinder)Activator.CreateInstance(objectType);
			}

			// Fallback for names missing from configuration: the '_BinderType' attribute if
			// present, otherwise the default binder, cached for later calls.
			if (type.Attributes.ContainsKey("_BinderType"))
				typeObject = AssemblyUtil.LoadType(type.Attributes.GetValue<string>("_BinderType"));
			else
				typeObject = typeof(DefaultMetaObjectPropertyBinder);

			lock (typeof(MetaFieldType))
				_binderTypeCache[type.Name] = typeObject;

			return (IMetaObjectPropertyBinder)Activator.CreateInstance((Type)typeObject);
		}

		public static bool IsUsed(MetaFieldType type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			// Returns at the first field whose GetMetaType result compares equal with ==;
			// otherwise it visits every field of every class.
			foreach (MetaClass mc in DataContext.Current.MetaModel.MetaClasses)
			{
				foreach (MetaField field in mc.Fields)
				{
					if (field.GetMetaType() == type)
						return true;
				}
			}

			return false;
		}
		#endregion
	}
}
