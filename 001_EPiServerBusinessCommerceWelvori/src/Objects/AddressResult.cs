/*
 * Reply for an address operation: a success flag, a message, the anti-forgery token key, the
 * address and its per-field validation results.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class AddressResult : IMessage, IAntiForgeryMessage
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public string TokenKey { get; set; }
        public Address Address { get; set; }
        public IEnumerable<ValidateAddressResult> ValidateAddressResults { get; set; }
    }
}
