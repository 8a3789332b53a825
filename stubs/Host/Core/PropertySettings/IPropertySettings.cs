// Stands in for the CMS host framework: settings that shape how a property is shown or edited.
namespace EPiServer.Core.PropertySettings
{
    public interface IPropertySettings
    {
        IPropertySettings GetDefaultValues();
    }
}
