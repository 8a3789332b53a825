/*
 * A plug-in contract with one Execute method that receives the BusinessContext.
 */
namespace Mediachase.BusinessFoundation.Data.Business
{
	public interface IPlugin
	{
		void Execute(BusinessContext context);
	}
}
