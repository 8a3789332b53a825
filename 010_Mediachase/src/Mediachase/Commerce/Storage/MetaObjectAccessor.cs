/*
 * Reads audit data and field values of one meta object, identified by object id and meta class id,
 * in any language. It loads a separate MetaObject for each language and caches it. Public
 * overloads take either a language or a context and forward to private methods that need at least
 * one of the two. Those methods call DoGetMetaObject, which works out the language key, checks the
 * cache, and on a miss loads the meta class and then the object. If the meta class cannot be
 * loaded, the getters return DateTime.MinValue or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mediachase.Commerce.Catalog;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Storage
{
	public class MetaObjectAccessor
	{
		readonly int _objectId;
		readonly int _metaClassId;

		/// <summary>
		/// Cache of loaded objects keyed by language. A miss triggers a database load through
		/// DoGetMetaObject.
		/// </summary>
		readonly Dictionary<string, MetaObject> _metaObjects = new Dictionary<string, MetaObject>();


		public MetaObjectAccessor(int objectId, int metaClassId)
		{
			_objectId = objectId;
			_metaClassId = metaClassId;
		}

		public MetaObjectAccessor(MetaObject metaObject, string language)
		{
			_objectId = metaObject.Id;
			_metaClassId = metaObject.MetaClass.Id;
			// Seeds the cache so this language is served without a load. A null language makes
			// Dictionary.Add throw ArgumentNullException.
			_metaObjects.Add(language, metaObject);
		}

		public MetaClass GetMetaClass()
		{
			return GetMetaClass(null);
		}

		/// <summary>
		/// Without a context, the meta class is loaded through a fresh clone of the catalog
		/// context.
		/// </summary>
		public MetaClass GetMetaClass(MetaDataContext context)
		{
			if (context == null)
			{
				context = CatalogContext.MetaDataContext.Clone();
			}

			return MetaClass.Load(context, _metaClassId);
		}

		public DateTime GetCreated(string language)
		{
			return GetCreated(null, language);
		}

		public DateTime GetCreated(MetaDataContext context)
		{
			return GetCreated(context, null);
		}

		public string GetCreatorId(string language)
		{
			return GetCreatorId(null, language);
		}

		public string GetCreatorId(MetaDataContext context)
		{
			return GetCreatorId(context, null);
		}

		public DateTime GetModified(string language)
		{
			return GetModified(null, language);
		}

		public DateTime GetModified(MetaDataContext context)
		{
			return GetModified(context, null);
		}

		public string GetModifierId(string language)
		{
			return GetModifierId(null, language);
		}

		public string GetModifierId(MetaDataContext context)
		{
			return GetModifierId(context, null);
		}

		public Hashtable GetFieldValues(string language)
		{
			return GetFieldValues(null, language);
		}

		public Hashtable GetFieldValues(MetaDataContext context)
		{
			return GetFieldValues(context, null);
		}

		/// <summary>
		/// A language is needed as the cache key. With only a context, the context's Language is
		/// used instead. The audit, creator, modifier and field-value getters all share this check.
		/// </summary>
		DateTime GetCreated(MetaDataContext context, string language)
		{
			if (context == null && string.IsNullOrEmpty(language))
			{
				throw GetInvalidContextLanguageException();
			}

			MetaObject metaObject = DoGetMetaObject(context, language);
			if (metaObject != null)
			{
				return metaObject.Created;
			}
			return DateTime.MinValue;
		}

		string GetCreatorId(MetaDataContext context, string language)
		{
			if (context == null && string.IsNullOrEmpty(language))
			{
				throw GetInvalidContextLanguageException();
			}

			MetaObject metaObject = DoGetMetaObject(context, language);
			if (metaObject != null)
			{
				return metaObject.CreatorId;
			}
			return null;
		}

		DateTime GetModified(MetaDataContext context, string language)
		{
			if (context == null && string.IsNullOrEmpty(language))
			{
				throw GetInvalidContextLanguageException();
			}

			MetaObject metaObject = DoGetMetaObject(context, language);
			if (metaObject != null)
			{
				return metaObject.Modified;
			}
			return DateTime.MinValue;
		}

		string GetModifierId(MetaDataContext context, string language)
		{
			if (context == null && string.IsNullOrEmpty(language))
			{
				throw GetInvalidContextLanguageException();
			}

			MetaObject metaObject = DoGetMetaObject(context, language);
			if (metaObject != null)
			{
				return metaObject.ModifierId;
			}
			return null;
		}

		Hashtable GetFieldValues(MetaDataContext context, string language)
		{
			if (context == null && string.IsNullOrEmpty(language))
			{
				throw GetInvalidContextLanguageException();
			}

			MetaObject metaObject = DoGetMetaObject(context, language);
			return metaObject != null ? metaObject.GetValues() : null;
		}

		MetaObject DoGetMetaObject(MetaDataContext context, string language)
		{
			// Only null falls back to the context's language. An empty language passed together
			// with a context is kept as the key "".
			language = language ?? context.Language;

			MetaObject metaObject;
			// On a cache hit the context is ignored, so a different context never causes a reload
			// for a language already cached.
			if (!_metaObjects.TryGetValue(language, out metaObject))
			{
				// When only a language was given, the catalog context is cloned in that language
				// so the object loads with matching localized values.
				context = context ?? CatalogContext.MetaDataContext.Clone(language);

				MetaClass metaClass = GetMetaClass(context);
				if (metaClass == null)
				{
					// Nothing is cached here, so a later call tries to load the class again.
					return null;
				}

				metaObject = MetaObject.Load(context, _objectId, metaClass);
				// Stored under the resolved language. For example, a call with a context whose
				// Language is "en" fills key "en" for later calls made with either that context or
				// "en".
				_metaObjects[language] = metaObject;
			}

			return metaObject;
		}

		/// <summary>
		/// Returns the exception rather than throwing it, so each caller's throw statement stays
		/// visible.
		/// </summary>
		ArgumentException GetInvalidContextLanguageException()
		{
			return new ArgumentException("Either MetaDataContext or language have to be specified.");
		}
	}
}
