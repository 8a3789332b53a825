using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce.Assets
{
	public class FolderRequestHandler : EntityObjectDefaultRequestHandler
	{
		/// <summary>
		/// Maps the "Folder" meta class to FolderEntity so loads return the typed entity; other
		/// classes fall back to the default object.
		/// </summary>
		protected override EntityObject CreateEntityObject(string metaClassName, PrimaryKeyId? primaryKeyId)
		{
			if (metaClassName == FolderEntity.ClassName)
			{
				return new FolderEntity() { PrimaryKeyId = primaryKeyId };
			}

			return base.CreateEntityObject(metaClassName, primaryKeyId);
		}
	}
}
