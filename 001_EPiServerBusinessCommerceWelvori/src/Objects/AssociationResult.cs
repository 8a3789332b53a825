/*
 * Reply carrying AssociationItem entries with a success flag and a message; the constructor leaves
 * Items null.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class AssociationResult : IMessage
    {
        public IEnumerable<AssociationItem> Items { get; set; }
        public bool IsSuccess { get; set; }
        public string Message { get; set; }

        public AssociationResult()
        {
        }
    }
}
