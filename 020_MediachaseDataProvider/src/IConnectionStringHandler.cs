using EPiServer.Data;

namespace Mediachase.Data.Provider
{
	/// <summary>
	/// Gives the connection strings of the two databases the program works on.
	/// </summary>
	public interface IConnectionStringHandler
	{
		/// <summary>
		/// Gets the connection string of the CMS database.
		/// </summary>
		ConnectionStringOptions Cms { get; }

		/// <summary>
		/// Gets the connection string of the Commerce database.
		/// </summary>
		ConnectionStringOptions Commerce { get; }
	}
}
