/*
 * A factory contract: a caller asks CanCreate for a meta class name, then calls CreateInstance for
 * it.
 */
namespace Mediachase.BusinessFoundation.Data.Business
{
	public interface IEntityObjectFactory
	{
		bool CanCreate(string metaClassName);

		EntityObject CreateInstance(string metaClassName);
	}
}
