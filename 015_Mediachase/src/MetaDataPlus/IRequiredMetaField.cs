using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.MetaDataPlus
{
	/// <summary>
	/// Describes a meta field that is required for particular meta class instances
	/// </summary>
	public interface IRequiredMetaField
	{
		/// <summary>
		/// Gets a value indicating whether the standard edit control is used for the field
		/// </summary>
		bool UseStandardEditControl { get; }

		/// <summary>
		/// Determines if the field is required for a given meta class
		/// </summary>
		/// <param name="metaClass"></param>
		/// <returns></returns>
		bool IsRequiredForMetaClass(MetaClass metaClass);

		/// <summary>
		/// Returns the meta field this required field describes
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		MetaField GetMetaField(MetaDataContext context);
	}
}
