using System;
using SolrNet;
using SolrNet.Impl;
using SolrNet.Impl.FieldParsers;
using SolrNet.Utils;
using Microsoft.Practices.ServiceLocation;

namespace Mediachase.Search.Providers.Solr
{
	/// <summary>
	/// Registers the SolrNet operations of each core in one container, keyed by the core's name,
	/// and makes that container the current service locator.
	/// </summary>
	public static class MultiCoreStartup
	{
		public static readonly Container Container = new Container();

		static MultiCoreStartup()
		{
			ServiceLocator.SetLocatorProvider(() => Container);
		}

		/// <summary>
		/// Registers the operations on the core <paramref name="coreName"/> of the Solr server at
		/// <paramref name="serverUrl"/>, documents of type <typeparamref name="T"/>, with the field
		/// serializer registered in the container.
		/// </summary>
		public static void Init<T>(string serverUrl, string coreName) where T : new()
		{
			string coreUrl = serverUrl.TrimEnd('/') + "/" + coreName;
			var parser = new SearchFieldParser(new DefaultFieldParser());
			var operations = new SolrServer<T>(coreUrl, Container.GetInstance<ISolrFieldSerializer>(), parser);
			Container.Register<ISolrOperations<T>>(CreateCoreKey(typeof(ISolrOperations<T>).FullName, coreName), c => operations);
		}

		/// <summary>
		/// Gets the key a core's service is registered under.
		/// </summary>
		public static string CreateCoreKey(string serviceName, string coreName)
		{
			return serviceName + "." + coreName;
		}
	}
}
