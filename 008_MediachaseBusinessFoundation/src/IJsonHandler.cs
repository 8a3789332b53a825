namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Returns JSON data for the given node id.
	/// </summary>
	public interface IJsonHandler
	{
		/// <summary>
		/// Gets the JSON data source.
		/// </summary>
		/// <param name="nodeId">The node id.</param>
		string GetJsonDataSource(string nodeId);
	}
}
