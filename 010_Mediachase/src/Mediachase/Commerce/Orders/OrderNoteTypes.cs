namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Who wrote an order note. A note keeps the member name as its Type text.
    /// </summary>
    public enum OrderNoteTypes
    {
        /// <summary>
        /// Written by the system, e.g. when an order changes state.
        /// </summary>
        System,

        /// <summary>
        /// Written by a person; also what a note without a type reads as.
        /// </summary>
        Custom
    }
}
