/*
 * Serializable kind of an import/export message; Info is zero, the default.
 */
using System;

namespace Mediachase.MetaDataPlus.Configurator
{
    [Serializable]
    public enum MetaDataPlusImportExportMessageType
    {
        Info = 0x0,
        Warning = 0x1
    }
}
