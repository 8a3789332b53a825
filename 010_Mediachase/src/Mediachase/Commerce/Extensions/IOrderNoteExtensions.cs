using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="IOrderNote"/>.
    /// </summary>
    public static class IOrderNoteExtensions
    {
        /// <summary>
        /// Column limit for a note title; longer titles are cut to this length.
        /// </summary>
        private const int MaxNoteTitleLength = 255;

        /// <summary>
        /// Sets the order note title and truncate it if it exceeds 255 chars.
        /// </summary>
        /// <param name="orderNote">The order note.</param>
        /// <param name="title">The title.</param>
        public static void SetTruncateTitle(this IOrderNote orderNote, string title)
        {
            if (string.IsNullOrEmpty(title))
            {
                orderNote.Title = title;

                return;
            }

            // 251 kept chars plus "..." gives 254, inside the 255 limit; a 256-char title becomes
            // 254 chars.
            orderNote.Title = title.Length <= MaxNoteTitleLength ? title : title.Substring(0, 251) + "...";
        }
    }
}
