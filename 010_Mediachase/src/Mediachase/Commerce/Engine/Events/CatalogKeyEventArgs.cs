namespace Mediachase.Commerce.Engine.Events;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mediachase.Commerce.Catalog;

/// <summary>
/// Base class for all events sent by the Commerce framework
/// </summary>
[Serializable]
public class CatalogKeyEventArgs : EventArgs
{
    private readonly CatalogKey[] _catalogKeys;

    /// <summary>
    /// Initializes a new instance of the <see cref="CatalogKeyEventArgs"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="catalogKeys">The catalog keys.</param>
    public CatalogKeyEventArgs(string name, IEnumerable<CatalogKey> catalogKeys)
    {
        Name = name;
        // Always yields an array: a passed array is kept as the same instance, other sequences are
        // copied, and null becomes empty.
        _catalogKeys = catalogKeys as CatalogKey[] ?? catalogKeys?.ToArray() ?? new CatalogKey[0];
    }

    /// <summary>
    /// Gets or sets a value indicating whether the application has a content model with types
    /// This is mainly used to determine if a request for a catalog will fail if there are not any types
    /// </summary>
    /// <value><c>true</c> if [application has content model types]; otherwise, <c>false</c>.</value>
    public bool? ApplicationHasContentModelTypes { get; set; }

    /// <summary>
    /// Gets the catalog keys.
    /// </summary>
    /// <value>The catalog keys.</value>
    public IEnumerable<CatalogKey> CatalogKeys => _catalogKeys;

    /// <summary>
    /// Gets the name of the event.
    /// </summary>
    /// <value>The name.</value>
    public string Name { get; }

    public override string ToString()
    {
        var builder = new StringBuilder();

        builder.Append("Event name '").Append(Name).Append("'");

        if (_catalogKeys != null && _catalogKeys.Any())
        {
            builder.Append(" for Codes [ ");

            // Logs at most ten codes; with 25 keys the text lists 10 and then " ... and 15 more".
            if (_catalogKeys.Length <= 10)
            {
                builder.Append(string.Join(", ", _catalogKeys.Select(x => x.CatalogEntryCode)));
            }
            else
            {
                builder.Append(string.Join(", ", _catalogKeys.Take(10).Select(x => x.CatalogEntryCode)));
                builder.Append(" ... and ").Append(_catalogKeys.Length - 10).Append(" more");
            }

            builder.Append(" ]");
        }

        return builder.ToString();
    }
}
