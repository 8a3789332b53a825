namespace Mediachase.BusinessFoundation.Data.Meta
{
	using System;
	using Mediachase.BusinessFoundation.Data;
	using Mediachase.BusinessFoundation.Data.Sql;
	using Mediachase.BusinessFoundation.Data.Meta.Management;

	/// <summary>
	/// Base for record add-ons: every hook is a virtual no-op, and the interface members are
	/// implemented explicitly so callers outside go through IMetaObjectExtension while subclasses
	/// override only the hooks they need.
	/// </summary>
	public class BaseMetaObjectExtension : IMetaObjectExtension
	{
		#region Private fields
		private MetaObject _owner;
		#endregion 

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseMetaObjectExtension"/> class.
		/// </summary>
		public BaseMetaObjectExtension()
		{ 
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Gets a value indicating whether this instance is changed.
		/// </summary>
		/// <value><c>true</c> if this instance is changed; otherwise, <c>false</c>.</value>
		protected virtual bool IsChanged
		{
			get
			{
				// Reports no pending changes unless a subclass overrides it, so AcceptChanges is a
				// no-op by default.
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the owner.
		/// </summary>
		/// <value>The owner.</value>
		protected MetaObject Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Gets the extension info.
		/// </summary>
		/// <value>The extension info.</value>
		protected MetaObjectExtensionInfo ExtensionInfo
		{
			get;
			set;
		}

		/// <summary>
		/// Inits the specified info.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="owner">The owner.</param>
		protected virtual void Init(MetaObjectExtensionInfo info, MetaObject owner)
		{
			// Owner and ExtensionInfo stay null until Init runs, so overrides that read them must
			// call base.Init first.
			Owner = owner;
			ExtensionInfo = info;
		}

		/// <summary>
		/// Pres the save.
		/// </summary>
		protected virtual void PreSave()
		{ }

		/// <summary>
		/// Saves this instance.
		/// </summary>
		protected virtual void Save()
		{ }

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		protected virtual void Delete()
		{ }

		/// <summary>
		/// Clones the specified dest object.
		/// </summary>
		/// <param name="destObject">The dest object.</param>
		protected virtual void Clone(MetaObject destObject)
		{ }

		/// <summary>
		/// Disposes the specified free managed resources.
		/// </summary>
		/// <param name="freeManagedResources">if set to <c>true</c> [free managed resources].</param>
		protected virtual void Dispose(bool freeManagedResources)
		{ }

		/// <summary>
		/// Accepts the changes.
		/// </summary>
		protected virtual void AcceptChanges()
		{ }
		#endregion

		#region IMetaObjectExtension members
		void IMetaObjectExtension.Init(MetaObjectExtensionInfo info, MetaObject owner)
		{
			Init(info, owner);
		}

		void IMetaObjectExtension.PreSave()
		{
			PreSave();
		}

		void IMetaObjectExtension.Save()
		{
			Save();
		}

		void IMetaObjectExtension.Delete()
		{
			Delete();
		}

		void IMetaObjectExtension.Clone(MetaObject destObject)
		{
			Clone(destObject);
		}

		void IDisposable.Dispose()
		{
			// Passes true so subclasses release managed resources; the finalizer is suppressed
			// because this class declares none.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		bool IChangeTracking.IsChanged
		{
			get { return IsChanged; }
		}

		void IChangeTracking.AcceptChanges()
		{
			AcceptChanges();
		}
		#endregion
	}
}
