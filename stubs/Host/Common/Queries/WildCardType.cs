// Stands in for the CMS host framework: where a string criterion puts its wildcards.
namespace EPiServer.Common.Queries
{
    public enum WildCardType
    {
        None,
        Prefix,
        Suffix,
        Both
    }
}
