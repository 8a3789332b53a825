// Stands in for the CMS host framework: a control that shows or edits a property.
namespace EPiServer.Core
{
    public interface IPropertyControl
    {
        PropertyData PropertyData { get; set; }

        RenderType RenderType { get; set; }

        void ApplyChanges();
    }
}
