using System;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Storage
{
	/// <summary>
	/// Helpers of the meta-data editors: writing a field's value into a meta object.
	/// </summary>
	public static class MetaHelper
	{
		/// <summary>
		/// Sets the meta field of the meta object. No value or a single null sets null, a single
		/// value sets that value, and several values (of a multi-value field) set the array.
		/// </summary>
		/// <param name="context">The meta-data context of the object.</param>
		/// <param name="metaObject">The meta object.</param>
		/// <param name="fieldName">The name of the meta field.</param>
		/// <param name="values">The values.</param>
		public static void SetMetaFieldValue(MetaDataContext context, MetaObject metaObject, string fieldName, params object[] values)
		{
			if (metaObject == null)
				throw new ArgumentNullException("metaObject");
			if (values == null || values.Length == 0)
				metaObject[fieldName] = null;
			else if (values.Length == 1)
				metaObject[fieldName] = values[0];
			else
				metaObject[fieldName] = values;
		}

		/// <summary>
		/// Loads the meta class with the id, or null when there is none.
		/// </summary>
		/// <param name="context">The meta-data context.</param>
		/// <param name="metaClassId">The meta class id.</param>
		public static MetaClass LoadMetaClassCached(MetaDataContext context, int metaClassId)
		{
			return MetaClass.Load(context, metaClassId);
		}
	}
}
