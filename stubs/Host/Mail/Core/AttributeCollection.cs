// Stands in for the CMS host framework: the named attributes of a mail recipient.
using System;
using System.Collections.Generic;

namespace EPiServer.Mail.Core
{
    public class AttributeCollection : Dictionary<string, string>
    {
        public AttributeCollection() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
