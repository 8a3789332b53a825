using System;
using System.Globalization;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Xunit;

namespace Commerce.Tests.Part015
{
    public class MetaDataTypesTests
    {
        private static readonly MetaDataContext Context = new MetaDataContext("Data Source=127.0.0.1") { Language = "de-DE" };

        private static MetaField Field(MetaDataType type) =>
            MetaField.CreateVirtual(Context, "Test", "Field", "Field", string.Empty, type, 0, true, false, false, false, false);

        [Fact]
        public void ParsesNumbersInTheContextLanguageFirst()
        {
            Assert.Equal(1.5m, MetaDataTypes.ParseSimpleMetaFieldValue(Context, Field(MetaDataType.Decimal), "1,5"));
        }

        [Fact]
        public void FallsBackToTheInvariantCultureWhenTheGroupingDoesNotFit()
        {
            // "1.5" would read as 15 with the German group separator; the layout check rejects it.
            Assert.Equal(1.5m, MetaDataTypes.ParseSimpleMetaFieldValue(Context, Field(MetaDataType.Decimal), "1.5"));
        }

        [Fact]
        public void ParsesNoValueFromAnEmptyString()
        {
            Assert.Null(MetaDataTypes.ParseSimpleMetaFieldValue(Context, Field(MetaDataType.Int), string.Empty));
        }

        [Fact]
        public void RefusesTextThatIsNoNumber()
        {
            Assert.Throws<FormatException>(() => MetaDataTypes.ParseSimpleMetaFieldValue(Context, Field(MetaDataType.Int), "many"));
        }

        [Fact]
        public void GivesTheDatabaseAnIntegerForNumericText()
        {
            Assert.Equal(42, MetaDataTypes.GetDatabaseValue(Context, null, Field(MetaDataType.Integer), "42"));
        }

        [Fact]
        public void RefusesADatabaseIntegerWithDecimals()
        {
            Assert.Throws<ArgumentException>(() => MetaDataTypes.GetDatabaseValue(Context, null, Field(MetaDataType.Int), "4.2"));
        }

        [Fact]
        public void GivesTheDatabaseTheSameNumberFromADoubleOrFloatUnderACommaCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(1.5m, MetaDataTypes.GetDatabaseValue(Context, null, Field(MetaDataType.Decimal), 1.5d));
                Assert.Equal(1.5d, MetaDataTypes.GetDatabaseValue(Context, null, Field(MetaDataType.Float), 1.5f));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StoresDatesBeforeTheSqlServerRangeAsNull()
        {
            Assert.Equal(DBNull.Value, MetaDataTypes.GetDatabaseValue(Context, null, Field(MetaDataType.DateTime), DateTime.MinValue));
        }

        [Fact]
        public void GivesTheApplicationNullForADatabaseNull()
        {
            Assert.Null(MetaDataTypes.GetApplicationValue(Context, Field(MetaDataType.NVarChar), DBNull.Value));
            Assert.Equal("Riesling", MetaDataTypes.GetApplicationValue(Context, Field(MetaDataType.NVarChar), "Riesling"));
        }
    }
}
