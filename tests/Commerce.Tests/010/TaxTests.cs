using System;
using System.Data;
using System.Data.SqlClient;
using Commerce.Tests.Part015;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>The taxes of a tax category at an address, read through the order context from the database stand-in.</summary>
    [Collection("ServiceLocator")]
    public class TaxTests
    {
        [Fact]
        public void The_taxes_of_a_category_apply_at_the_addresses_of_their_jurisdiction()
        {
            using (new CommerceDatabaseHost())
            {
                var name = "VAT" + Guid.NewGuid().ToString("N").Substring(0, 8);
                int taxId;
                using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
                {
                    connection.Open();
                    var command = new SqlCommand(
                        "insert into JurisdictionGroup (DisplayName, JurisdictionType) values (@Name, 1); declare @g int; set @g = scope_identity(); " +
                        "insert into Jurisdiction (DisplayName, CountryCode, JurisdictionType) values (@Name, 'SWE', 1); " +
                        "insert into JurisdictionRelation (JurisdictionId, JurisdictionGroupId) values (scope_identity(), @g); " +
                        "insert into Tax (TaxType, Name, SortOrder) values (0, @Name, 1); declare @t int; set @t = scope_identity(); " +
                        "insert into TaxLanguage (DisplayName, LanguageCode, TaxId) values ('Moms', 'sv', @t); " +
                        "insert into TaxValue (Percentage, TaxId, TaxCategory, JurisdictionGroupId, AffectiveDate) values (12, @t, @Name, @g, @Old); " +
                        "insert into TaxValue (Percentage, TaxId, TaxCategory, JurisdictionGroupId, AffectiveDate) values (25, @t, @Name, @g, @Now); " +
                        "select @t", connection);
                    command.Parameters.AddWithValue("@Name", name);
                    command.Parameters.AddWithValue("@Old", DateTime.UtcNow.AddYears(-2));
                    command.Parameters.AddWithValue("@Now", DateTime.UtcNow.AddDays(-1));
                    taxId = Convert.ToInt32(command.ExecuteScalar());
                }

                var taxes = OrderContext.Current.GetTaxes(Guid.Empty, name, "sv", "SWE", null, "11122", null, null, "Stockholm");
                var tax = Assert.Single(taxes);
                Assert.Equal(25d, tax.Percentage);
                Assert.Equal("Moms", tax.DisplayName);
                Assert.Equal(TaxType.SalesTax, tax.TaxType);
                Assert.Equal(name, Assert.Single(OrderContext.Current.GetTaxes(Guid.Empty, name, "en", "SWE", null, null, null, null, null)).DisplayName);
                Assert.Empty(OrderContext.Current.GetTaxes(Guid.Empty, name, "sv", "NOR", null, null, null, null, "Oslo"));
                Assert.Empty(OrderContext.Current.GetTaxes(Guid.Empty, "Food" + name, "sv", "SWE", null, null, null, null, null));

                var stored = TaxManager.GetTax(taxId);
                Assert.Equal(name, stored.Tables["Tax"].Rows[0]["Name"]);
                Assert.Equal(2, stored.Tables["TaxValue"].Rows.Count);
            }
        }
    }
}
