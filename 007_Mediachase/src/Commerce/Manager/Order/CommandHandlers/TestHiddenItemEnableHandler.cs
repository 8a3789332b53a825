/*
 * A form handler whose IsEnable returns false for every context.
 */
using Mediachase.BusinessFoundation.MetaForm;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{

	public class TestHiddenItemEnableHandler : IFormHanlder
	{
		public bool IsEnable(object context)
		{
			return false;
		}
	}
}
