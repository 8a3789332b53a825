// Stands in for the ASP.NET compatibility mode of WCF web HTTP services, which Mono's WCF hosting ignores: each
// operation of an endpoint with this behaviour, and the creation of its service instance, runs on the thread of the
// request it answers, with HttpContext.Current set to it; each call gets a service instance of its own, as a web HTTP
// service has no session (Mono's hosting kept one instance context for all requests, so a service built for its first
// caller, with that caller's cart, served everyone); a failed request is answered with a fault that Mono can write; a
// feed is written as the RSS or Atom document of the formatter it returns; a service host's opening leaves no ambient
// transaction on its thread; requests are put into a service's queue one at a time (Mono's handler takes no lock there).
using System;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Web;

namespace WcfWebHosting
{
    /// <summary>
    /// The web HTTP behaviour (JSON and XML formatting, URI templates) with the request's HttpContext set around
    /// each operation.
    /// </summary>
    public class HttpContextBehavior : WebHttpBehavior
    {
        /// <summary>
        /// A JSON request of two or more wrapped body parameters is read once and each parameter taken from it by
        /// name, as Mono's formatter reads the body once per parameter and so gives the operation none.
        /// </summary>
        protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            var formatter = base.GetRequestDispatchFormatter(operationDescription, endpoint);
            var invoke = operationDescription.Behaviors.Find<System.ServiceModel.Web.WebInvokeAttribute>();
            var style = invoke == null ? DefaultBodyStyle : invoke.BodyStyle;
            if (operationDescription.Messages[0].Body.Parts.Count < 2
                || (style != System.ServiceModel.Web.WebMessageBodyStyle.Wrapped && style != System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest))
            {
                return formatter;
            }
            return new WrappedJsonRequestFormatter(operationDescription, formatter);
        }

