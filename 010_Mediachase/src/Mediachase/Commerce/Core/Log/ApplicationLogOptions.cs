using Mediachase.Commerce.Shared;

namespace Mediachase.Commerce.Core.Log;

/// <summary>
/// Class ApplicationLogOptions
/// </summary>
public class ApplicationLogOptions : SearchOptions
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationLogOptions"/> class.
    /// </summary>
    public ApplicationLogOptions()
        : base()
    {
        // Fixed so log searches always run in the core namespace.
        Namespace = "Mediachase.Commerce.Core";
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationLogOptions"/> class.
    /// </summary>
    /// <param name="searchOptions">The search options.</param>
    public ApplicationLogOptions(ApplicationLogOptions searchOptions)
        : base(searchOptions)
    {
        // Set after the base copy, so it always ends as the core value whatever the source held.
        Namespace = "Mediachase.Commerce.Core";
    }
}
