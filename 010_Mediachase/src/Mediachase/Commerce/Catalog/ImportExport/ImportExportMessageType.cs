using System;

namespace Mediachase.Commerce.Catalog.ImportExport
{
    /// <summary>
    /// Message type for import export process
    /// </summary>
    [Serializable]
    public enum ImportExportMessageType
    {
        /// <summary>
        /// Information message
        /// </summary>
        Info,

        /// <summary>
        /// Warning message
        /// </summary>
        Warning
    }

	/// <summary>
	/// Event Handler to track import/export progress
	/// </summary>
    public delegate void ImportExportProgressMessageHandler(object source, ImportExportEventArgs args);
}
