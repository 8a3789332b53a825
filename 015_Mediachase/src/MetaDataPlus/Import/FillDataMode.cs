/*
 * Data fill modes; All's 0x3 equals New 0x1 combined with Update 0x2.
 */
namespace Mediachase.MetaDataPlus.Import
{
    public enum FillDataMode
    {
        New = 0x1,
        Update = 0x2,
        All = 0x3
    }
}
