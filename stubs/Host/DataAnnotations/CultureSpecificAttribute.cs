// Stands in for the CMS host framework: marks a content property as having a value per language.
using System;

namespace EPiServer.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CultureSpecificAttribute : Attribute
    {
    }
}
