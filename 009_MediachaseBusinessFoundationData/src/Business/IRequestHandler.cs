/*
 * A request handler contract with five BusinessContext callbacks, one for each non-None stage
 * named in EventPipeLineStage.
 */
namespace Mediachase.BusinessFoundation.Data.Business
{
	public interface IRequestHandler
	{
		void PreExecute(BusinessContext context);

		void PreExecuteInsideTransaction(BusinessContext context);

		void Execute(BusinessContext context);

		void PostExecuteInsideTransaction(BusinessContext context);

		void PostExecute(BusinessContext context);
	}
}
