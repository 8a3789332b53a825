/*
 * Implements the search provider on Solr through SolrNet; Initialize must run first to set the
 * server URL, commit policy, core sharing and query builder. Each application and scope maps to a
 * Core that buffers added documents and deletion queries until it is committed. Index and Remove
 * queue work and may auto-commit once an application's pending count reaches AutoCommitCount.
 * Search builds paging, sort, facet and spell-check options, runs the builder's query and maps the
 * documents, facet counts and suggestions into SearchResults. With ShareCores, all applications
 * share cores, and an _appname field separates their documents.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Linq;
using System.Text.RegularExpressions;

using SolrNet;
using SolrNet.Attributes;
using SolrNet.Impl;
using SolrNet.Commands.Parameters;
using SolrNet.Utils;

using Microsoft.Practices.ServiceLocation;

using Mediachase.Commerce;
using Mediachase.Search.Extensions;

namespace Mediachase.Search.Providers.Solr
{
	/// <summary>
	/// Thrown by Search, with the SolrNet error kept as the inner exception.
	/// </summary>
	class SolrSearchException : SearchException
	{
		public SolrSearchException(string message, Exception innerException)
			: base(message, innerException) { }

		public SolrSearchException(string message) : base(message) { }
	}

	public class SolrSearchProvider : SearchProvider
	{
		private ISearchQueryBuilder _QueryBuilder;
		private string _QueryBuilderType;

		/// <summary>
		/// Each recognized key is removed from config after it is read, so any key left at the end
		/// is reported as unrecognized.
		/// </summary>
		public override void Initialize(string name, NameValueCollection config)
		{
			if (config == null)
				throw new ArgumentNullException("config");
			if (string.IsNullOrEmpty(name))
				name = "SolrSearchProvider";

			base.Initialize(name, config);

			string url = config["url"];
			if (String.IsNullOrEmpty(url))
				throw new ProviderException("url is a required element for SolrSearchProvider");
			this.SolrServerUrl = url;
			config.Remove("url");

			_QueryBuilderType = config["queryBuilderType"];
			// Checks the value through the QueryBuilderType property, which returns the field
			// assigned on the line above.
			if (String.IsNullOrEmpty(QueryBuilderType))
				throw new ProviderException("queryBuilderType is a required element for SolrSearchProvider");
			config.Remove("queryBuilderType");

			string autoCommit = config["autoCommit"];
			if (!String.IsNullOrEmpty(autoCommit))
			{
				bool ac;
				if (Boolean.TryParse(autoCommit, out ac))
					this.AutoCommit = ac;
				else
					throw new ProviderException("autoCommit element could not be parsed");
			}
			else
			{
				// autoCommit defaults to true when absent; a value that is present but not
				// parsable, such as "yes", throws.
				this.AutoCommit = true;
			}
			config.Remove("autoCommit");

			string shareCores = config["shareCores"];
			if (!String.IsNullOrEmpty(shareCores))
			{
				bool sc;
				if (Boolean.TryParse(shareCores, out sc))
					this.ShareCores = sc;
				else
					throw new ProviderException("shareCores element could not be parsed");
			}
			// There is no default branch here, so ShareCores stays false when the key is absent.
			config.Remove("shareCores");

			string autoCommitCount = config["autoCommitCount"];
			if (!String.IsNullOrEmpty(autoCommitCount))
			{
				int acc;
				if (Int32.TryParse(autoCommitCount, out acc))
					this.AutoCommitCount = acc;
				else
					throw new ProviderException("autoCommitCount element could not be parsed");
			}
			else
			{
				// With the default, a commit is forced once 50 operations are pending across the
				// application's cores.
				this.AutoCommitCount = 50;
			}
			config.Remove("autoCommitCount");

			// The type name must resolve to a type that implements ISearchQueryBuilder and has a
			// parameterless constructor; otherwise creating the instance or casting it throws.
			Type queryBuilder = Type.GetType(QueryBuilderType);
			_QueryBuilder = (ISearchQueryBuilder)Activator.CreateInstance(queryBuilder);

			// Only the first leftover key is reported.
			if (config.Count > 0)
			{
				string attribUnrecognized = config.GetKey(0);
				if (!String.IsNullOrEmpty(attribUnrecognized))
					throw new ProviderException("Unrecognized attribute: " + attribUnrecognized);
			}
		}

		#region Cores
		/// <summary>
		/// Matches Solr query syntax characters and the space. Remove puts a backslash before each
		/// match, and QuoteApplicationName quotes names that contain any of them.
		/// </summary>
		private static readonly Regex SpecialChars = new Regex(@"(\+|\-|\&\&|\|\||\!|\{|\}|\[|\]|\^|\(|\)|\""|\~|\:|\;|\\| )", RegexOptions.Compiled);
		public bool AutoCommit { get; private set; }
		public bool ShareCores { get; private set; }
		public int AutoCommitCount { get; private set; }
		public string SolrServerUrl { get; private set; }

		/// <summary>
		/// Keyed first by lowercased application name, which is empty when ShareCores is set, then
		/// by scope; entries are added only under _CoresLock.
		/// </summary>
		private Dictionary<string, Dictionary<string, Core>> _Cores = new Dictionary<string, Dictionary<string, Core>>();
		private Object _CoresLock = new Object();

		/// <summary>
		/// Buffers pending additions and deletion queries for one Solr core; nothing reaches the
		/// server until Commit.
		/// </summary>
		private class Core
		{
			/// <summary>
			/// Queued documents plus distinct deletion queries; TryAutoCommit sums this across
			/// cores.
			/// </summary>
			public int PendingOperationCount { get { return _documents.Count + _deletions.Count; } }

			public ISolrQueryResults<SolrIndexDocument> Query(ISolrQuery query, QueryOptions options)
			{
				return _solr.Query(query, options);
			}

			public void AddDocument(SolrIndexDocument doc)
			{
				_documents.Add(doc);
			}

			public void Remove(string key, string value)
			{
				// A full wipe makes the deletions already queued redundant, so they are replaced
				// by the match-all query *:*.
				if (key == "*" && value == "*")
				{
					_deletions.Clear();
					_deletions.Add("*:*");
				}
				else
				{
					// The HashSet drops duplicate key:value deletions.
					_deletions.Add(string.Format("{0}:{1}", key, value));
				}
			}

			public void Commit()
			{
				// Deletions run before additions, so a document removed and then re-added in the
				// same batch ends up present.
				foreach (var deletionQuery in _deletions)
				{
					_solr.Delete(new SolrQuery(deletionQuery));
				}

				if (_documents.Count > 0)
					_solr.Add(_documents);

				_solr.Commit();
				// The buffers are cleared only after the commit returns; if any call throws, the
				// queued work stays and is sent again on the next Commit.
				_deletions.Clear();
				_documents.Clear();
			}

			public Core(string url, string applicationName, string scope)
			{
				{
					// Replaces every field serializer registered in the shared container with a
					// CustomFieldSerializer before this core is initialized.
					var cont = MultiCoreStartup.Container;
					var fieldSerializer = new CustomFieldSerializer();
					cont.RemoveAll<ISolrFieldSerializer>();
					cont.Register<ISolrFieldSerializer>(c => fieldSerializer);
				}

				// Example: app "shop" and scope "catalog" give "shop.catalog"; an empty
				// application name, which is always the case with ShareCores, gives just the
				// scope.
				string coreName = String.IsNullOrEmpty(applicationName) ? scope : String.Format("{0}.{1}", applicationName.ToLower(), scope);
				MultiCoreStartup.Init<SolrIndexDocument>(url, coreName);
				// Fetches the operations instance that MultiCoreStartup.Init registered under this
				// core's key.
				_solr = ServiceLocator.Current.GetInstance<ISolrOperations<SolrIndexDocument>>(MultiCoreStartup.CreateCoreKey(typeof(ISolrOperations<SolrIndexDocument>).FullName, coreName));

				_documents = new List<SolrIndexDocument>();
				_deletions = new HashSet<string>();
			}

			private ISolrOperations<SolrIndexDocument> _solr;
			private List<SolrIndexDocument> _documents;
			private HashSet<string> _deletions;
		}
		#endregion

		public override ISearchResults Search(string applicationName, ISearchCriteria criteria)
		{
			// create is true, so searching a scope not seen before creates its core.
			Core core = GetCore(applicationName, criteria.Scope, true);

			var query = new QueryOptions();

			if (criteria.Sort != null)
			{
				SearchSortField[] sortFields = criteria.Sort.GetSort();
				var sorts = new List<SolrNet.SortOrder>();

				foreach (SearchSortField sortField in sortFields)
				{
					sorts.Add(new SolrNet.SortOrder(sortField.FieldName, sortField.IsDescending ? Order.DESC : Order.ASC));
				}

				query.AddOrder(sorts.ToArray());
			}

			query.Rows = criteria.RecordsToRetrieve;
			query.Start = criteria.StartingRecord;
			query.Facet = GetFacetParameters(criteria);
			query.SpellCheck = new SolrNet.Commands.Parameters.SpellCheckingParameters()
			{
				Collate = true
			};

			// The builder must return an ISolrQuery, and with ShareCores an AbstractSolrQuery, or
			// the casts throw.
			var solrq = (ISolrQuery)_QueryBuilder.BuildQuery(criteria);
			if (ShareCores)
			{
				var abstractQuery = (AbstractSolrQuery)solrq;
				// Restricts hits to the caller's application, e.g. "_appname:shop".
				solrq = abstractQuery && new SolrQuery(string.Format("_appname:{0}", QuoteApplicationName(applicationName)));
			}

			ISolrQueryResults<SolrIndexDocument> results = null;
			try
			{
				results = core.Query(solrq, query);
			}
			catch (SolrNet.Exceptions.SolrConnectionException e)
			{
				throw new SolrSearchException("Failed to connect to SOLR server, check logs for more details.", e);
			}
			catch (Exception e)
			{
				throw new SolrSearchException("Search using SOLR server failed, check logs for more details.", e);
			}

			var docs = new SearchDocuments();
			docs.TotalCount = results.NumFound;
			foreach (var sd in results)
			{
				var searchDocument = new SearchDocument();
				if (sd.Fields != null)
				{
					foreach (var searchField in sd.Fields)
					{
						searchDocument.Add(searchField);
					}
				}
				docs.Add(searchDocument);
			}

			var res = new SearchResults(docs, criteria);

			var facetGroups = new List<FacetGroup>();

			// Groups are built only for the requested filters. Simple filters read field facet
			// counts; range and price filters read facet-query counts keyed by the same text that
			// GetFacetParameters sent.
			foreach (var criteriaFilter in criteria.Filters)
			{
				var facetGroup = new FacetGroup(criteriaFilter.field, SearchCommon.GetDescription(criteria.Locale, criteriaFilter.Descriptions));
				int facetsAdded = 0;
				if (results.FacetFields.ContainsKey(criteriaFilter.field))
				{
					if (criteriaFilter.Values.SimpleValue != null)
					{
						foreach (SimpleValue value in criteriaFilter.Values.SimpleValue)
						{
							foreach (var facetValue in results.FacetFields[criteriaFilter.field])
							{
								// Zero-count values are skipped, and the first key that matches
								// ends the inner scan.
								if (facetValue.Value != 0 && value.key == facetValue.Key)
								{
									var facet = new Facet(facetGroup, facetValue.Key, SearchCommon.GetDescription(criteria.Locale, value.Descriptions), facetValue.Value);
									facetGroup.Facets.Add(facet);
									facetsAdded++;
									break;
								}
							}
						}
					}
				}
				else if (results.FacetQueries != null)
				{
					// Price ranges are checked before plain ranges, so a filter holding both
					// reports only price facets.
					if (criteriaFilter.Values.PriceRangeValue != null)
					{
						foreach (PriceRangeValue value in criteriaFilter.Values.PriceRangeValue)
						{
							// Price ranges in other currencies were never sent as facet queries,
							// so their keys are absent and they are skipped.
							string key = GetRangeFieldKey(criteriaFilter.field, value);
							if (results.FacetQueries.ContainsKey(key))
							{
								var facetCount = results.FacetQueries[key];
								if (facetCount != 0)
								{
									var facet = new Facet(facetGroup, value.key, SearchCommon.GetDescription(criteria.Locale, value.Descriptions), facetCount);
									facetGroup.Facets.Add(facet);
									facetsAdded++;
								}
							}
						}
					}
					else if (criteriaFilter.Values.RangeValue != null)
					{
						foreach (RangeValue value in criteriaFilter.Values.RangeValue)
						{
							string key = GetRangeFieldKey(criteriaFilter.field, value);
							if (results.FacetQueries.ContainsKey(key))
							{
								var facetCount = results.FacetQueries[key];
								if (facetCount != 0)
								{
									var facet = new Facet(facetGroup, value.key, SearchCommon.GetDescription(criteria.Locale, value.Descriptions), facetCount);
									facetGroup.Facets.Add(facet);
									facetsAdded++;
								}
							}
						}
					}
				}
				// Groups without any non-zero facet are left out.
				if (facetsAdded > 0)
				{
					facetGroups.Add(facetGroup);
				}
			}
			res.FacetGroups = facetGroups.ToArray();

			// Each spell-check result overwrites Suggestions, so only the last one's suggestions
			// remain.
			foreach (SpellCheckResult spellCheckResult in results.SpellChecking)
			{
				res.Suggestions = spellCheckResult.Suggestions.ToArray();
			}

			return res;
		}

		public override void Index(string applicationName, string scope, ISearchDocument document)
		{
			SolrIndexDocument doc = new SolrIndexDocument(document);

			// Tags the document with the lowercased application name so that searches and
			// RemoveAll on shared cores can filter by it.
			if (ShareCores)
				doc.Fields.Add(new SearchField("_appname", applicationName.ToLower()));

			Core core = GetCore(applicationName, scope, true);

			core.AddDocument(doc);
			// May commit every core of the application if enough operations are pending.
			TryAutoCommit(applicationName);
		}

		public override int Remove(string applicationName, string scope, string key, string value)
		{
			Core core = GetCore(applicationName, scope, true);
			// Escapes syntax characters in the value, e.g. "a:b" becomes "a\:b", so the value
			// stays one term in the key:value deletion query; the count returned is always 0
			// because the deletion is only queued.
			core.Remove(key, SpecialChars.Replace(value, @"\$1"));
			TryAutoCommit(applicationName);
			return 0;
		}

		public override void RemoveAll(string applicationName, string scope)
		{
			Core core = GetCore(applicationName, scope, true);
			// On shared cores, *:* would delete other applications' documents, so only this
			// application's _appname documents are targeted.
			if (ShareCores)
				core.Remove("_appname", QuoteApplicationName(applicationName));
			else
				core.Remove("*", "*");
			// Commits at once, whatever the AutoCommit setting.
			core.Commit();
		}

		public override void Commit(string applicationName)
		{
			// With ShareCores every application resolves to the same cores, so this commits
			// pending work from all applications.
			foreach (Core core in GetApplicationCores(applicationName))
			{
				core.Commit();
			}
		}

		public override void Close(string applicationName, string scope)
		{
			// Sends what is pending for the scope, as the other providers do on close.
			Core core = GetCore(applicationName, scope, false);
			// create is false, so closing a scope that was never used does nothing.
			if (core != null)
				core.Commit();
		}

		private Core GetCore(string applicationName, string scope, bool create)
		{
			Dictionary<string, Core> cores;
			Core core = null;
			string appName = ShareCores ? String.Empty : applicationName.ToLower();
			// The first lookup is unlocked; a miss is checked again under _CoresLock before a Core
			// is created, so each application and scope gets one Core. With create false, a miss
			// returns null.
			if ((!_Cores.TryGetValue(appName, out cores) || !cores.TryGetValue(scope, out core)) && create)
			{
				lock (_CoresLock)
				{
					if (!_Cores.TryGetValue(appName, out cores))
					{
						cores = new Dictionary<string, Core>();
						_Cores.Add(appName, cores);
					}
					if (!cores.TryGetValue(scope, out core))
					{
						core = new Core(SolrServerUrl, appName, scope);
						cores.Add(scope, core);
					}
				}
			}
			return core;
		}

		/// <summary>
		/// "Safely" enumerate over collection of application cores even if it's being actively modified
		/// </summary>
		private List<Core> GetApplicationCores(string applicationName)
		{
			List<Core> results;
			Dictionary<string, Core> cores;
			// Uses the same key rule as GetCore, so with ShareCores every application sees the
			// shared cores.
			string appName = ShareCores ? String.Empty : applicationName.ToLower();
			if (!_Cores.TryGetValue(appName, out cores))
				results = new List<Core>(0);
			else
			{
				try
				{
					//Try loading all values, don't want to lock while iterating
					results = cores.Values.ToList();
				}
				catch
				{
					//Dictionary was modified during enumeration, try again
					results = null;
				}
				// Takes a locked copy only when the unlocked copy threw.
				if (results == null)
				{
					//Still locked by someone - lock to get cores
					lock (_CoresLock)
					{
						results = cores.Values.ToList();
					}
				}
			}
			return results;
		}

		private string QuoteApplicationName(string applicationName)
		{
			// Example: "My Shop" contains a space and becomes "\"my shop\"", while "Shop" is
			// returned as "shop" without quotes.
			bool needs_escape = SpecialChars.IsMatch(applicationName);
			// The result wraps names that need escaping in double quotes, so such names must not
			// contain one themselves.
			if (needs_escape && applicationName.Contains('"'))
				throw new Exception("Application names containing double quotes may not be used with shared cores.");
			if (!needs_escape)
				return applicationName.ToLower();
			return String.Format("\"{0}\"", applicationName.ToLower());
		}

		private void TryAutoCommit(string applicationName)
		{
			if (AutoCommit)
			{
				// Example: 30 pending additions in one scope and 20 deletions in another reach the
				// default of 50 and commit every core.
				int operationCount = 0;
				foreach (Core core in GetApplicationCores(applicationName))
				{
					operationCount += core.PendingOperationCount;
				}
				if (operationCount >= AutoCommitCount)
					Commit(applicationName);
			}
		}

		private string GetRangeFieldKey(string fieldName, RangeValue value)
		{
			// Produces the same text as the facet query built in AddFacetQueries, so it finds that
			// query's count.
			return SolrQueryHelper.CreateQuery(fieldName, value).Query;
		}

		private string GetRangeFieldKey(string fieldName, PriceRangeValue value)
		{
			return SolrQueryHelper.CreateQuery(fieldName, value).Query;
		}

		public override string QueryBuilderType
		{
			get { return _QueryBuilderType; }
		}

		/// <summary>
		/// Overridable. For each filter, simple values ask for one field facet, each range value
		/// adds a facet query, and only the price ranges in the criteria's currency are added.
		/// </summary>
		protected virtual FacetParameters GetFacetParameters(ISearchCriteria criteria)
		{
			var param = new FacetParameters();

			foreach (SearchFilter filter in criteria.Filters)
			{
				AddFacetQueries(param, filter.field, filter.Values.SimpleValue);
				AddFacetQueries(param, filter.field, filter.Values.RangeValue);
				AddFacetQueries(param, filter.field, filter.Values.PriceRangeValue, criteria.Currency);
			}
			return param;
		}
		private void AddFacetQueries(FacetParameters param, string fieldName, SimpleValue[] values)
		{
			if (values == null)
				return;
			// One field facet per filter, however many simple values there are; Search later picks
			// out the requested keys.
			param.Queries.Add(new SolrFacetFieldQuery(fieldName));
		}
		private void AddFacetQueries(FacetParameters param, string fieldName, RangeValue[] values)
		{
			if (values == null)
				return;
			foreach (RangeValue value in values)
			{
				param.Queries.Add(new SolrFacetQuery(SolrQueryHelper.CreateQuery(fieldName, value)));
			}
		}
		private void AddFacetQueries(FacetParameters param, string fieldName, PriceRangeValue[] values, Currency currency)
		{
			if (values == null)
				return;
			foreach (var value in values)
			{
				// The currency match ignores case, so "usd" matches USD.
				if (value.currency.Equals((string)currency, StringComparison.OrdinalIgnoreCase))
					param.Queries.Add(new SolrFacetQuery(SolrQueryHelper.CreateQuery(fieldName, value)));
			}
		}
	}
}
