/*
 * Builds DataCommand objects preset with the Commerce connection string, which is looked up
 * through the service locator on first use and then reused by both factory methods.
 */
using System;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders
{
    public class OrderDataHelper
    {
        /// <summary>
        /// Lazy defers resolution until the first command is created, so the service locator must
        /// be configured before either method is called.
        /// </summary>
        private static readonly Lazy<IConnectionStringHandler> _connectionStringHandler = new Lazy<IConnectionStringHandler> (() => EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<IConnectionStringHandler>());

        public static DataCommand CreateConfigDataCommand()
        {
            DataCommand configCommand = new DataCommand();
            configCommand.ConnectionString = _connectionStringHandler.Value.Commerce.ConnectionString;
            
            return configCommand;
        }

        public static DataCommand CreateTranDataCommand()
        {
			// Gets the same connection string as CreateConfigDataCommand; the two methods build
			// identical commands.
			DataCommand dataCommand = new DataCommand();
            dataCommand.ConnectionString = _connectionStringHandler.Value.Commerce.ConnectionString;
            
			return dataCommand;
        }
    }
}
