// Stands in for the CMS host framework: a style sheet a gadget needs on the page.
using System;

namespace EPiServer.Shell.Web
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CssResourceAttribute : Attribute
    {
        public CssResourceAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
