// Stands in for the CMS host framework: names the REST store a controller serves.
using System;

namespace EPiServer.Shell.Services.Rest
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RestStoreAttribute : Attribute
    {
        public RestStoreAttribute(string storeName)
        {
            StoreName = storeName;
        }

        public string StoreName { get; private set; }
    }
}
