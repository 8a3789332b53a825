// Stands in for the CMS host framework: the mail module, which knows its recipient sources by name.
using System;
using System.Collections.Generic;
using EPiServer.Mail.Core.Sources;
using EPiServer.Mail.Sources.Internal;

namespace EPiServer.Mail.Core
{
    public static class EPiServerMailModule
    {
        private static readonly Dictionary<string, IRecipientSource> Sources = new Dictionary<string, IRecipientSource>(StringComparer.OrdinalIgnoreCase)
        {
            { "Standard", new Source() }
        };

        /// <summary>
        /// The recipient source of that name, or null.
        /// </summary>
        public static IRecipientSource GetRecipientSource(string name)
        {
            IRecipientSource source;
            return name != null && Sources.TryGetValue(name, out source) ? source : null;
        }
    }
}
