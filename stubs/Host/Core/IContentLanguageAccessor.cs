// Stands in for the CMS host framework: the language content is shown in for the current request.
using System.Globalization;

namespace EPiServer.Core
{
    public interface IContentLanguageAccessor
    {
        CultureInfo Language { get; }
    }
}
