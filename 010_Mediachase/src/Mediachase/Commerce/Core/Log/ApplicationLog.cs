namespace Mediachase.Commerce.Core.Log;

/// <summary>
/// One log search: options plus filter values, both null until assigned.
/// </summary>
public class ApplicationLog
{
    /// <summary>
    /// Gets or sets the log options.
    /// </summary>
    /// <value>The log options.</value>
    public ApplicationLogOptions LogOptions
    {
        get;
        set;
    }
    /// <summary>
    /// Gets or sets the log parameters.
    /// </summary>
    /// <value>The log parameters.</value>
    public ApplicationLogParameters LogParameters
    {
        get;
        set;
    }
}
