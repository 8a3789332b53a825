/*
 * Describes one meta object extension by its name, the type name of its implementation, its
 * activation type and a parameter collection. It loads that implementation through AssemblyUtil on
 * request.
 */
using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
  [Serializable]
	public class MetaObjectExtensionInfo
	{
		#region Member Fields
		private string _name;
		private string _type;
		private MetaObjectExtensionActivationType _activationType;
		private AttributeCollection _parameters = new AttributeCollection();
		#endregion

		#region .ctors
		public MetaObjectExtensionInfo()
		{ }

		/// <summary>
		/// Both name and type are required here. The parameterless constructor leaves them null,
		/// and Name cannot be set afterwards.
		/// </summary>
		public MetaObjectExtensionInfo(string name, string extensionType, MetaObjectExtensionActivationType activationType)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (extensionType == null)
				throw new ArgumentNullException("extensionType");

			_name = name;
			_type = extensionType;
			_activationType = activationType;
		}
		#endregion

		#region Properties
		public string Name
		{
			get { return _name; }
		}

		public string ExtensionType
		{
			get { return _type; }
			set { _type = value; }
		}

		public MetaObjectExtensionActivationType ActivationType
		{
			get { return _activationType; }
			set { _activationType = value; }
		}

		public AttributeCollection Attributes
		{
			get { return _parameters; }
			set { _parameters = value; }
		}
		#endregion

		/// <summary>
		/// Resolves ExtensionType through AssemblyUtil on every call; nothing is cached on this
		/// object.
		/// </summary>
		public IMetaObjectExtension GetExtension()
		{
			return AssemblyUtil.LoadObject<IMetaObjectExtension>(ExtensionType);
		}

		public Type GetExtensionType()
		{
			return AssemblyUtil.LoadType(ExtensionType);
		}
	}
}
