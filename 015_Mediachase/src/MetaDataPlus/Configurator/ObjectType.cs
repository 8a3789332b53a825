/*
 * Internal kinds of catalog object: CatalogEntry is 0 and CatalogNode is 1.
 */
namespace Mediachase.MetaDataPlus.Configurator
{
    internal enum ObjectType
    {
        CatalogEntry,
        CatalogNode
    }
}
