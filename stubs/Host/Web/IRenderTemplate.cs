// Stands in for the CMS host framework: marks a class as a template that renders content of a type.
namespace EPiServer.Web
{
    public interface IRenderTemplate<in TModel>
    {
    }
}
