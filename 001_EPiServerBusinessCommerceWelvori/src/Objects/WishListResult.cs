using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    /// <summary>
    /// The products of the wish list, or a message when it is empty.
    /// </summary>
    public class WishListResult : IMessage
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public IEnumerable<WishListItem> Items { get; set; }
    }
}
