using System;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Controllers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// Lists links to a bundle entry's external resource assets.
    /// </summary>
    public class BundleExternalResources : DisplayModuleControlBase
    {
        /// <summary>
        /// At most this many assets are shown; further ones are dropped in the order the controller
        /// returns them.
        /// </summary>
        private const int MaximumDisplayResource = 4;

        protected Repeater externalResource;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var assetController = new AssetController(Entry);

            //get only 4 the first assets for the demo purpose.
            externalResource.DataSource = assetController.GetAllFullPath(AssetGroup.ExternalResourceAssetGroup)
                .Take(MaximumDisplayResource);

            DataBind();
        }

        /// <summary>
        /// Gets the name of the asset.
        /// </summary>
        /// <remarks>Get asset name from full path assert.</remarks>
        /// <param name="assetFullPath">The asset full path.</param>
        /// <returns></returns>
        protected string GetAssetName(string assetFullPath)
        {
            // Only the file-name part is shown, for example "docs/a/sheet.pdf" gives "sheet.pdf".
            return Path.GetFileName(assetFullPath);
        }
    }
}
