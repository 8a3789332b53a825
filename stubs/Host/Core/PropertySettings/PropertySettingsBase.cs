// Stands in for the CMS host framework: the base of property settings classes.
namespace EPiServer.Core.PropertySettings
{
    public abstract class PropertySettingsBase : IPropertySettings
    {
        public abstract IPropertySettings GetDefaultValues();
    }
}
