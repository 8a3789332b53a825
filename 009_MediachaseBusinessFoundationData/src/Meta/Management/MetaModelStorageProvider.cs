/*
 * Defines the storage contract a meta-model provider must implement on top of ProviderBase:
 * reading field types, class names, classes and views, plus Lock, Unlock and ResetLock. It also
 * defines a small record pairing a MetaModelUpdateType with the affected object.
 */
using System;
using System.Configuration.Provider;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	public abstract class MetaModelStorageProvider : ProviderBase
	{
		public abstract MetaFieldType[] GetMetaFieldTypes();
		public abstract string[] GetMetaClassNames();
		public abstract MetaClass GetMetaClass(string metaClassName);
		public abstract MetaView[] GetMetaViews(string metaClassName);
		public abstract void Lock();
		public abstract void Unlock(object[] updatedObjects);
		public abstract void ResetLock();
	}

	public class MetaModelUpdate
	{
		private MetaModelUpdateType _type;
		private object _metaModelObject;

		public MetaModelUpdate(MetaModelUpdateType type, object metaModelObject)
		{
			_type = type;
			_metaModelObject = metaModelObject;
		}

		public MetaModelUpdateType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public object MetaModelObject
		{
			get { return _metaModelObject; }
			set { _metaModelObject = value; }
		}

		/// <summary>
		/// The type parameter only fixes the argument's static type; the object is stored as
		/// object, so value types are boxed. The three factories differ only in the update type
		/// they set.
		/// </summary>
		public static MetaModelUpdate RegisterCreate<T>(T metaModelObject)
		{
			return new MetaModelUpdate(MetaModelUpdateType.Insert, metaModelObject);
		}

		public static MetaModelUpdate RegisterUpdate<T>(T metaModelObject)
		{
			return new MetaModelUpdate(MetaModelUpdateType.Update, metaModelObject);
		}

		public static MetaModelUpdate RegisterDelete<T>(T metaModelObject)
		{
			return new MetaModelUpdate(MetaModelUpdateType.Delete, metaModelObject);
		}
	}
}
