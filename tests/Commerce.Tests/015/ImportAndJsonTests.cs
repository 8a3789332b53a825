using System.IO;
using System.Text;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Import.Parser;
using Newtonsoft.Json;
using Xunit;

namespace Commerce.Tests.Part015
{
    public class ImportAndJsonTests
    {
        private static Stream Xml(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        [Fact]
        public void ParsesImportXmlIntoTables()
        {
            var data = new XmlIncomingDataParser().Parse(null, Xml("<Catalog><Entry><Code>W1</Code></Entry><Entry><Code>W2</Code></Entry></Catalog>"));

            Assert.Equal(2, data.Tables["Entry"].Rows.Count);
            Assert.Equal("W2", data.Tables["Entry"].Rows[1]["Code"]);
        }

        [Fact]
        public void CannotParseMalformedXml()
        {
            Assert.False(new XmlIncomingDataParser().CanParse(null, Xml("<Catalog><Entry>")));
        }

        [Fact]
        public void WritesAndReadsAStringDictionaryAsAJsonObject()
        {
            var dictionary = new MetaStringDictionary();
            dictionary.Add("Color", "Red");

            var json = JsonConvert.SerializeObject(dictionary);
            var read = JsonConvert.DeserializeObject<MetaStringDictionary>(json);

            Assert.Equal("{\"color\":\"Red\"}", json);
            Assert.Equal("Red", read["COLOR"]);
        }

        [Fact]
        public void RefusesJsonThatIsNoObject()
        {
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<MetaStringDictionary>("[\"Red\"]"));
        }
    }
}
