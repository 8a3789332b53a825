/*
 * Declares Validate alongside settable IsValid and ErrorMessage properties.
 */
namespace Mediachase.BusinessFoundation.Data
{
	public interface IValidator
	{
		string ErrorMessage { get; set; }

		bool IsValid { get; set; }

		void Validate();
	}
}
