using System;
using System.Data.SqlClient;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Framework.Initialization;
using Mediachase.Data.Provider;
using Xunit;

namespace Commerce.Tests.Part001
{
    [Collection("ServiceLocator")]
    public class DetailPageRenderControllerTests
    {
        // The config file's connection string, on the port the tests are pointed at. It is not read through
        // ConfigurationManager, which under Mono reads the web configuration once another test has started System.Web.
        private static readonly string ConnectionString = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433") + ";Initial Catalog=Commerce;User ID=sa;Password=sa";

        private static void AddTemplate(Guid applicationId, string name, string path, string templateType)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand("INSERT INTO main_Templates (ApplicationId, Name, Path, TemplateType) VALUES (@ApplicationId, @Name, @Path, @TemplateType)", connection))
            {
                command.Parameters.AddWithValue("@ApplicationId", applicationId);
                command.Parameters.AddWithValue("@Name", name);
                command.Parameters.AddWithValue("@Path", (object)path ?? DBNull.Value);
                command.Parameters.AddWithValue("@TemplateType", templateType);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void FindsTheEntryTemplateOfTheApplicationByName()
        {
            var applicationId = Guid.NewGuid();
            AddTemplate(applicationId, "WineDetail", "~/Templates/Welvoria/Pages/CatalogNode.aspx", "node");
            AddTemplate(applicationId, "WineDetail", "~/Templates/Welvoria/Pages/WineDetail.aspx", "entry");
            AddTemplate(applicationId, "GiftBox", null, "Entry");
            AddTemplate(Guid.NewGuid(), "Magnum", "~/Templates/Magnum.aspx", "entry");

            var controller = new DetailPageRenderController(DataService.LoadDataSet, ConnectionString, applicationId);

            // The host's start registers the data provider's options.
            var engine = new InitializationEngine(new[] { typeof(DataService).Assembly });
            engine.Initialize();
            try
            {
                Assert.Equal("~/Templates/Welvoria/Pages/WineDetail.aspx", controller.GetTemplatePath("winedetail"));
                Assert.Equal(string.Empty, controller.GetTemplatePath("GiftBox"));
                // Another application's template is not found.
                Assert.Equal(string.Empty, controller.GetTemplatePath("Magnum"));
                Assert.Null(controller.GetTemplatePath(""));
            }
            finally
            {
                engine.Uninitialize();
            }
        }
    }
}
