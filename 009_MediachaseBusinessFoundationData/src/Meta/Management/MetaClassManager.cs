using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using EPiServer.DataAbstraction;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Event payload for the static class-lifecycle events on MetaClassManager. It only carries the
	/// class that is being created or deleted.
	/// </summary>
	public class MetaClassEventArgs : EventArgs
	{
		private MetaClass _mc;

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaClassEventArgs"/> class.
		/// </summary>
		/// <param name="mc">The mc.</param>
		public MetaClassEventArgs(MetaClass mc)
		{
			this._mc = mc;
		}

		/// <summary>
		/// Gets the MC.
		/// </summary>
		/// <value>The MC.</value>
		public MetaClass MetaClass
		{
			get { return this._mc; }
		}
	}

    /// <summary>
    /// Extension helpers that link meta classes to EPiServer permission types.
    /// </summary>
    public static class MetaClassExtensions
    {
        private const string Commerce = "EPiCommerce";

        private static readonly Injected<PermissionRepository> PermissionRepository;

        /// <summary>
        /// Makes sure each of the five operations on the class has at least one role-based
        /// permission entry. When none exists, the operation is granted to the Administrators role.
        /// Classes that already have role entries are left alone, so running this more than once is
        /// harmless.
        /// </summary>
        public static void AddPermissions(this MetaClass metaClass)
        {
            foreach (string anOperation in new[] { "list", "create", "edit", "delete", "view" })
            {
                // The class name is lower-cased into the permission name. For a class "Contact"
                // and the "edit" operation, the name is
                // "businessfoundation:contact:edit:permission".
                var permissionType = new PermissionType(Commerce, String.Format("businessfoundation:{0}:{1}:permission", metaClass.Name.ToLower(), anOperation));
                // This blocks on the async repository call. Each operation costs one read, plus
                // one write when no role entry exists.
                var permissions = PermissionRepository.Service.GetPermissionsAsync(permissionType).Result;
				// Users are not counted as role entries. A type that only has user entries still
				// gets Administrators added.
				if (permissions.All(x => x.EntityType != SecurityEntityType.Role))
                {
					PermissionRepository.Service.SavePermissionsAsync(permissionType,
                                                permissions.Concat(new[] { new SecurityEntity("Administrators", SecurityEntityType.Role) }).ToArray()).Wait();
                }
            }
        }
    }

    /// <summary>
    /// Creates and deletes meta classes, views and field maps, and keeps the SQL tables in step.
    /// Every change runs inside a MetaClassManagerEditScope, and a change is persisted only when
    /// SaveChanges is reached. An exception before that point leaves the scope without saving.
    /// </summary>
    public class MetaClassManager
    {
        private MetaClassCollection _metaClasses = new MetaClassCollection();
        private MetaFieldTypeCollection _types = new MetaFieldTypeCollection();
        private MetaViewCollection _metaViews = new MetaViewCollection();
        private MetaFieldMapCollection _metaFieldMaps = new MetaFieldMapCollection();
        private ModuleDataStorageCollection _moduleDataStorages = new ModuleDataStorageCollection();

        /// <summary>
        /// Occurs when [meta class creating].
        /// </summary>
        public static event EventHandler<MetaClassEventArgs> MetaClassCreating;

        /// <summary>
        /// Occurs when [meta class created].
        /// </summary>
        public static event EventHandler<MetaClassEventArgs> MetaClassCreated;

        /// <summary>
        /// Occurs when [meta class deleting].
        /// </summary>
        public static event EventHandler<MetaClassEventArgs> MetaClassDeleting;

        /// <summary>
        /// Occurs when [meta class deleted].
        /// </summary>
        public static event EventHandler<MetaClassEventArgs> MetaClassDeleted;

        /// <summary>
        /// Occurs when [meta field creating].
        /// </summary>
        public static event EventHandler<MetaFieldEventArgs> MetaFieldCreating;

        /// <summary>
        /// Occurs when [meta field created].
        /// </summary>
        public static event EventHandler<MetaFieldEventArgs> MetaFieldCreated;

        /// <summary>
        /// Occurs when [meta field deleting].
        /// </summary>
        public static event EventHandler<MetaFieldEventArgs> MetaFieldDeleting;

        /// <summary>
        /// Occurs when [meta field deleted].
        /// </summary>
        public static event EventHandler<MetaFieldEventArgs> MetaFieldDeleted;


        /// <summary>
        /// Raises MetaClassDeleting event.
        /// </summary>
        /// <param name="mc">The mc.</param>
        internal void RaiseMetaClassDeleting(MetaClass mc)
        {
            this.OnMetaClassDeleting(mc);
        }

        /// <summary>
        /// Called when [meta class deleting].
        /// </summary>
        /// <param name="mc">The mc.</param>
        protected virtual void OnMetaClassDeleting(MetaClass mc)
        {
            if (null != MetaClassDeleting)
                MetaClassDeleting(this, new MetaClassEventArgs(mc));
        }

        /// <summary>
        /// Raises MetaClassDeleted event.
        /// </summary>
        /// <param name="mc">The mc.</param>
        internal void RaiseMetaClassDeleted(MetaClass mc)
        {
            this.OnMetaClassDeleted(mc);
        }

        /// <summary>
        /// Called when [meta class deleted].
        /// </summary>
        /// <param name="mc">The mc.</param>
        protected virtual void OnMetaClassDeleted(MetaClass mc)
        {
            if (null != MetaClassDeleted)
                MetaClassDeleted(this, new MetaClassEventArgs(mc));
        }

        /// <summary>
        /// Raises MetaClassCreating event.
        /// </summary>
        /// <param name="mc">The mc.</param>
        internal void RaiseMetaClassCreating(MetaClass mc)
        {
            this.OnMetaClassCreating(mc);
        }

        /// <summary>
        /// Called when [meta class creating].
        /// </summary>
        /// <param name="mc">The mc.</param>
        protected virtual void OnMetaClassCreating(MetaClass mc)
        {
            if (null != MetaClassCreating)
                MetaClassCreating(this, new MetaClassEventArgs(mc));
        }

        /// <summary>
        /// Raises MetaClassCreated event.
        /// </summary>
        /// <param name="mc">The mc.</param>
        internal void RaiseMetaClassCreated(MetaClass mc)
        {
            this.OnMetaClassCreated(mc);
        }

        /// <summary>
        /// Called when [meta class created].
        /// </summary>
        /// <param name="mc">The mc.</param>
        protected virtual void OnMetaClassCreated(MetaClass mc)
        {
            if (null != MetaClassCreated)
                MetaClassCreated(this, new MetaClassEventArgs(mc));
        }

        /// <summary>
        /// Raises MetaFieldDeleting event.
        /// </summary>
        /// <param name="mc">The meta class.</param>
        /// <param name="mf">The meta field.</param>
        internal void RaiseMetaFieldDeleting(MetaClass mc, MetaField mf)
        {
            this.OnMetaFieldDeleting(mc, mf);
        }

        /// <summary>
        /// Called when [meta field deleting].
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="mf"></param>
        protected virtual void OnMetaFieldDeleting(MetaClass mc, MetaField mf)
        {
            if (null != MetaFieldDeleting)
                MetaFieldDeleting(this, new MetaFieldEventArgs(mc, mf));
        }

        /// <summary>
        /// Raises MetaFieldDeleted event.
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="mf"></param>
        internal void RaiseMetaFieldDeleted(MetaClass mc, MetaField mf)
        {
            this.OnMetaFieldDeleted(mc, mf);
        }

        /// <summary>
        /// Called when [meta field deleted].
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="mf"></param>
        protected virtual void OnMetaFieldDeleted(MetaClass mc, MetaField mf)
        {
            if (null != MetaFieldDeleted)
                MetaFieldDeleted(this, new MetaFieldEventArgs(mc, mf));
        }

        /// <summary>
        /// Raises MetaFieldCreating event.
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="mf"></param>
        internal void RaiseMetaFieldCreating(MetaClass mc, MetaField mf)
        {
            this.OnMetaFieldCreating(mc, mf);
        }

        /// <summary>
        /// Called when [meta field creating].
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="mf"></param>
        protected virtual void OnMetaFieldCreating(MetaClass mc, MetaField mf)
        {
            if (null != MetaFieldCreating)
                MetaFieldCreating(this, new MetaFieldEventArgs(mc, mf));
        }

        /// <summary>
        /// Raises MetaFieldCreated event.
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="mf"></param>
        internal void RaiseMetaFieldCreated(MetaClass mc, MetaField mf)
        {
            this.OnMetaFieldCreated(mc, mf);
        }

        /// <summary>
        /// Called when [meta field created].
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="mf"></param>
        protected virtual void OnMetaFieldCreated(MetaClass mc, MetaField mf)
        {
            if (null != MetaFieldCreated)
                MetaFieldCreated(this, new MetaFieldEventArgs(mc, mf));
        }
		
        /// <summary>
		/// Gets the meta classes.
		/// </summary>
		/// <value>The meta classes.</value>
		public MetaClassCollection MetaClasses
		{
			get { return this._metaClasses; }
		}

		/// <summary>
		/// Gets the meta views.
		/// </summary>
		/// <value>The meta views.</value>
		public MetaViewCollection MetaViews
		{
			get { return this._metaViews; }
		}

		/// <summary>
		/// Gets the module data storages.
		/// </summary>
		/// <value>The module data storages.</value>
		public ModuleDataStorageCollection ModuleDataStorages
		{
			get { return this._moduleDataStorages; }
		}

		/// <summary>
		/// Gets the MetaField types.
		/// </summary>
		/// <value>The meta field types.</value>
		public MetaFieldTypeCollection RegisteredTypes
		{
			get { return this._types; }
		}

		/// <summary>
		/// Gets the meta field maps.
		/// </summary>
		/// <value>The meta field maps.</value>
		public MetaFieldMapCollection MetaFieldMaps
		{
			get { return this._metaFieldMaps; }
		}

        /// <summary>
        /// Gets the type of the registered.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns></returns>
        public MetaFieldType[] GetRegisteredTypes(McDataType dataType)
        {
            List<MetaFieldType> list = new List<MetaFieldType>();
            foreach (MetaFieldType fieldType in this.RegisteredTypes)
            {
                if (fieldType.McDataType == dataType)
                {
                    list.Add(fieldType);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets the meta classes that support cards.
        /// </summary>
        /// <returns></returns>
        public MetaClass[] GetMetaClassSupportedCard()
        {
            List<MetaClass> list = new List<MetaClass>();
            foreach (MetaClass mc in this.MetaClasses)
            {
                if (mc.SupportsCards)
                {
                    list.Add(mc);
                }
            }
            return list.ToArray();
        }


		/// <summary>
		/// Gets the bridges referenced to class.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <returns></returns>
		public MetaClass[] GetBridgesReferencedToClass(string metaClassName)
		{
			if (metaClassName == null)
			{
				throw new ArgumentNullException("metaClassName");
			}

			List<MetaClass> list = new List<MetaClass>();
			foreach (MetaClass mc in this.MetaClasses)
			{
				if (mc.IsBridge)
				{
					string refMetaFieldName1 = mc.Attributes.GetValue<string>("BridgeRef1Name", string.Empty);
					string refMetaFieldName2 = mc.Attributes.GetValue<string>("BridgeRef2Name", string.Empty);

					if ((!String.IsNullOrEmpty(refMetaFieldName1) && mc.Fields[refMetaFieldName1].ReferenceToMetaClassName == metaClassName) ||
						(!String.IsNullOrEmpty(refMetaFieldName2) && mc.Fields[refMetaFieldName2].ReferenceToMetaClassName == metaClassName))
					{
						list.Add(mc);
					}
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Gets the bridges referenced to class.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <returns></returns>
		public MetaClass[] GetBridgesReferencedToClass(MetaClass metaClass)
		{
            if (metaClass == null)
            {
                throw new ArgumentNullException("metaClass");
            }
			return this.GetBridgesReferencedToClass(metaClass.Name);
		}

		/// <summary>
		/// Gets the meta views.
		/// </summary>
		/// <param name="MetaClassName">Name of the meta class.</param>
		/// <returns></returns>
		public MetaView[] GetMetaViews(string MetaClassName)
		{
			List<MetaView> list = new List<MetaView>();
			foreach (MetaView mv in this.MetaViews)
			{
				if (mv.MetaClass.Name == MetaClassName)
				{
					list.Add(mv);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Gets the meta views.
		/// </summary>
		/// <param name="MetaClass">The meta class.</param>
		/// <returns></returns>
		public MetaView[] GetMetaViews(MetaClass MetaClass)
		{
			List<MetaView> list = new List<MetaView>();
			foreach (MetaView mv in this.MetaViews)
			{
				if (mv.MetaClass == MetaClass)
				{
					list.Add(mv);
				}
			}
			return list.ToArray();
		}

        /// <summary>
        /// Begins the edit.
        /// </summary>
        /// <returns></returns>
        public MetaClassManagerEditScope BeginEdit()
        {
            // This overload takes its owner and access level from whatever the scope constructor
            // decides. The create and delete methods below all use it.
            return new MetaClassManagerEditScope();
        }

        /// <summary>
        /// Begins the edit.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="level">The level.</param>
        /// <returns></returns>
        public MetaClassManagerEditScope BeginEdit(string owner, AccessLevel level)
        {
            if (String.IsNullOrEmpty(owner))
            {
                throw new ArgumentNullException("owner");
            }

            return new MetaClassManagerEditScope(owner, level);
        }

        /// <summary>
        /// Begins the edit.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <returns></returns>
        public MetaClassManagerEditScope BeginEdit(string owner)
        {
            if (String.IsNullOrEmpty(owner))
            {
                throw new ArgumentNullException("owner");
            }

            // A nested scope keeps the access level of the enclosing scope. Only a top-level scope
            // falls back to AccessLevel.System.
            return new MetaClassManagerEditScope(owner, (MetaClassManagerEditScope.Current == null) ? AccessLevel.System : MetaClassManagerEditScope.Current.AccessLevel);
        }

        /// <summary>
        /// Creates the meta class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <returns></returns>
        public MetaClass CreateMetaClass(string name, string friendlyName)
        {
            return this.CreateMetaClass(name, friendlyName, friendlyName, name);
        }

        /// <summary>
        /// Creates the meta class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <param name="primaryTableName">Name of the primary table.</param>
        /// <returns></returns>
        public MetaClass CreateMetaClass(string name, string friendlyName, string primaryTableName)
        {
            return this.CreateMetaClass(name, friendlyName, friendlyName, primaryTableName);
        }
        /// <summary>
        /// Creates the meta class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <param name="pluralName">Name of the plural.</param>
        /// <param name="primaryTableName">Name of the primary table.</param>
        /// <returns></returns>
        public MetaClass CreateMetaClass(string name, string friendlyName, string pluralName, string primaryTableName)
        {
            return this.CreateMetaClass(name, friendlyName, pluralName, primaryTableName, PrimaryKeyIdValueType.Integer);
        }

        /// <summary>
        /// Creates the meta class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <param name="primaryTableName">Name of the primary table.</param>
        /// <returns>META class</returns>
        public MetaClass CreateMetaClass(string name, string friendlyName, string pluralName, string primaryTableName, PrimaryKeyIdValueType primaryKeyType)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (friendlyName == null)
            {
                friendlyName = name;
            }
            if (primaryTableName == null)
            {
                throw new ArgumentNullException("primaryTableName");
            }

            if (pluralName == null)
            {
                pluralName = name;
            }

            // The duplicate check reads the model held by DataContext.Current, not this instance's
            // collection. The two must refer to the same model for the check to work.
            if (DataContext.Current.MetaModel.MetaClasses.Contains(name))
            {
                throw new MetaClassAlreadyExistsException();
            }

            MetaClass mc = new MetaClass(name, friendlyName);
            mc.PluralName = pluralName;

            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
                mc.Owner = MetaClassManagerEditScope.Current.Owner;
                mc.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;

                // create primary table
                string primaryName = primaryTableName;
                // The key column is named after the class, not the table. For class "Contact" the
                // key is "ContactId", whatever primaryTableName is.
                string primaryKeyName = GetPrimaryKeyName(name);

                // The table is created before the class is registered. A Guid key maps to
                // UniqueIdentifier and an Integer key to Int. The third argument is true only for
                // non-Guid keys.
                Database.ExecuteTableSPCreateScript(SqlContext.Current.Database.CreateTable(primaryName
                    , Column.CreatePrimaryKey(primaryKeyName, (primaryKeyType == PrimaryKeyIdValueType.Guid) ? SqlDbType.UniqueIdentifier : SqlDbType.Int, (primaryKeyType != PrimaryKeyIdValueType.Guid))));

                // bind primary table to MetaClass
                mc.DataSource.PrimaryTable = primaryName;

                // create primary MetaField
                MetaField fmc = new MetaField(primaryKeyName, "{IbnFramework.GlobalMetaInfo:PrimaryKeyId}");
                fmc.Owner = MetaClassManagerEditScope.Current.Owner;
                fmc.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;
                // Integer keys are read-only because their value is supplied by the table. Guid
                // keys stay writable.
                fmc.ReadOnly = (primaryKeyType == PrimaryKeyIdValueType.Integer);
                fmc.TypeName = ((primaryKeyType == PrimaryKeyIdValueType.Guid) ? "Guid" : "Integer");
                fmc.DataSource.InPrimaryKey = true;
                fmc.DataSource.Table = primaryName;
                fmc.DataSource.Columns.Add(primaryKeyName);

                // add MetaFields to Meta Class
                mc.Fields.Add(fmc);

                // The Creating event fires before the class is added to the collection. The
                // Created event fires after the add but before SaveChanges, so handlers see the
                // class before it is persisted.
                this.RaiseMetaClassCreating(mc);
                this.MetaClasses.Add(mc);
                this.RaiseMetaClassCreated(mc);
                scope.SaveChanges();
            }
            return mc;
        }

        /// <summary>
        /// Gets the name of the primary key.
        /// </summary>
        /// <param name="name">Name of the mc.</param>
        /// <returns></returns>
        public static string GetPrimaryKeyName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // For "Contact" this returns "ContactId". The create methods and the primary MetaField
            // all depend on this exact suffix.
            return name + "Id";
        }

        /// <summary>
        /// Creates the bridge meta class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <param name="pluralName">Name of the plural.</param>
        /// <param name="primaryTableName">Name of the primary table.</param>
        /// <param name="metaClass1Name">Name of the meta class1.</param>
        /// <param name="ref1Name">Name of the ref1.</param>
        /// <param name="ref1FriendlyName">Name of the ref1 friendly.</param>
        /// <param name="isRef1Nullable">if set to <c>true</c> [is ref1 nullable].</param>
        /// <param name="metaClass2Name">Name of the meta class2.</param>
        /// <param name="ref2Name">Name of the ref2.</param>
        /// <param name="ref2FriendlyName">Name of the ref2 friendly.</param>
        /// <param name="isRef2Nullable">if set to <c>true</c> [is ref2 nullable].</param>
        /// <returns></returns>
        public MetaClass CreateBridgeMetaClass(string name, string friendlyName, string pluralName, string primaryTableName,
            string metaClass1Name, string ref1Name, string ref1FriendlyName, bool isRef1Nullable,
            string metaClass2Name, string ref2Name, string ref2FriendlyName, bool isRef2Nullable)
        {
            // Both references are created with cascade delete off.
            return CreateBridgeMetaClass(name, friendlyName, pluralName, primaryTableName, metaClass1Name, ref1Name, ref1FriendlyName, isRef1Nullable, false, metaClass2Name, ref2Name, ref2FriendlyName, isRef2Nullable, false);
        }

        /// <summary>
        /// Creates the bridge meta class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <param name="pluralName">Name of the plural.</param>
        /// <param name="primaryTableName">Name of the primary table.</param>
        /// <param name="metaClass1Name">Name of the meta class1.</param>
        /// <param name="ref1Name">Name of the ref1.</param>
        /// <param name="ref1FriendlyName">Name of the ref1 friendly.</param>
        /// <param name="isRef1Nullable">if set to <c>true</c> [is ref1 nullable].</param>
        /// <param name="metaClass2Name">Name of the meta class2.</param>
        /// <param name="ref2Name">Name of the ref2.</param>
        /// <param name="ref2FriendlyName">Name of the ref2 friendly.</param>
        /// <param name="isRef2Nullable">if set to <c>true</c> [is ref2 nullable].</param>
        /// <returns></returns>
        public MetaClass CreateBridgeMetaClass(string name, string friendlyName, string pluralName, string primaryTableName,
            string metaClass1Name, string ref1Name, string ref1FriendlyName, bool isRef1Nullable, bool isRef1CascadeDelete,
            string metaClass2Name, string ref2Name, string ref2FriendlyName, bool isRef2Nullable, bool isRef2CascadeDelete)
        {
            if (DataContext.Current.MetaModel.MetaClasses.Contains(name))
            {
                throw new MetaClassAlreadyExistsException();
            }

            // These lookups return null for an unknown name instead of throwing.
            MetaClass mc1 = DataContext.Current.MetaModel.MetaClasses[metaClass1Name];
            MetaClass mc2 = DataContext.Current.MetaModel.MetaClasses[metaClass2Name];

            MetaClass mc = new MetaClass(name, friendlyName);
            mc.PluralName = pluralName;

            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
                mc.Owner = MetaClassManagerEditScope.Current.Owner;
                mc.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;

                // create primary tables
                string primaryName = primaryTableName;
                string primaryKeyName = GetPrimaryKeyName(name);
                Database.ExecuteTableSPCreateScript(SqlContext.Current.Database.CreateTable(primaryName
                    , Column.CreatePrimaryKey(primaryKeyName)));

                // bind primary table to MetaClass
                mc.DataSource.PrimaryTable = primaryName;

                // create primary MetaField
                MetaField fmc = new MetaField(primaryKeyName, primaryKeyName);
                fmc.Owner = MetaClassManagerEditScope.Current.Owner;
                fmc.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;
                fmc.ReadOnly = true;
                fmc.TypeName = "Integer";
                fmc.DataSource.InPrimaryKey = true;
                fmc.DataSource.Table = primaryName;
                fmc.DataSource.Columns.Add(primaryKeyName);

                // add MetaFields to Meta Class
                mc.Fields.Add(fmc);

                // The class is added before its references are created, so CreateReference works
                // against a registered class.
                this.MetaClasses.Add(mc);

                // bridge set as bridge
                mc.Attributes.Add("IsBridge", true);

                // Ref to MetaClass 1
                MetaField fmc1 = mc.CreateReference(metaClass1Name, ref1Name, ref1FriendlyName, isRef1Nullable, isRef1CascadeDelete);
                // Ref to MetaClass 2
                MetaField fmc2 = mc.CreateReference(metaClass2Name, ref2Name, ref2FriendlyName, isRef2Nullable, isRef2CascadeDelete);

                // GetBridgesReferencedToClass reads these two attributes to find the bridge.
                // DeleteMetaClass relies on that search to remove bridges together with either
                // end.
                mc.Attributes.Add("BridgeRef1Name", fmc1.Name);
                mc.Attributes.Add("BridgeRef2Name", fmc2.Name);

                scope.SaveChanges();
            }
            return mc;
        }

        /// <summary>
        /// Creates the card meta class.
        /// </summary>
        /// <param name="ownerClass">The owner class.</param>
        /// <param name="name">The name.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <param name="pluralName">Name of the plural.</param>
        /// <param name="primaryTableName">Name of the primary table.</param>
        /// <returns></returns>
        public MetaClass CreateCardMetaClass(MetaClass ownerClass, string name,
            string friendlyName, string pluralName, string primaryTableName)
        {
            if (ownerClass == null)
            {
                throw new ArgumentNullException("ownerClass");
            }

            // Owners that do not support cards are rejected before anything is created.
            if (!ownerClass.SupportsCards)
            {
                throw new MetaException(String.Format(CultureInfo.InvariantCulture, "MetaClass '{0}' doesnot support cards.", ownerClass.Name));
            }

            // Check if meta class with this name already exist
            if (DataContext.Current.MetaModel.MetaClasses.Contains(name))
            {
                throw new MetaClassAlreadyExistsException();
            }

            MetaClass mc = new MetaClass(name, friendlyName);
            mc.PluralName = pluralName;

            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
                mc.Owner = MetaClassManagerEditScope.Current.Owner;
                mc.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;

                // create primary tables
                string primaryName = primaryTableName;
                string primaryKeyName = GetPrimaryKeyName(name);
                Table primaryTable = SqlContext.Current.Database.CreateTable(primaryName
                    , Column.CreatePrimaryKey(primaryKeyName));

                // bind primary table to MetaClass
                mc.DataSource.PrimaryTable = primaryName;

                // create primary MetaField
                MetaField fmc = new MetaField(primaryKeyName, primaryKeyName);
                fmc.Owner = MetaClassManagerEditScope.Current.Owner;
                fmc.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;
                fmc.ReadOnly = true;
                fmc.TypeName = "Integer";
                fmc.DataSource.InPrimaryKey = true;
                fmc.DataSource.Table = primaryName;
                fmc.DataSource.Columns.Add(primaryKeyName);

                // add MetaFields to Meta Class
                mc.Fields.Add(fmc);

                this.MetaClasses.Add(mc);

                // mark as card of the owner class
                mc.Attributes.Add("IsCard", true);
                // The owner is stored by name, so renaming the owner class would break this link.
                mc.Attributes.Add("OwnerMetaClass", ownerClass.Name);

                // The owner's table configuration is reset here because adding a card changes it.
                // DeleteMetaClass resets it again when the card is removed.
                ownerClass.ResetTableConfig();

                // Ref to owner MetaClass
                mc.CreateReference(ownerClass, ownerClass.Name, ownerClass.FriendlyName, false);
                scope.SaveChanges();
                return mc;
            }
        }

        /// <summary>
        /// Creates the meta view.
        /// </summary>
        /// <param name="MetaClass">The meta class.</param>
        /// <param name="Name">The name.</param>
        /// <param name="FriendlyName">Name of the friendly.</param>
        /// <param name="AvailableFields">The available fields.</param>
        /// <returns></returns>
        public MetaView CreateMetaView(string MetaClass, string Name, string FriendlyName, string[] AvailableFields)
        {
            // Unknown field names are skipped without an error. A misspelt name yields a view that
            // lacks that field.
            var mc = this.MetaClasses[MetaClass];

            List<MetaField> fields = new List<MetaField>();
            foreach (string fn in AvailableFields)
            {
                if (mc.Fields.Contains(fn))
                {
                    fields.Add(mc.Fields[fn]);
                }
            }

            return this.CreateMetaView(mc, null, Name, FriendlyName, fields.ToArray());
        }
        /// <summary>
        /// Creates the meta view.
        /// </summary>
        /// <param name="MetaClass">The meta class.</param>
        /// <param name="Card">The card.</param>
        /// <param name="Name">The name.</param>
        /// <param name="FriendlyName">Name of the friendly.</param>
        /// <param name="AvailableFields">The available fields.</param>
        /// <returns></returns>
        public MetaView CreateMetaView(string MetaClass, string Card, string Name, string FriendlyName, string[] AvailableFields)
        {
            var mc = this.MetaClasses[MetaClass];
            // A null or empty card name means the view has no card.
            var card = String.IsNullOrEmpty(Card) ? null : this.MetaClasses[Card];

            List<MetaField> fields = new List<MetaField>();
            foreach (string fn in AvailableFields)
            {
                if (mc.Fields.Contains(fn))
                {
                    fields.Add(mc.Fields[fn]);
                }
                else if (card != null && card.Fields.Contains(fn))
                {
                    fields.Add(card.Fields[fn]);
                }
            }

            return this.CreateMetaView(mc, card, Name, FriendlyName, fields.ToArray());
        }

        /// <summary>
        /// Creates the meta view.
        /// </summary>
        /// <param name="MetaClass">The meta class.</param>
        /// <param name="Name">The name.</param>
        /// <param name="FriendlyName">Name of the friendly.</param>
        /// <param name="AvailableFields">The available fields.</param>
        /// <returns></returns>
        public MetaView CreateMetaView(MetaClass MetaClass, string Name, string FriendlyName, MetaField[] AvailableFields)
        {
            return this.CreateMetaView(MetaClass, null, Name, FriendlyName, AvailableFields, new FilterElementCollection(), new SortingElementCollection());
        }

        /// <summary>
        /// Creates the meta view.
        /// </summary>
        /// <param name="MetaClass">The meta class.</param>
        /// <param name="Card">The card.</param>
        /// <param name="Name">The name.</param>
        /// <param name="FriendlyName">Name of the friendly.</param>
        /// <param name="AvailableFields">The available fields.</param>
        /// <returns></returns>
        public MetaView CreateMetaView(MetaClass MetaClass, MetaClass Card, string Name, string FriendlyName, MetaField[] AvailableFields)
        {
            // Only this overload trims the name and friendly name. The other overloads pass them
            // through unchanged.
            Name = Name.Trim();
            FriendlyName = FriendlyName.Trim();

            return this.CreateMetaView(MetaClass, Card, Name, FriendlyName, AvailableFields, new FilterElementCollection(), new SortingElementCollection());
        }

        /// <summary>
        /// Creates the meta view.
        /// </summary>
		/// <param name="MetaClass">The meta class.</param>
		/// <param name="Card">The card.</param>
		/// <param name="Name">The name.</param>
		/// <param name="FriendlyName">Name of the friendly.</param>
		/// <param name="AvailableFields">The available fields.</param>
        /// <param name="Filters">The filters.</param>
        /// <param name="Sorting">The sorting.</param>
        /// <returns></returns>
        public MetaView CreateMetaView(
            MetaClass MetaClass, MetaClass Card,
            string Name, string FriendlyName,
            MetaField[] AvailableFields,
            FilterElementCollection Filters, SortingElementCollection Sorting)
        {
			if (Name == null)
			{
				throw new ArgumentNullException("Name");
			}

            if(Filters==null)
            {
                throw new ArgumentNullException("Filters");
            }

            if (Sorting == null)
            {
                throw new ArgumentNullException("Sorting");
            }

			if (FriendlyName == null)
			{
				FriendlyName = Name;
			}

            // Check if meta view with this name already exist
            if (DataContext.Current.MetaModel.MetaViews.Contains(Name))
            {
                throw new MetaClassAlreadyExistsException();
            }

            MetaView mv = new MetaView(MetaClass, Name, FriendlyName);

            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
                mv.Owner = MetaClassManagerEditScope.Current.Owner;
                mv.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;
				mv.Card = Card;
				// Filters and fields are copied into the view's own collections. Sorting is
				// assigned by reference, so later changes to the passed collection show up in the
				// view.
				mv.Filters.AddRange(Filters);
                mv.Sorting = Sorting;
				mv.AvailableFields.AddRange(AvailableFields);

				this.MetaViews.Add(mv);

				scope.SaveChanges();
            }
            return mv;
        }

        /// <summary>
        /// Deletes the meta class.
        /// </summary>
        /// <param name="metaclass">The metaclass.</param>
        public void DeleteMetaClass(MetaClass metaclass)
        {
            if (metaclass == null)
            {
                throw new ArgumentNullException("metaclass");
            }

            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
                // The Deleting event fires before anything is removed, so handlers still see the
                // complete class.
                this.RaiseMetaClassDeleting(metaclass);

				// Delete referenced bridges
				foreach (MetaClass mcBridge in this.GetBridgesReferencedToClass(metaclass))
				{
					this.DeleteMetaClass(mcBridge);
				}

				// Deactivate modules
				foreach (ModuleManifest mmf in ModuleManager.GetActiveModules(metaclass))
				{
					ModuleManager.Deactivate(metaclass, mmf);
				}

                if (metaclass.SupportsCards)
                {
                    // Delete all cards of this meta class
                    foreach (MetaClass mcCard in metaclass.GetCards())
                    {
                        DeleteMetaClass(mcCard);
                    }
                }

                // Delete all references to meta class
                foreach (MetaField fr in metaclass.FindReferencesTo())
                {
                    // Delete reference
                    fr.MetaClass.DeleteMetaField(fr);
                }

                // A card tells its owner to reset its table configuration, mirroring what
                // CreateCardMetaClass does.
                if (metaclass.IsCard)
                {
                    // Reset table configuration for owner class
                    metaclass.CardOwner.ResetTableConfig();
                }

                // Delete MetaViews
                foreach (var m in GetMetaViews(metaclass))
                {
                    _metaViews.Remove(m);
                }

                // Delete all MDP types
                for (int i = metaclass.Fields.Count - 1; i >= 0; i--)
                {
                    MetaField field = metaclass.Fields[i];
                    if (MetaFieldType.GetInstaller(field.TypeName) != null)
                    {
                        // remove meta attribute
                        McDataType mt = field.GetOriginalMetaType().McDataType;
                        if ((mt == McDataType.Reference) || (mt == McDataType.Enum) || (mt == McDataType.Object) || (mt == McDataType.LongString))
                        {
                            metaclass.DeleteMetaField(field);
                        }
                    }
                }

				// Delete all types private to class
				for (int i = this.RegisteredTypes.Count - 1; i >= 0; i--)
				{
					MetaFieldType fieldType = this.RegisteredTypes[i];
					if (fieldType.McDataType == McDataType.Enum)
					{
						string metaClassName = fieldType.Attributes.GetValue<string>("Private", String.Empty);
						if (metaClassName == metaclass.Name)
							MetaEnum.Remove(fieldType);
					}
				}

                // Delete table
                Table tableMain = SqlContext.Current.Database.Tables[metaclass.DataSource.PrimaryTable];
				// A missing table is skipped. Deletion still continues, so the class is removed
				// even when its table is already gone.
				if (null != tableMain)
				{
					// DELETE ALL REFERENCED DATA TO THIS 
					Database.ExecuteTableSPCleanScript(tableMain);

					// delete relation
					foreach (Relationship r in tableMain.GetRelationships())
					{
						SqlContext.Current.Database.DropRelation(r);
					}

					SqlContext.Current.Database.DropTable(tableMain);
				}

                // delete extended tables
                foreach (string tableName in metaclass.DataSource.ExtendedTables)
				{
					Table table = SqlContext.Current.Database.Tables[tableName];

					if (null != table)
					{
						// DELETE ALL REFERENCED DATA TO THIS 
						Database.ExecuteTableSPCleanScript(table);

						// delete relation
						foreach (Relationship r in table.GetRelationships())
						{
							SqlContext.Current.Database.DropRelation(r);
						}

						SqlContext.Current.Database.DropTable(table);
					}
				}

				// The class leaves the collection only after all dependents and tables are gone.
				// The Deleted event fires before SaveChanges.
				this.MetaClasses.Remove(metaclass);
                this.RaiseMetaClassDeleted(metaclass);
                scope.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes the meta class.
        /// </summary>
        /// <param name="metaclassName">Name of the metaclass.</param>
        public void DeleteMetaClass(string metaclassName)
        {
            if (metaclassName == null)
            {
                throw new ArgumentNullException("metaclassName");
            }
            // An unknown name is ignored and nothing is thrown.
            if (this.MetaClasses.Contains(metaclassName))
            {
                this.DeleteMetaClass(this.MetaClasses[metaclassName]);
            }
        }

        /// <summary>
        /// Deletes the meta view.
        /// </summary>
        /// <param name="MetaView">The meta view.</param>
        public void DeleteMetaView(MetaView MetaView)
        {
            if (MetaView == null)
            {
                throw new ArgumentNullException("MetaView");
            }

            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
				this.MetaViews.Remove(MetaView);
                scope.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes the meta view.
        /// </summary>
        /// <param name="MetaViewName">Name of the meta view.</param>
        public void DeleteMetaView(string MetaViewName)
        {
			if (MetaViewName == null)
			{
				throw new ArgumentNullException("MetaViewName");
			}

			// An unknown view name is ignored and nothing is thrown.
			if (this.MetaViews.Contains(MetaViewName))
			{
				this.DeleteMetaView(this.MetaViews[MetaViewName]);
			}
        }

        /// <summary>
        /// Creates the meta field map.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="srcMetaClassName">Name of the source meta class.</param>
        /// <param name="destMetaClassName">Name of the dest meta class.</param>
        /// <param name="references">The references.</param>
        /// <returns></returns>
        public MetaFieldMap CreateMetaFieldMap(string name, string srcMetaClassName, string destMetaClassName, params MetaField[] references)
        {
            // The class names are resolved through DataContext.Current. An unknown name reaches
            // the other overload as null and is rejected there.
            return this.CreateMetaFieldMap(name, DataContext.Current.GetMetaClass(srcMetaClassName), DataContext.Current.GetMetaClass(destMetaClassName), references);
        }

        /// <summary>
        /// Creates the meta field map.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="srcMetaClass">The source meta class.</param>
        /// <param name="destMetaClass">The dest meta class.</param>
        /// <param name="references">The references.</param>
        /// <returns></returns>
        public MetaFieldMap CreateMetaFieldMap(string name, MetaClass srcMetaClass, MetaClass destMetaClass, params MetaField[] references)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (srcMetaClass == null)
            {
                throw new ArgumentNullException("srcMetaClass");
            }
            if (destMetaClass == null)
            {
                throw new ArgumentNullException("destMetaClass");
            }
            if (references == null)
            {
                throw new ArgumentNullException("references");
            }

            // Check if meta field map with this name already exist
            if (DataContext.Current.MetaModel.MetaFieldMaps.Contains(name))
            {
                throw new MetaFieldMapAlreadyExistsException();
            }

            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
                MetaFieldMap map = new MetaFieldMap(name, srcMetaClass, destMetaClass, references);
                this.MetaFieldMaps.Add(map);
                scope.SaveChanges();
                return map;
            }
        }

        /// <summary>
        /// Deletes the meta field map.
        /// </summary>
        /// <param name="mapName">Name of the map.</param>
        public void DeleteMetaFieldMap(string mapName)
        {
            if (mapName == null)
            {
                throw new ArgumentNullException("mapName");
            }

            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
                this.MetaFieldMaps.Remove(mapName);
                scope.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes the meta field map.
        /// </summary>
        /// <param name="map">The map.</param>
        public void DeleteMetaFieldMap(MetaFieldMap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }

            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
                this.MetaFieldMaps.Remove(map);
                scope.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes the meta field map.
        /// </summary>
        /// <param name="index">The index.</param>
        public void DeleteMetaFieldMap(int index)
        {
            // The index is passed straight to the collection without any range check.
            using (MetaClassManagerEditScope scope = this.BeginEdit())
            {
                this.MetaFieldMaps.RemoveAt(index);
                scope.SaveChanges();
            }
        }

    }
}
