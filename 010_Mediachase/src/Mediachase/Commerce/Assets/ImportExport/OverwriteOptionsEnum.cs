using System;

namespace Mediachase.Commerce.Assets.ImportExport
{
    /// <summary>
    /// Overwrite Options for import data.
    /// </summary>
    [Flags]
    public enum OverwriteOptionsEnum
    {
        /// <summary>
        /// Skip
        /// </summary>
        None = 1,  // skip
        /// <summary>
        /// Overwrite
        /// </summary>
        Overwrite = 2  // overwrite
    }
}
