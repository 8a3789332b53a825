/*
 * Returns a CustomizationItemArgumentEntity, with the given nullable key as PrimaryKeyId, when the
 * meta class name is the literal CustomizationItemArgument, and leaves every other class to the
 * default handler's CreateEntityObject.
 */
namespace Mediachase.Commerce.Customization
{
	public class CustomizationItemArgumentRequestHandler : Mediachase.BusinessFoundation.Data.Business.EntityObjectDefaultRequestHandler
	{
		public CustomizationItemArgumentRequestHandler() {}

		protected override Mediachase.BusinessFoundation.Data.Business.EntityObject CreateEntityObject(string metaClassName, Mediachase.BusinessFoundation.Data.PrimaryKeyId? primaryKeyId) {
			if (metaClassName == "CustomizationItemArgument")
				return new Mediachase.Commerce.Customization.CustomizationItemArgumentEntity() { PrimaryKeyId = primaryKeyId };
			return base.CreateEntityObject(metaClassName, primaryKeyId);
		}
	}
}
