/*
 * Declares a value holder that is read and written as one untyped object.
 */
namespace Mediachase.BusinessFoundation.Data.Meta
{
	public interface IAggregatedValue
	{
		object GetValue();
		void SetValue(object value);
	}
}
