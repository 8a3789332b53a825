// Stands in for the CMS host framework: a content type, made from a class marked [ContentType].
using System;

namespace EPiServer.DataAbstraction
{
    public class ContentType
    {
        public int ID { get; set; }

        public Guid GUID { get; set; }

        public string Name { get; set; }

        public Type ModelType { get; set; }
    }
}
