/*
 * Supplies CustomPageEntity instances, with PrimaryKeyId copied from the nullable argument, when
 * the meta class is CustomPage, defers to the default handler for every other class, and skips
 * loading when the context already carries a response.
 */
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce.Customization
{
	public class CustomPageRequestHandler : Mediachase.BusinessFoundation.Data.Business.EntityObjectDefaultRequestHandler
	{
		public CustomPageRequestHandler() {}

		protected override Mediachase.BusinessFoundation.Data.Business.EntityObject CreateEntityObject(string metaClassName, Mediachase.BusinessFoundation.Data.PrimaryKeyId? primaryKeyId) {
			if (metaClassName == CustomPageEntity.ClassName)
				return new CustomPageEntity() { PrimaryKeyId = primaryKeyId };
			return base.CreateEntityObject(metaClassName, primaryKeyId);
		}

		protected override void Load(BusinessContext context)
		{
			if (context.Response == null)
				base.Load(context);
		}
	}
}