        /// <summary>
        /// A feed (an operation declared to return a syndication feed formatter) is written as the RSS or Atom
        /// document of the formatter it returns, as Mono's serializer takes the declared base type and refuses it.
        /// </summary>
        protected override IDispatchMessageFormatter GetReplyDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            var returnValue = operationDescription.Messages.Count > 1 ? operationDescription.Messages[1].Body.ReturnValue : null;
            if (returnValue != null && typeof(System.ServiceModel.Syndication.SyndicationFeedFormatter).IsAssignableFrom(returnValue.Type))
            {
                return new FeedReplyFormatter();
            }
            return base.GetReplyDispatchFormatter(operationDescription, endpoint);
        }

        public override void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            base.ApplyDispatchBehavior(endpoint, endpointDispatcher);
            foreach (var operation in endpointDispatcher.DispatchRuntime.Operations)
            {
                operation.CallContextInitializers.Add(new HttpContextInitializer());
                operation.Invoker = new RequestThreadInvoker(operation.Invoker);
            }
            endpointDispatcher.DispatchRuntime.InstanceProvider = new HttpContextInstanceProvider(endpointDispatcher.DispatchRuntime.Type,
                endpointDispatcher.DispatchRuntime.InstanceProvider);
            endpointDispatcher.DispatchRuntime.InstanceContextProvider = new PerCallInstanceContextProvider();
        }
    }

    /// <summary>
    /// Gives each message an instance context, and so a service instance, of its own.
    /// </summary>
    public class PerCallInstanceContextProvider : IInstanceContextProvider
    {
        public InstanceContext GetExistingInstanceContext(Message message, IContextChannel channel)
        {
            return null;
        }

        public void InitializeInstanceContext(InstanceContext instanceContext, Message message, IContextChannel channel)
        {
        }

        public bool IsIdle(InstanceContext instanceContext)
        {
            return true;
        }

        public void NotifyIdle(InstanceContextIdleCallback callback, InstanceContext instanceContext)
        {
        }
    }

    /// <summary>
    /// Reads the parameters of a wrapped JSON request body by name.
    /// </summary>
    public class WrappedJsonRequestFormatter : IDispatchMessageFormatter
    {
        private readonly OperationDescription _operation;
        private readonly IDispatchMessageFormatter _inner;

        public WrappedJsonRequestFormatter(OperationDescription operation, IDispatchMessageFormatter inner)
        {
            _operation = operation;
            _inner = inner;
        }

        public void DeserializeRequest(Message message, object[] parameters)
        {
            var body = System.Xml.Linq.XElement.Load(message.GetReaderAtBodyContents());
            foreach (var part in _operation.Messages[0].Body.Parts)
            {
                var element = System.Linq.Enumerable.FirstOrDefault(body.Elements(), e => e.Name.LocalName == part.Name);
                parameters[part.Index] = element == null ? null
                    : new System.Runtime.Serialization.Json.DataContractJsonSerializer(part.Type, part.Name).ReadObject(element.CreateReader());
            }
        }

        public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
        {
            return _inner.SerializeReply(messageVersion, parameters, result);
        }
    }

    /// <summary>
    /// Writes the feed that an operation returns as its RSS or Atom document; no feed is an empty answer.
    /// </summary>
    public class FeedReplyFormatter : IDispatchMessageFormatter
    {
        public void DeserializeRequest(Message message, object[] parameters)
        {
            throw new NotSupportedException();
        }

        public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
        {
            var feed = result as System.ServiceModel.Syndication.SyndicationFeedFormatter;
            return feed == null ? Message.CreateMessage(messageVersion, null) : Message.CreateMessage(messageVersion, null, new FeedBodyWriter(feed));
        }

        private class FeedBodyWriter : BodyWriter
        {
            private readonly System.ServiceModel.Syndication.SyndicationFeedFormatter _feed;

            public FeedBodyWriter(System.ServiceModel.Syndication.SyndicationFeedFormatter feed) : base(true)
            {
                _feed = feed;
            }

            protected override void OnWriteBodyContents(System.Xml.XmlDictionaryWriter writer)
            {
                _feed.WriteTo(writer);
            }
        }
    }

    /// <summary>
    /// Answers a request that fails, in its operation or before (such as a body that does not read as the operation's
    /// parameters), with a fault whose code Mono can write: the fault Mono makes of a request that does not read has a
    /// code in no namespace, whose writing throws and ends xsp4.
    /// </summary>
    public class FaultErrorHandler : IErrorHandler, IServiceBehavior
    {
        public bool HandleError(Exception error)
        {
            return false;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            if (fault != null)
            {
                return;
            }
            var code = new FaultCode("InternalServiceFault", "http://schemas.microsoft.com/ws/2005/05/addressing/none");
            fault = Message.CreateMessage(version, MessageFault.CreateFault(code, new FaultReason(error.Message), new ExceptionDetail(error)), null);
            fault.Properties.Add(HttpResponseMessageProperty.Name, new HttpResponseMessageProperty { StatusCode = System.Net.HttpStatusCode.InternalServerError });
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                dispatcher.ErrorHandlers.Add(this);
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }

    /// <summary>
    /// Runs work on the thread of the ASP.NET request that the current HttpContext belongs to, as ASP.NET compatibility
    /// mode runs operations, so that what the request's modules keep per thread (such as the business foundation's data
    /// context) is there; Mono's WCF runs them on a thread of its own while the request's thread waits for the reply.
    /// </summary>
    public static class RequestThread
    {
        private static readonly object Key = new object();

        /// <summary>
        /// Serves the request (hands it to its service and waits for the reply) on a thread of its own, doing on this
        /// thread the work that its operations hand back. Not on a pool thread: each waiting request holds one already,
        /// and a handler queued behind them waited for the pool to grow (about a thread a second), so concurrent service
        /// requests took many seconds.
        /// </summary>
        internal static void Serve(HttpContext context, Action serve)
        {
            var work = new System.Collections.Concurrent.BlockingCollection<Action>();
            context.Items[Key] = work;
            var reply = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                HttpContext.Current = context;
                try
                {
                    serve();
                }
                finally
                {
                    work.CompleteAdding();
                }
            }, System.Threading.Tasks.TaskCreationOptions.LongRunning);
            foreach (var action in work.GetConsumingEnumerable())
            {
                action();
            }
            context.Items.Remove(Key);
            reply.GetAwaiter().GetResult();
        }

        public static T Run<T>(Func<T> function)
        {
            var work = HttpContext.Current == null ? null : HttpContext.Current.Items[Key] as System.Collections.Concurrent.BlockingCollection<Action>;
            if (work == null)
            {
                return function();
            }
            T result = default(T);
            System.Runtime.ExceptionServices.ExceptionDispatchInfo error = null;
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        result = function();
                    }
                    catch (Exception e)
                    {
                        error = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                error.Throw();
            }
            return result;
        }
    }

    /// <summary>
    /// Invokes an operation on the thread of its request (<see cref="RequestThread"/>).
    /// </summary>
    public class RequestThreadInvoker : IOperationInvoker
    {
        private readonly IOperationInvoker _inner;

        public RequestThreadInvoker(IOperationInvoker inner)
        {
            _inner = inner;
        }

        public bool IsSynchronous
        {
            get { return true; }
        }

        public object[] AllocateInputs()
        {
            return _inner.AllocateInputs();
        }

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            object[] results = null;
            object value = RequestThread.Run(() => _inner.Invoke(instance, inputs, out results));
            outputs = results;
            return value;
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Sets HttpContext.Current to the ASP.NET request that carries the operation's message (Mono's request context
    /// keeps it as its context's source), and puts back the one it found afterwards.
    /// </summary>
    public class HttpContextInitializer : ICallContextInitializer
    {
        public object BeforeInvoke(InstanceContext instanceContext, IClientChannel channel, Message message)
        {
            var previous = HttpContext.Current;
            var requestContext = OperationContext.Current == null ? null : OperationContext.Current.RequestContext;
            var contextInfo = requestContext == null ? null : requestContext.GetType().GetProperty("Context") == null ? null
                : requestContext.GetType().GetProperty("Context").GetValue(requestContext, null);
            var source = contextInfo == null ? null : contextInfo.GetType().GetProperty("Source");
            if (source != null)
            {
                HttpContext.Current = source.GetValue(contextInfo, null) as HttpContext;
            }
            return previous;
        }

        public void AfterInvoke(object correlationState)
        {
            HttpContext.Current = correlationState as HttpContext;
        }
    }

    /// <summary>
    /// Creates the service instance with HttpContext.Current set to the request, as a service's constructor runs in
    /// ASP.NET compatibility mode.
    /// </summary>
    public class HttpContextInstanceProvider : IInstanceProvider
    {
        private readonly Type _serviceType;
        private readonly IInstanceProvider _inner;

        public HttpContextInstanceProvider(Type serviceType, IInstanceProvider inner)
        {
            _serviceType = serviceType;
            _inner = inner;
        }

        public object GetInstance(InstanceContext instanceContext)
        {
            return GetInstance(instanceContext, null);
        }

        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            var initializer = new HttpContextInitializer();
            var previous = initializer.BeforeInvoke(instanceContext, null, message);
            try
            {
                return RequestThread.Run(() => _inner != null ? _inner.GetInstance(instanceContext, message)
                    : Activator.CreateInstance(_serviceType ?? instanceContext.Host.Description.ServiceType));
            }
            finally
            {
                initializer.AfterInvoke(previous);
            }
        }

        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
            if (_inner != null)
            {
                _inner.ReleaseInstance(instanceContext, instance);
            }
        }
    }
}

