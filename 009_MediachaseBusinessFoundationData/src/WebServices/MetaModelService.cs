/*
 * Exposes one web method that returns the XML node built by MetaModelGenerator.Generate. It first
 * rejects a null metaClassName with ArgumentNullException.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Web.Services;
using Mediachase.BusinessFoundation.Data.Meta.Schema;

namespace Mediachase.BusinessFoundation.Data.WebServices
{
    [WebService(Namespace = "http://mediachase.net/", Name = "MetaModelManager")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class MetaModelService : WebService
    {
        public MetaModelService()
        {
        }

        [WebMethod]
        public XmlNode GetMetaClassMetaModel(string metaClassName)
        {
            if (metaClassName == null)
                throw new ArgumentNullException("metaClassName");

            // A new generator is created for each call, and the service keeps no state of its own.
            MetaModelGenerator gen = new MetaModelGenerator();
            return gen.Generate();
        }
    }
}
