/*
 * Callback for import/export progress that receives the source and the message text.
 */
namespace Mediachase.MetaDataPlus.Configurator
{
    public delegate void MetaDataPlusImportExportProgressMessageHandler(object source, string msg);
}
