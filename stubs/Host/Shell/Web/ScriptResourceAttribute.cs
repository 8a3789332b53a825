// Stands in for the CMS host framework: a script file a gadget needs on the page.
using System;

namespace EPiServer.Shell.Web
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ScriptResourceAttribute : Attribute
    {
        public ScriptResourceAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
