/*
 * Returns an object value for a string key through a single GetValue method.
 */
namespace Mediachase.BusinessFoundation.Data
{
	public interface ITemplateSource
	{
		object GetValue(string key);
	}
}
