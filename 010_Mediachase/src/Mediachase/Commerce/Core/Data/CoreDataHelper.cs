using System;
using Mediachase.Data.Provider;
using EPiServer.ServiceLocation;
namespace Mediachase.Commerce.Core.Data
{
	/// <summary>
	/// Provides some core help methods.
	/// </summary>
	public static class CoreDataHelper
	{
		/// <summary>
		/// The connection string handler is resolved once, on first use, so the service locator
		/// must be configured before the first command is created.
		/// </summary>
		private static readonly Lazy<IConnectionStringHandler> _connectionHandler = new Lazy<IConnectionStringHandler>(() => ServiceLocator.Current.GetInstance<IConnectionStringHandler>());

		/// <summary>
		///  Creates a data command.
		/// </summary>
		public static DataCommand CreateDataCommand()
		{
			var command = new DataCommand();
			// Each command gets a fresh commerce connection string; the caller owns the returned
			// command.
			command.ConnectionString = _connectionHandler.Value.Commerce.ConnectionString;
			return command;
		}
	}
}
