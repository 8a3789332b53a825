// Stands in for the CMS host framework: the factory of the serializers that REST stores answer with.
// The parts only hand it on to the REST store base, so it has no members here.
namespace EPiServer.Framework.Serialization
{
    public interface IObjectSerializerFactory
    {
    }
}
