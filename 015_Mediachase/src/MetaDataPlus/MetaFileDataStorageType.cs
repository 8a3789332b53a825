/*
 * Places to store meta file data; starting at 1 leaves the default zero unnamed.
 */
namespace Mediachase.MetaDataPlus
{
    public enum MetaFileDataStorageType : int
    {
        DataBase = 0x1,
        LocalDisk = 0x2
    }
}