namespace WcfWebHosting
{
    using System.Linq;
    using System.ServiceModel.Activation;

    /// <summary>
    /// The host factory that a .svc file names: the service's configured web HTTP endpoints get
    /// <see cref="HttpContextBehavior"/> in place of the plain web HTTP behaviour.
    /// </summary>
    public class HttpContextServiceHostFactory : ServiceHostFactory
    {
        /// <summary>
        /// Creates the host of the service class that the .svc file names (Mono's factory leaves this out).
        /// </summary>
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return CreateServiceHost(System.Web.Compilation.BuildManager.GetType(constructorString, true), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            var host = base.CreateServiceHost(serviceType, baseAddresses);
            // Mono's transaction flow listener, opened with the host, makes a transaction of its own the ambient
            // transaction of the opening thread and never leaves it: every connection later opened on that pool thread,
            // by any request, enlisted in it, shared one database connection and held its locks for good.
            host.Opened += (sender, e) => System.Transactions.Transaction.Current = null;
            host.Description.Behaviors.Add(new FaultErrorHandler());
            foreach (var endpoint in host.Description.Endpoints)
            {
                var web = endpoint.Behaviors.OfType<WebHttpBehavior>().FirstOrDefault();
                if (web != null && !(web is HttpContextBehavior))
                {
                    endpoint.Behaviors.Remove(web);
                    endpoint.Behaviors.Add(new HttpContextBehavior());
                }
            }
            return host;
        }
    }
}

