using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data.Business.Configuration;
using Microsoft.Extensions.Options;

namespace Mediachase.BusinessFoundation.Data.Business
{
    /// <summary>
    /// This class contains methods to manage objects.
    /// You can Create, Update, Delete, Load and List objects here.
    /// </summary>
    public static class BusinessManager
    {
		/// <summary>
		/// Handlers and plugin lists are created once per key and cached for the life of the
		/// process, so a configuration change needs a restart to take effect. Keys ignore case.
		/// </summary>
		static readonly ConcurrentDictionary<string, IList<IPlugin>> RegisteredPlugins;
		static readonly ConcurrentDictionary<string, IRequestHandler> RegisteredHandlers;
		static readonly Injected<IOptions<BusinessManagerOptions>> _businessManagerOptions;

		static BusinessManager()
        {
			RegisteredPlugins = new ConcurrentDictionary<string, IList<IPlugin>>(StringComparer.OrdinalIgnoreCase);
			RegisteredHandlers = new ConcurrentDictionary<string, IRequestHandler>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Executes the specifed request and returns the generic specified response.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public static TResponse Execute<TRequest, TResponse>(TRequest request) where TRequest : Request
            where TResponse : Response
        {
            return (TResponse)Execute(request);
        }

        /// <summary>
        /// Executes the specified request and get its response.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public static Response Execute(Request request)
        {
			if (request == null)
				throw new ArgumentNullException("request");
			if (request.Target == null)
				throw new ArgumentNullException("Target");

			// With no configured handler type, EntityObjectDefaultRequestHandler is used. A null
			// here can only come from a configured type name that failed to load.
			IRequestHandler handler = FindHandlerByRequest(request);
            if (handler == null)
                throw new ArgumentNullException(@"handler", "IRequestHandler is empty.");

            // create response object
            Response response = null;

            // The response starts as null. It is read back from the context after all stages run,
            // so whatever the handler set through SetResponse is returned.
            BusinessContext businessContext = new BusinessContext(request, response);
            // The context in effect before this call is saved, which allows nested Execute calls
            // from handlers or plugins. The finally block restores it even when a stage throws.
            businessContext.ParentContext = BusinessContext.Current;

			try
			{
				BusinessContext.Current = businessContext;

				// Execute Pre Executable
				handler.PreExecute(BusinessContext.Current);

				// Plugin engine Pre Stage
				ExecutePlugins(EventPipeLineStage.PreMainOperation);

				// Load and List run without a transaction. Every other request, including custom
				// ones, runs its inner stages inside one.
				if (RequestIsSafe(request))
				{
					ExecutePipeline(handler);
				}
				else
				{
					// Only the inner stages and their plugins are in the transaction. PreExecute,
					// PostExecute and their plugin stages run outside it, so their side effects
					// are not rolled back.
					ExecutePipelineInTransaction(handler);
				}

				// Execute Post Executable
				handler.PostExecute(BusinessContext.Current);

				// Plugin engine Post Stage
				ExecutePlugins(EventPipeLineStage.PostMainOperation);

				response = BusinessContext.Current.Response;
			}
			finally
			{
				// This reads Current again rather than the saved local, so a stage that replaces
				// Current would change which parent is restored.
				BusinessContext.Current = BusinessContext.Current.ParentContext;
			}
            return response;
        }

		public static PrimaryKeyId Create(EntityObject target)
		{
			return ((CreateResponse)Execute(new CreateRequest(target))).PrimaryKeyId;
		}

		public static void Update(EntityObject target)
		{
			Execute(new UpdateRequest(target));
		}

		public static void Delete(string metaClassName, PrimaryKeyId primaryKeyId)
		{
			Execute(new DeleteRequest(metaClassName, primaryKeyId));
		}

		public static void Delete(EntityObject entityObject)
		{
			Execute(new DeleteRequest(entityObject));
		}

		public static EntityObject Load(string metaClassName, PrimaryKeyId primaryKeyId)
		{
			try
			{
				// A missing object gives null rather than an exception. Any other failure still
				// propagates.
				return ((LoadResponse)Execute(new LoadRequest(new EntityObject(metaClassName, primaryKeyId)))).EntityObject;
			}
			catch (Mediachase.BusinessFoundation.Data.Meta.ObjectNotFoundException)
			{
				return null;
			}
		}

		public static EntityObject[] List(string metaClassName, FilterElement[] filters)
		{
			// A null EntityObjects from the handler is turned into an empty array, so callers
			// never receive null.
			return ((ListResponse)Execute(new ListRequest(metaClassName, filters))).EntityObjects ?? new EntityObject[] { };
		}

		public static EntityObject[] List(string metaClassName, FilterElement[] filters, SortingElement[] sorting)
		{
			return ((ListResponse)Execute(new ListRequest(metaClassName, filters, sorting))).EntityObjects ?? new EntityObject[] { };
		}

		public static EntityObject[] List(string metaClassName, SortingElement[] sorting)
		{
			return ((ListResponse)Execute(new ListRequest(metaClassName, sorting))).EntityObjects ?? new EntityObject[] { };
		}

		public static EntityObject[] List(string metaClassName, FilterElement[] filters, SortingElement[] sorting, int? start, int? count)
		{
			return ((ListResponse)Execute(new ListRequest(metaClassName, filters, sorting, start, count))).EntityObjects ?? new EntityObject[] { };
		}

		/// <summary>
		/// Creates new instance of object, filling the required attribute values with default values
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static EntityObject InitializeEntity(string metaClassName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			return ((InitializeEntityResponse)Execute(new InitializeEntityRequest(metaClassName))).EntityObject;
		}

		/// <summary>
		/// Creates new instance of object, filling the required attribute values with default values
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static T InitializeEntity<T>(string metaClassName) where T : EntityObject
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			return (T)((InitializeEntityResponse)Execute(new InitializeEntityRequest(metaClassName))).EntityObject;
		}

