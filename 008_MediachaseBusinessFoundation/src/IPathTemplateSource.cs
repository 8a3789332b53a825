using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Supplies a value for each key named in a path template.
	/// </summary>
	public interface IPathTemplateSource
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="key">The key.</param>
		object GetValue(string key);
	}
}
