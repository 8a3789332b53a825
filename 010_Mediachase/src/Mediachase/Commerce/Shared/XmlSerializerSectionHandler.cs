/*
 * Builds a configuration object by reading the section's type attribute and deserializing the
 * section XML into that type.
 */
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

namespace Mediachase.Commerce.Shared
{
    [System.Obsolete("This class is no longer used. Will remain at least until August 2020.")]
    public class XmlSerializerSectionHandler : IConfigurationSectionHandler
    {
        public virtual object Create(object parent, object configContext, XmlNode section)
        {
            string typeName = (string)section.CreateNavigator().Evaluate("string(@type)");
            return CreateInternal(parent, configContext, section, typeName);
        }
        protected object CreateInternal(object parent, object configContext, XmlNode section, string typeName)
        {
            // If Type.GetType cannot resolve the name it returns null, which makes the
            // XmlSerializer constructor throw.
            XmlSerializer ser = new XmlSerializer(System.Type.GetType(typeName));
            return ser.Deserialize(new XmlNodeReader(section));
        }
    }
}