namespace WcfWebHosting
{
    using System.Reflection;
    using System.Threading;
    using System.Web.SessionState;

    /// <summary>
    /// The handler factory of .svc requests (web.config's httpHandlers): Mono's own, whose handlers are wrapped so
    /// that the request has its session state, as the services' operations read it, and is handed to its service one
    /// at a time (<see cref="HandOver"/>).
    /// </summary>
    public class SessionSvcHandlerFactory : IHttpHandlerFactory
    {
        private readonly IHttpHandlerFactory _inner = (IHttpHandlerFactory)Activator.CreateInstance(
            typeof(ServiceHost).Assembly.GetType("System.ServiceModel.Channels.SvcHttpHandlerFactory", true), true);

        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            return new SessionHandler(_inner.GetHandler(context, requestType, url, pathTranslated));
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
            _inner.ReleaseHandler(((SessionHandler)handler).Inner);
        }

        /// <summary>
        /// Serves the request as Mono's handler of the service does (SvcHttpHandler.ProcessRequest: the service's host
        /// opened once, the request put into the queue of the service's channel, the reply waited for), but puts it in
        /// under a lock: Mono's HttpListenerManager.ProcessNewContext adds to that queue (a Queue&lt;T&gt;, which the
        /// channel takes from under a lock of its own) under none, so requests that came at once, as those that waited
        /// for the host to open at the service's first use, were lost, never answered, or taken twice, the second time
        /// read after their request had ended, which ended xsp4. Only the hand-over waits for another; the replies are
        /// made side by side.
        /// </summary>
        private static void HandOver(IHttpHandler handler, HttpContext context)
        {
            var hosting = typeof(ServiceHost).Assembly;
            var type = handler.GetType();
            Call(type.GetMethod("EnsureServiceHost", BindingFlags.Instance | BindingFlags.NonPublic), handler);
            var host = (ServiceHostBase)type.GetProperty("Host").GetValue(handler, null);
            var table = Call(hosting.GetType("System.ServiceModel.Channels.Http.HttpListenerManagerTable", true).GetMethod("GetOrCreate"), null, host);
            // The manager of the request's address, else of the host's first base address, as Mono's handler finds it.
            var getOrCreateManager = table.GetType().GetMethod("GetOrCreateManager");
            var manager = Call(getOrCreateManager, table, context.Request.Url, null) ?? Call(getOrCreateManager, table, host.BaseAddresses[0], null);
            var wait = new ManualResetEvent(false);
            ((System.Collections.Concurrent.ConcurrentDictionary<HttpContext, ManualResetEvent>)type.GetField("wcf_wait_handles",
                BindingFlags.Instance | BindingFlags.NonPublic).GetValue(handler))[context] = wait;
            var contextInfo = Activator.CreateInstance(hosting.GetType("System.ServiceModel.Channels.Http.AspNetHttpContextInfo", true), handler, context);
            // The service's listener manager, which holds its channels' queues; nothing of Mono's locks it.
            lock (manager)
            {
                Call(manager.GetType().GetMethod("ProcessNewContext"), manager, contextInfo);
            }
            wait.WaitOne();
        }

        /// <summary>
        /// Calls a method of Mono's hosting; what it throws is thrown as it is, as from Mono's own handler.
        /// </summary>
        private static object Call(MethodInfo method, object target, params object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private class SessionHandler : IHttpHandler, IRequiresSessionState
        {
            public SessionHandler(IHttpHandler inner)
            {
                Inner = inner;
            }

            public IHttpHandler Inner { get; }

            public bool IsReusable
            {
                get { return false; }
            }

            public void ProcessRequest(HttpContext context)
            {
                RequestThread.Serve(context, () => HandOver(Inner, context));
            }
        }
    }
}
