/*
 * Returns a CustomizationItemEntity keyed by the given nullable PrimaryKeyId when the meta class
 * name matches CustomizationItemEntity.ClassName; every other class goes to the default handler's
 * CreateEntityObject.
 */
namespace Mediachase.Commerce.Customization
{
	public class CustomizationItemRequestHandler : Mediachase.BusinessFoundation.Data.Business.EntityObjectDefaultRequestHandler
	{
		public CustomizationItemRequestHandler() {}

		protected override Mediachase.BusinessFoundation.Data.Business.EntityObject CreateEntityObject(string metaClassName, Mediachase.BusinessFoundation.Data.PrimaryKeyId? primaryKeyId) {
			if (metaClassName == CustomizationItemEntity.ClassName)
				return new Mediachase.Commerce.Customization.CustomizationItemEntity() { PrimaryKeyId = primaryKeyId };
			return base.CreateEntityObject(metaClassName, primaryKeyId);
		}
	}
}
