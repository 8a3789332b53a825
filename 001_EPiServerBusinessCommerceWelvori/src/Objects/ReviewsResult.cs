/*
 * Reply carrying Review items with a success flag, a message and the anti-forgery token key.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class ReviewsResult : IMessage, IAntiForgeryMessage
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public string TokenKey { get; set; }

        public IEnumerable<Review> Items { get; set; }
    }
}
