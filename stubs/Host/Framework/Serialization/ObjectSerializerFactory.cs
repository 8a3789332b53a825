// Stands in for the CMS host framework: the serializer factory handed to REST stores (their results are written as
// JSON by RestResult itself).
using EPiServer.ServiceLocation;

namespace EPiServer.Framework.Serialization
{
    [ServiceConfiguration(ServiceType = typeof(IObjectSerializerFactory), Lifecycle = ServiceInstanceScope.Singleton)]
    public class ObjectSerializerFactory : IObjectSerializerFactory
    {
    }
}