		/// <summary>
		/// Finds the handler by request.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns></returns>
		private static IRequestHandler FindHandlerByRequest(Request request)
        {
			// The cache key is the meta class name joined directly to the method name, for example
			// "Contact" + "Update" gives "ContactUpdate". Different pairs can therefore share one
			// handler if their joined strings match. The cached handler instance is shared across
			// all threads.
			return RegisteredHandlers.GetOrAdd(request.Target.MetaClassName + request.Method, name =>
			{
				string typeName = _businessManagerOptions.Service.Value.Handlers.FindTypeName(request.Target.MetaClassName, request.Method);
				if (!string.IsNullOrEmpty(typeName))
				{
					return AssemblyUtil.LoadObject<IRequestHandler>(typeName);
				}

				return new EntityObjectDefaultRequestHandler();
			});
        }

        /// <summary>
        /// Finds the plugins by request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="eventStage">The event stage.</param>
        /// <returns></returns>
        private static IPlugin[] FindPluginsByRequest(Request request, EventPipeLineStage eventStage)
        {
			// The key also includes the stage name. A pair with no configured plugins caches an
			// empty list. The instances are shared, and ToArray copies the list on every call.
			return RegisteredPlugins.GetOrAdd(request.Target.MetaClassName + request.Method + eventStage.ToString(), name =>
			{
				return _businessManagerOptions.Service.Value.Plugins.FindTypeNames(request.Target.MetaClassName, request.Method, eventStage).Select(AssemblyUtil.LoadObject<IPlugin>).ToList();
			}).ToArray();
        }

        /// <summary>
        /// Executes the plugins.
        /// </summary>
        /// <param name="eventPipeLineStage">The event pipe line stage.</param>
        private static void ExecutePlugins(EventPipeLineStage eventPipeLineStage)
        {
            // The stage is reset in finally, so a plugin that throws does not leave the context
            // showing the wrong stage.
            try
            {
                // Set up current stage
                BusinessContext.Current.PluginStage = eventPipeLineStage;

                // Get list of plugins (and instantiate them)
                IPlugin[] plugins = FindPluginsByRequest(BusinessContext.Current.Request, eventPipeLineStage);

                // Pass them our business context 
                foreach (IPlugin plugin in plugins)
                {
					plugin.Execute(BusinessContext.Current);
                }
            }
            finally
            {
                // Cleanup current stage
                BusinessContext.Current.PluginStage = EventPipeLineStage.None;
            }
        }

        /// <summary>
        /// Executes the pipeline in transaction.
        /// </summary>
        /// <param name="handler">The handler.</param>
        private static void ExecutePipelineInTransaction(IRequestHandler handler)
        {
            // Commit is reached only if the whole inner pipeline succeeds. An exception leaves the
            // scope disposed without a commit.
            using (TransactionScope ts = DataContext.Current.BeginTransaction())
            {
                ExecutePipeline(handler);

                ts.Commit();
            }
        }

        /// <summary>
        /// Executes the pipeline.
        /// </summary>
        /// <param name="handler">The handler.</param>
        private static void ExecutePipeline(IRequestHandler handler)
        {
			handler.PreExecuteInsideTransaction(BusinessContext.Current);

			// Plugin engine Pre Stage
			ExecutePlugins(EventPipeLineStage.PreMainOperationInsideTranasaction);

			handler.Execute(BusinessContext.Current);

			handler.PostExecuteInsideTransaction(BusinessContext.Current);

			// Plugin engine Post Stage
			ExecutePlugins(EventPipeLineStage.PostMainOperationInsideTranasaction);
        }

        /// <summary>
        /// Determines whether request is safe and does not need being executed inside transaction
        /// Only needed for inproc system. Web and other handlers could override this.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>
        /// 	<c>true</c> if [is request safe] [the specified request]; otherwise, <c>false</c>.
        /// </returns>
        private static bool RequestIsSafe(Request request)
        {
            return request is LoadRequest || request is ListRequest;
        }
    }
}
