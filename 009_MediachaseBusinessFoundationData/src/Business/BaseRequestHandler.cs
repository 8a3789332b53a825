/*
 * Gives a no-op IRequestHandler in which each interface stage forwards to a protected virtual
 * hook, so a subclass overrides only the stages it needs. BusinessManager calls the stages in this
 * order: PreExecute, PreExecuteInsideTransaction, Execute, PostExecuteInsideTransaction,
 * PostExecute. The middle three run inside a transaction except for load and list requests.
 */
namespace Mediachase.BusinessFoundation.Data.Business
{
    public class BaseRequestHandler : IRequestHandler
    {
        public BaseRequestHandler()
        {
        }

        protected virtual void PreExecute(BusinessContext context)
        {
        }

        protected virtual void PreExecuteInsideTransaction(BusinessContext context)
        {
        }

        /// <summary>
        /// If this hook is not overridden, the context's Response stays null unless a plugin sets
        /// it.
        /// </summary>
        protected virtual void Execute(BusinessContext context)
        {
        }

        protected virtual void PostExecuteInsideTransaction(BusinessContext context)
        {
        }

        protected virtual void PostExecute(BusinessContext context)
        {
        }

        void IRequestHandler.PreExecute(BusinessContext context)
        {
            PreExecute(context);
        }

        void IRequestHandler.PreExecuteInsideTransaction(BusinessContext context)
        {
            PreExecuteInsideTransaction(context);
        }

        void IRequestHandler.Execute(BusinessContext context)
        {
            Execute(context);
        }

        void IRequestHandler.PostExecuteInsideTransaction(BusinessContext context)
        {
            PostExecuteInsideTransaction(context);
        }

        void IRequestHandler.PostExecute(BusinessContext context)
        {
            PostExecute(context);
        }
    }
}
