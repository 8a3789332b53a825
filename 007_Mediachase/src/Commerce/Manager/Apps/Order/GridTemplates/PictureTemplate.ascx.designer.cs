namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class PictureTemplate
    {
        protected global::System.Web.UI.WebControls.Image PictureImage;
    }
}
