using System.Collections.Generic;

using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.MetaDataPlus
{
	/// <summary>
	/// Describes a collection of meta fields that are always required for particular meta class instances
	/// or for all system instances
	/// </summary>
	public interface IRequiredMetaFieldCollection
	{
		/// <summary>
		/// Returns all the required fields configured for all meta classes
		/// </summary>
		/// <returns></returns>
		IEnumerable<IRequiredMetaField> GetAllRequiredFields();

		/// <summary>
		/// Returns required fields configured for specific meta class, including all the fields configured for all meta classes
		/// </summary>
		/// <param name="metaClass"></param>
		/// <returns></returns>
		IEnumerable<IRequiredMetaField> GetRequiredFields(MetaClass metaClass);

		/// <summary>
		/// Returns the required field wrapper corresponding to a given meta field or nothing if the field is not required
		/// </summary>
		/// <param name="metaField">The meta field the required field is needed for</param>
		/// <returns>Returns the required field wrapper or throws an exception when the <paramref name="metaField"/> is not registered as required.
		/// In other words, ensure that <see cref="IsRequiredField"/> returns true before calling this method
		/// </returns>
		IRequiredMetaField GetRequiredField(MetaField metaField);

		/// <summary>
		/// Determines if a field is required for a given meta class instance.
		/// </summary>
		/// <param name="metaClass"></param>
		/// <param name="metaField"></param>
		/// <returns></returns>
		bool IsRequiredField(MetaClass metaClass, MetaField metaField); 
	}
}
