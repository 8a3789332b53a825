/*
 * Extends IValidator with settable FieldName and ObjectToValidate properties.
 */
namespace Mediachase.BusinessFoundation.Data
{
	public interface IFieldValidator : IValidator
	{
		string FieldName { get; set; }

		object ObjectToValidate { get; set; }
	}
}
