namespace Mediachase.BusinessFoundation.Data.Meta
{
	using System;
	using System.Collections.Generic;
	using Mediachase.BusinessFoundation.Data.Meta.Management;
	using Mediachase.BusinessFoundation.Data.Sql;

	/// <summary>
	/// Creates records as the type registered under the record type's name, or as a plain
	/// MetaObject when none is registered.
	/// </summary>
	public class DefaultMetaObjectFactory : IMetaObjectFactory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultMetaObjectFactory"/> class.
		/// </summary>
		public DefaultMetaObjectFactory()
		{ }

		#region Properties
		/// <summary>
		/// Instance for creating Meta Object
		/// </summary>
		Dictionary<string, Type> _instances = new Dictionary<string, Type>();

		/// <summary>
		/// Gets the instances.
		/// </summary>
		/// <value>The instances.</value>
		public Dictionary<string, Type> Instances
		{
			get { return _instances; }
			protected set { _instances = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds the instance.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="typeName">Name of the type.</param>
		public void AddInstance(string name, string typeName)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (typeName == null)
				throw new ArgumentNullException("typeName");

			// The type is loaded and registered under the given name.
			Type type = AssemblyUtil.LoadType(typeName);
			AddInstance(name, type);
		}

		/// <summary>
		/// Adds the instance.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="instanceType">Type of the instance.</param>
		public void AddInstance(string name, Type instanceType)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (instanceType == null)
				throw new ArgumentNullException("instanceType");

			// Dictionary.Add throws if the name is already registered; call RemoveInstance first
			// to replace a type.
			Instances.Add(name, instanceType);
		}

		/// <summary>
		/// Removes the instance.
		/// </summary>
		/// <param name="name">The name.</param>
		public void RemoveInstance(string name)
		{
			// Throws if name is null, since ContainsKey rejects null keys; an unknown name is
			// ignored.
			if (Instances.ContainsKey(name))
				Instances.Remove(name);
		}

		/// <summary>
		/// Clears the instances.
		/// </summary>
		public void ClearInstances()
		{
			Instances.Clear();
		}

		/// <summary>
		/// Check if metaObjecf factory is able to instanctiate given instance of current MetaClass
		/// </summary>
		public bool CanCreate(MetaClass metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			// The lookup is by record type name only, so a registered type applies to every record
			// type of that name.
			return Instances.ContainsKey(metaClass.Name);
		}
		#endregion

		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <returns>Instance of MetaObject</returns>
		public MetaObject CreateInstance(MetaClass metaClass)
		{

			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			if (Instances.ContainsKey(metaClass.Name))
			{
				// The custom type needs a public constructor taking only MetaObjectOptions;
				// metaClass is not passed, so the type must know its own record type.
				return (MetaObject)Activator.CreateInstance(Instances[metaClass.Name], new object[] { MetaObjectOptions.Default });
			}
			return new MetaObject(metaClass, MetaObjectOptions.Default);
		}
	
		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="primaryKeyId">The primary key id.</param>
		/// <returns>Instance of MetaObject</returns>
		public MetaObject CreateInstance(MetaClass metaClass, PrimaryKeyId primaryKeyId)
		{

			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			if (Instances.ContainsKey(metaClass.Name))
			{
				// The custom type needs a constructor taking a PrimaryKeyId and MetaObjectOptions
				// in that order, or Activator throws MissingMethodException.
				return (MetaObject)Activator.CreateInstance(Instances[metaClass.Name], new object[] { primaryKeyId, MetaObjectOptions.Default });
			}
			return new MetaObject(metaClass, primaryKeyId, MetaObjectOptions.Default);
		}

		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="row">The row.</param>
		public MetaObject CreateInstance(MetaClass metaClass, CustomTableRow row)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			if (Instances.ContainsKey(metaClass.Name))
			{
				// The row is passed on without a null check, and the custom type needs a
				// constructor taking a CustomTableRow and MetaObjectOptions.
				return (MetaObject)Activator.CreateInstance(Instances[metaClass.Name], new object[] { row, MetaObjectOptions.Default });
			}
			return new MetaObject(metaClass, row, MetaObjectOptions.Default);
		}
	}
}
