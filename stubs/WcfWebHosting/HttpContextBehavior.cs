// Stands in for the ASP.NET compatibility mode of WCF web HTTP services, which Mono's WCF hosting ignores: each
// operation of an endpoint with this behaviour runs with HttpContext.Current set to the request it answers.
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
        public override void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            base.ApplyDispatchBehavior(endpoint, endpointDispatcher);
            foreach (var operation in endpointDispatcher.DispatchRuntime.Operations)
            {
                operation.CallContextInitializers.Add(new HttpContextInitializer());
            }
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
