/*
 * Order list reply holding a TotalCount, the CompanyOrderItem rows, a success flag and a message.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class CompanyOrderResult
    {
        public int TotalCount { get; set; }
        public IEnumerable<CompanyOrderItem> Items { get; set; }
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }
}
