/*
 * Whether a dictionary item is attached; the default zero value means Detached.
 */
namespace Mediachase.MetaDataPlus.Configurator
{
    public enum MetaDictionaryItemState
    {
        Detached = 0,
        Attached = 1
    }
}
