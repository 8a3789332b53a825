/*
 * Holds one import warning: the index of the row it concerns and its message text.
 */
namespace Mediachase.MetaDataPlus.Import
{
    public struct MDPImportWarning
    {
        public int RowIndex;
        public string Message;
        public MDPImportWarning(int rowIndex, string message)
        {
            this.RowIndex = rowIndex;
            this.Message = message;
        }
    }

}
