/*
 * Base for order objects kept as meta-class storage: every constructor and the serialization
 * members pass straight to MetaStorageBase. Both save methods bind the save to the order system's
 * shared OrderContext.MetaDataContext, so callers never pass a context.
 */
using System;
using System.Data;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Base class for stored order objects.
	/// </summary>
	[Serializable]
	public abstract class OrderStorageBase : Storage.MetaStorageBase, System.Runtime.Serialization.ISerializable
	{
		#region Constructors
		internal OrderStorageBase(MetaClass metaClass, IDataReader reader) : base(metaClass, reader)
		{
		}

		internal OrderStorageBase(MetaClass metaClass) : base(metaClass)
		{
		}

		internal OrderStorageBase(MetaClass metaClass, Func<string, object> getFieldValue) : base(metaClass, getFieldValue)
		{
		}
		#endregion

		#region Serialization
		protected OrderStorageBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}


		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Rejects a null info before the base class writes any fields into it.
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);
		}
		#endregion
		#region Methods

		internal virtual void AcceptChanges(bool saveSystem)
		{
			// Supplies the shared order MetaDataContext to the base two-argument save and passes
			// saveSystem on unchanged.
			AcceptChanges(OrderContext.MetaDataContext, saveSystem);
		}

		public override void AcceptChanges()
		{
			base.AcceptChanges(OrderContext.MetaDataContext);
		}

		#endregion
	}
}
