// Stands in for the CMS host framework: the options for loading content.
using System.Collections.Generic;

namespace EPiServer.Core
{
    public class LoaderOptions : List<LoaderOption>
    {
    }
}
