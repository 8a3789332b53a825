// Stands in for the CMS host framework: the base of REST store controllers.
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using EPiServer.Framework.Serialization;

namespace EPiServer.Shell.Services.Rest
{
    public abstract class RestControllerBase : Controller
    {
        protected RestControllerBase(IEnumerable<IRestControllerValueProvider> valueProviders, IObjectSerializerFactory serializerFactory)
        {
            ValueProviders = valueProviders == null ? new List<IRestControllerValueProvider>() : valueProviders.ToList();
            SerializerFactory = serializerFactory;
        }

        protected IList<IRestControllerValueProvider> ValueProviders { get; private set; }

        protected IObjectSerializerFactory SerializerFactory { get; private set; }

        /// <summary>
        /// Wraps the data as the answer of an action.
        /// </summary>
        protected virtual RestResult Rest(object data)
        {
            return new RestResult { Data = data };
        }
    }
}
