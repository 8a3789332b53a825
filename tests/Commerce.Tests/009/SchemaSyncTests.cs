using System.Xml;
using Mediachase.BusinessFoundation.Data.Meta.Schema;
using Xunit;

namespace Commerce.Tests.Part009
{
    public class SchemaSyncTests
    {
        private const string Schema =
            "<mediachase.businessFoundation.data.meta><schema>" +
            "<Container id='MetaClass' path='MetaClass' key='Name' addOrderId='1' removeOrderId='2'>" +
            "<Element id='FriendlyName' path='FriendlyName' />" +
            "</Container>" +
            "</schema></mediachase.businessFoundation.data.meta>";

        private static XmlDocument Model(string body)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<mediachase.businessFoundation.data.meta><metaModel>" + body + "</metaModel></mediachase.businessFoundation.data.meta>");
            return doc;
        }

        [Fact]
        public void FindModificationsReportsAddedClassesAndChangedValues()
        {
            var schema = new SchemaDocument();
            schema.LoadXml(Schema);

            SyncCommand[] commands = MetaModelSync.FindModifications(schema,
                Model("<MetaClass><Name>Order</Name><FriendlyName>Orders</FriendlyName></MetaClass>" +
                      "<MetaClass><Name>Item</Name><FriendlyName>Item</FriendlyName></MetaClass>"),
                Model("<MetaClass><Name>Order</Name><FriendlyName>Order</FriendlyName></MetaClass>"));

            Assert.Equal(2, commands.Length);
            SyncCommand add = System.Array.Find(commands, c => c.Type == SyncCommandType.Add);
            SyncCommand update = System.Array.Find(commands, c => c.Type == SyncCommandType.Update);
            Assert.Equal("MetaClass", add.SchemaElementId);
            Assert.Equal("FriendlyName", update.SchemaElementId);
            Assert.Equal(new[] { "Order" }, update.ParentKeys);
        }

        [Fact]
        public void FindModificationsFromFilesComparesByTheGivenSchemaFile()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            try
            {
                string schemaFile = System.IO.Path.Combine(folder, "schema.xml");
                string updatedFile = System.IO.Path.Combine(folder, "updated.xml");
                string originalFile = System.IO.Path.Combine(folder, "original.xml");
                System.IO.File.WriteAllText(schemaFile, Schema);
                Model("<MetaClass><Name>Order</Name><FriendlyName>Orders</FriendlyName></MetaClass>").Save(updatedFile);
                Model("<MetaClass><Name>Order</Name><FriendlyName>Order</FriendlyName></MetaClass>").Save(originalFile);

                SyncCommand[] commands = MetaModelSync.FindModifications(schemaFile, updatedFile, originalFile);

                SyncCommand update = Assert.Single(commands);
                Assert.Equal("FriendlyName", update.SchemaElementId);
                Assert.Equal(new[] { "Order" }, update.ParentKeys);
            }
            finally
            {
                System.IO.Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DefaultSchemaComparesClassesAndFields()
        {
            var schema = new SchemaDocument();
            schema.LoadDefault(new Mediachase.BusinessFoundation.Data.Modules.ModuleManifest[0]);

            SyncCommand[] commands = MetaModelSync.FindModifications(schema,
                Model("<MetaClass><Name>Order</Name><FriendlyName>Orders</FriendlyName><Fields><MetaField><Name>Title</Name><ReadOnly>true</ReadOnly></MetaField></Fields></MetaClass>"),
                Model("<MetaClass><Name>Order</Name><FriendlyName>Order</FriendlyName><Fields /></MetaClass>"));

            Assert.Equal(new[] { "MetaClass_FriendlyName", "MetaField" }, System.Array.ConvertAll(commands, c => c.SchemaElementId));
        }

        [Fact]
        public void FindModificationsNeedsTheMetaModelRoot()
        {
            var schema = new SchemaDocument();
            schema.LoadXml(Schema);
            var empty = new XmlDocument();
            empty.LoadXml("<other/>");

            Assert.Throws<System.ArgumentOutOfRangeException>(() => MetaModelSync.FindModifications(schema, empty, MetaModelSync.CreateEmptyMetaModel()));
            Assert.Empty(MetaModelSync.FindModifications(schema, MetaModelSync.CreateEmptyMetaModel(), MetaModelSync.CreateEmptyMetaModel()));
        }
    }
}
