/*
 * Base handler for customer entities. It builds entity instances through CustomerEntityFactory.
 * After create, and before update and delete, it clears the shared customers cache when
 * CustomerOptions enables caching. Each override calls the base handler first, so subclasses get
 * this behaviour by calling base.
 */
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using System.Collections.Generic;

namespace Mediachase.Commerce.Customers.Handlers
{
	public class CustomerRequestHandlerBase : EntityObjectDefaultRequestHandler
	{
		private readonly Injected<CustomerOptions> _options;

		protected override EntityObject CreateEntityObject(string metaClassName, PrimaryKeyId? primaryKeyId)
		{
			var factory = new CustomerEntityFactory();
			// The class name and the optional key travel as one KeyValuePair because the factory's
			// Create takes a single argument.
			return factory.Create<EntityObject>(new KeyValuePair<string, PrimaryKeyId?>(metaClassName, primaryKeyId));
		}

		protected override void PostCreate(BusinessContext context)
		{
			base.PostCreate(context);

			if (_options.Service.Cache.UseCache)
			{
				ClearCustomersCache();
			}
		}

		protected override void PreUpdate(BusinessContext context)
		{
			base.PreUpdate(context);

			if (_options.Service.Cache.UseCache)
			{
				ClearCustomersCache();
			}
		}

		protected override void PreDelete(BusinessContext context)
		{
			base.PreDelete(context);

			if (_options.Service.Cache.UseCache)
			{
				ClearCustomersCache();
			}
		}

		private static void ClearCustomersCache()
		{
#pragma warning disable S1133
			CustomersCache.Clear();
#pragma warning restore S1133
		}
	}
}
