using Mediachase.Commerce.Catalog.ImportExport;

namespace Mediachase.Commerce.Assets.ImportExport
{
	/// <summary>
	/// Event Handler to track import/export progress
	/// </summary>
    public delegate void ImportExportProgressMessageHandler(object source, ImportExportEventArgs args);
}
