/*
 * Stores an index build record as an XML blob in Azure Blob Storage. SaveConfig serializes a Build
 * and uploads it, and ReadConfig downloads and deserializes it; a missing or empty blob yields a
 * fresh Build marked New. Both reach the blob through GetContainer, which takes a connection
 * string name and a container name from the search options and looks the connection string up in
 * configuration. The blob name is built from the application and indexer names.
 */
using System;
using System.IO;
using System.Configuration;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Mediachase.Search;

namespace Mediachase.Search.Extensions.Azure;

public class AzureIndexBuilder : IndexBuilder
{
	private readonly IOptions<SearchOptions> _searchOptions;
	private readonly IConfiguration _configuration;
	public AzureIndexBuilder(string directoryPath, string indexerName, string applicationName, IOptions<SearchOptions> searchOptions, IConfiguration configuration) : base(directoryPath, indexerName, applicationName)
	{
		_searchOptions = searchOptions;
		_configuration = configuration;
	}

	protected override void SaveConfig(Build config)
	{
		BlobClient configBlob = GetContainer().GetBlobClient(GetBuildConfigFileName());
		using (MemoryStream stream = new MemoryStream())
		{
			using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stream))
			{
				var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Build));
				serializer.Serialize(writer, config);
				stream.Position = 0;
				// Passing overwrite as true replaces the blob from an earlier save instead of
				// failing because it already exists.
				configBlob.Upload(stream, overwrite: true);
			}
		}
	}

	protected override Build ReadConfig()
	{
		BlobClient configBlob = GetContainer().GetBlobClient(GetBuildConfigFileName());
		var config = new Build();
		// No blob yet means no build has been recorded, so the caller gets a new record rather
		// than an exception.
		if (!configBlob.Exists())
		{
			config.Status = Status.New;
			return config;
		}
		string configFile;
		using (StreamReader reader = new StreamReader(configBlob.OpenRead()))
		{
			configFile = reader.ReadToEnd();
		}
		// An empty blob is treated the same as a missing one, so the deserializer is never handed
		// empty text.
		if (string.IsNullOrEmpty(configFile))
		{
			config.Status = Status.New;
			return config;
		}

		using (StringReader stream = new StringReader(configFile))
		{
			var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Build));
			config = (Build)serializer.Deserialize(stream);
		}
		return config;
	}

	private BlobContainerClient GetContainer()
	{
		// The option holds the name of a connection string, not the connection string itself.
		string? connectionStringName = _searchOptions.Value.IndexerConnectionString;

		if (String.IsNullOrEmpty(connectionStringName))
		{
			throw new ArgumentNullException("connectionStringName");
		}

		string? connectionString = _configuration.GetConnectionString(connectionStringName);

		if (String.IsNullOrEmpty(connectionString))
		{
			throw new ConfigurationErrorsException("Connection string cannot be empty");
		}

		BlobServiceClient accountClient = new BlobServiceClient(connectionString);

		// Note: only container name. No path. Just name of container.
		string containerName = _searchOptions.Value.IndexerBasePath;

		BlobContainerClient containerClient = accountClient.GetBlobContainerClient(containerName);
		// Each save or read builds new clients and creates the container if it does not exist, so
		// the first use needs no setup.
		containerClient.CreateIfNotExists();

		return containerClient;
	}

	private string GetBuildConfigFileName()
	{
		// For example, ApplicationName "Shop" and IndexerName "catalog" give "Shop/catalog.build",
		// which groups the build records of one application under a shared prefix.
		return string.Format("{0}/{1}.build", ApplicationName, IndexerName);
	}
}
