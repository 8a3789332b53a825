// Stands in for the CMS host framework: the base of controls that edit property settings in administration.
using System.Web.UI.WebControls;

namespace EPiServer.Core.PropertySettings
{
    public abstract class PropertySettingsControlBase : CompositeControl
    {
        /// <summary>Shows the settings in the control.</summary>
        public abstract void LoadSettingsUI(IPropertySettings propertySettings);

        /// <summary>Writes what the control holds back into the settings.</summary>
        public abstract void UpdateSettings(IPropertySettings propertySettings);
    }
}
