using System;
using System.Data;
using Mediachase.Data.Provider;
using Xunit;

namespace Commerce.Tests.Part020
{
    public class SqlParameterTypeTests
    {
        [Fact]
        public void GivesEachParameterTheSqlDbTypeOfItsType()
        {
            var parameter = SqlDataProvider.CreateParameter(new DataParameter("Name", "Wine", DataParameterType.NVarChar, 256));

            Assert.Equal("@Name", parameter.ParameterName);
            Assert.Equal(SqlDbType.NVarChar, parameter.SqlDbType);
            Assert.Equal(256, parameter.Size);
        }

        [Theory]
        [InlineData(DataParameterType.Integer, SqlDbType.Int)]
        [InlineData(DataParameterType.Guid, SqlDbType.UniqueIdentifier)]
        [InlineData(DataParameterType.Structured, SqlDbType.Structured)]
        [InlineData(DataParameterType.Date, SqlDbType.Date)]
        public void GivesTheOtherNamesTheTypeOfTheirNamesake(DataParameterType type, SqlDbType expected)
        {
            Assert.Equal(expected, DataParameterTypeToSqlDbType.Instance.GetSqlDbType(type));
        }

        [Fact]
        public void SendsANullValueAsADatabaseNull()
        {
            var parameter = SqlDataProvider.CreateParameter(new DataParameter("OrderLockId", DataParameterType.Integer) { Direction = ParameterDirection.Output });

            Assert.Equal(DBNull.Value, parameter.Value);
            Assert.Equal(ParameterDirection.Output, parameter.Direction);
        }

        [Fact]
        public void SendsATableAsATableValuedParameter()
        {
            var parameter = SqlDataProvider.CreateParameter(new DataParameter("CatalogKeys", new DataTable()));

            Assert.Equal(SqlDbType.Structured, parameter.SqlDbType);
        }
    }
}
