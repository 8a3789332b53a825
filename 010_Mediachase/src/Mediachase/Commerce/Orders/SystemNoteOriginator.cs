using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The originator of the notes the system itself adds to orders.
    /// </summary>
    public static class SystemNoteOriginator
    {
        /// <summary>
        /// The customer id recorded on system notes: no customer.
        /// </summary>
        public static readonly Guid SystemOriginator = Guid.Empty;
    }
}
