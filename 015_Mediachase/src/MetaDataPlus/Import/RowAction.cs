/*
 * Row actions with explicit values, running from Default 0 through Delete 3.
 */
namespace Mediachase.MetaDataPlus.Import
{
    public enum RowAction
    {
        Default = 0x0,
        Insert = 0x1,
        Update = 0x2,
        Delete = 0x3
    }
}
