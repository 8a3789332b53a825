/*
 * Holds the Commerce configuration section's lists of request handlers and request plugins, with
 * built-in defaults. Each entry pairs a meta class pattern and a method pattern with an
 * assembly-qualified type name. Assigning either list through its property validates it first, and
 * the validator throws instead of returning false, so a rejected list never replaces the current
 * one. The extension methods then resolve type names: FindTypeName returns the first handler whose
 * patterns match, and FindTypeNames collects every plugin whose stage overlaps the requested one
 * and whose class and method masks match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Business.Configuration
{
	[Options(ConfigurationSection = "Commerce")]
	public class BusinessManagerOptions
	{
		/// <summary>
		/// Each default handler uses "*" as its method, so one entry covers every method of its
		/// meta class. List order matters, because FindTypeName stops at the first match.
		/// </summary>
		private IList<RequestHandler> _handlers = new List<RequestHandler>
		{
			new RequestHandler
			{
				MetaClass = "Contact",
				Method = "*",
				TypeName = "Mediachase.Commerce.Customers.Handlers.ContactRequestHandler, Mediachase.Commerce"
			},
			new RequestHandler
			{
				MetaClass = "Organization",
				Method = "*",
				TypeName = "Mediachase.Commerce.Customers.Handlers.OrganizationRequestHandler, Mediachase.Commerce"
			},
			new RequestHandler
			{
				MetaClass = "Address",
				Method = "*",
				TypeName = "Mediachase.Commerce.Customers.Handlers.CustomerRequestHandlerBase, Mediachase.Commerce"
			},
			new RequestHandler
			{
				MetaClass = "CreditCard",
				Method = "*",
				TypeName = "Mediachase.Commerce.Customers.Handlers.CreditCardRequestHandler, Mediachase.Commerce"
			},
			new RequestHandler
			{
				MetaClass = "CustomizationItem",
				Method = "*",
				TypeName = "Mediachase.Commerce.Customization.CustomizationItemRequestHandler, Mediachase.Commerce"
			},
			new RequestHandler
			{
				MetaClass = "CustomizationItemArgument",
				Method = "*",
				TypeName = "Mediachase.Commerce.Customization.CustomizationItemArgumentRequestHandler, Mediachase.Commerce"
			},
			new RequestHandler
			{
				MetaClass = "CustomPage",
				Method = "*",
				TypeName = "Mediachase.Commerce.Customization.CustomPageRequestHandler, Mediachase.Commerce"
			},
			new RequestHandler
			{
				MetaClass = "Folder",
				Method = "*",
				TypeName = "Mediachase.Commerce.Assets.FolderRequestHandler, Mediachase.Commerce"
			},
		};

		public IList<RequestHandler> Handlers
		{
			get
			{
				return _handlers;
			}
            set
            {
                // ValidateHandlers returns true or throws. A null list throws
                // ArgumentNullException from Enumerable.Any before anything is assigned.
                if (ValidateHandlers(value)) {
                    _handlers = value;
                }
            }
		}

		private bool ValidateHandlers(IList<RequestHandler> list)
		{

			if (list.Any(item => string.IsNullOrEmpty(item.MetaClass)))
#pragma warning disable S3928
				throw new ArgumentNullException("MetaClass");
#pragma warning restore S3928
			if (list.Any(item => string.IsNullOrEmpty(item.Method)))
#pragma warning disable S3928
				throw new ArgumentNullException("Method");
#pragma warning restore S3928
			// The empty checks above must run first, since ToLowerInvariant would fail on a null
			// MetaClass or Method. Lowercasing makes "Contact"/"*" and "contact"/"*" duplicates of
			// each other.
			var duplications = list.GroupBy(c => new
			{
				MetaClass = c.MetaClass.ToLowerInvariant(),
				Method = c.Method.ToLowerInvariant(),
			}).Where(g => g.Skip(1).Any()).Select(g => g.Key);
			// Throws on the first duplicate group, so only one duplicate is reported even if there
			// are several.
			foreach (var item in duplications)
			{
#pragma warning disable S3928
				throw new ArgumentException($"The handler with MetaClass: {item.MetaClass} and Method: {item.Method} already exist.");
#pragma warning restore S3928
			}
			return true;

		}

		/// <summary>
		/// These defaults are stored straight into the field. Only lists assigned through the
		/// Plugins setter pass through ValidatePlugins.
		/// </summary>
		private IList<RequestPlugin> _plugins = new List<RequestPlugin>
		{
			new RequestPlugin
			{
				MetaClass = "List",
				Method = "CustomPage",
				EventStage = EventPipeLineStage.PostMainOperationInsideTranasaction,
				TypeName = "Mediachase.Commerce.Customization.Plugins.CustomPageNormalizationPlugin, Mediachase.Commerce"
			},
			new RequestPlugin
			{
				MetaClass = "*",
				Method = "Create",
				EventStage = EventPipeLineStage.PreMainOperation,
				TypeName = "Mediachase.Commerce.Core.RecentReferenceHistory.RecentReferenceDetectPlugin, Mediachase.Commerce"
			},
			new RequestPlugin
			{
				MetaClass = "*",
				Method = "Update",
				EventStage = EventPipeLineStage.PreMainOperation,
				TypeName = "Mediachase.Commerce.Core.RecentReferenceHistory.RecentReferenceDetectPlugin, Mediachase.Commerce"
			},
			new RequestPlugin
			{
				MetaClass = "*",
				Method = "Delete",
				EventStage = EventPipeLineStage.PreMainOperation,
				TypeName = "Mediachase.Commerce.Core.RecentReferenceHistory.RecentReferenceCleanupPlugin, Mediachase.Commerce"
			},
			new RequestPlugin
			{
				MetaClass = "*",
				Method = "Delete",
				EventStage = EventPipeLineStage.PreMainOperation,
				TypeName = "Mediachase.Commerce.Core.CleanupBridgeElementPlugin, Mediachase.Commerce"
			},
		};

		public IList<RequestPlugin> Plugins
		{
			get
			{
				return _plugins;
			}
            set
            {
                if (ValidatePlugins(value)) {                    
                    _plugins = value;
                }
            }
		}

		private bool ValidatePlugins(IList<RequestPlugin> list)
		{

			if (list.Any(item => string.IsNullOrEmpty(item.MetaClass)))
#pragma warning disable S3928
				throw new ArgumentNullException("MetaClass");
#pragma warning restore S3928
			if (list.Any(item => string.IsNullOrEmpty(item.Method)))
#pragma warning disable S3928
				throw new ArgumentNullException("Method");
#pragma warning restore S3928
			// EventStage is part of the key, so the same class and method may appear once for each
			// distinct stage value.
			var duplications = list.GroupBy(c => new
			{
				MetaClass = c.MetaClass.ToLowerInvariant(),
				Method = c.Method.ToLowerInvariant(),
				c.EventStage
			}).Where(g => g.Skip(1).Any()).Select(g => g.Key);
			foreach (var item in duplications)
			{
#pragma warning disable S3928
				throw new ArgumentException($"The plugin with MetaClass: {item.MetaClass} and Method: {item.Method} and EventStage: {item.EventStage} already exist.");
#pragma warning restore S3928
			}
			return true;
		}
	}

	public static class BusinessManagerOptionsExtension
	{
		/// <summary>
		/// Handlers are tried in list order, and the first one whose class and method patterns both
		/// match wins. Returns null when none match.
		/// </summary>
		public static string FindTypeName(this IList<RequestHandler> handlers, string metaClassName, string method)
		{
			foreach (var h in handlers)
			{
				if (WildcardUtil.PatternMatch(metaClassName, h.MetaClass) &&
					WildcardUtil.PatternMatch(method, h.Method))
				{
					return h.TypeName;
				}
			}
			return null;
		}

		public static string[] FindTypeNames(this IList<RequestPlugin> plugins, string metaClassName, string method, EventPipeLineStage eventStage)
		{
			var plugs = new List<string>();
			foreach (var p in plugins)
			{
				// Stages are compared bitwise, so a plugin is selected when any of its stage bits
				// is also set in the requested stage.
				if ((p.EventStage & eventStage) != 0 &&
					PatternMatchClass(metaClassName, p.MetaClass) &&
					PatternMatchMethods(method, p.Method))
				{
					plugs.Add(p.TypeName);
				}
			}
			return plugs.ToArray();
		}

		/// <summary>
		/// An empty or "*" mask matches any class. Otherwise the mask is split on '|', ';' or ','
		/// and each piece is tried by exact comparison or by wildcard match. For example,
		/// "Contact|Organization" matches "Organization".
		/// </summary>
		static bool PatternMatchClass(string metaClassName, string metaClassNameMask)
		{
			if (string.IsNullOrEmpty(metaClassNameMask) || metaClassNameMask == "*")
				return true;

			foreach (string mask in metaClassNameMask.Split(new char[] { '|', ';', ',' }))
			{
				if (metaClassName == mask || WildcardUtil.PatternMatch(metaClassName, mask))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Method mask pieces are compared exactly and case-sensitively, with no wildcard matching
		/// inside a piece. For example, "Create,Update" matches "Update" but not "update", and
		/// "Cre*" matches only the literal text "Cre*".
		/// </summary>
		static bool PatternMatchMethods(string method, string methodMask)
		{
			if (string.IsNullOrEmpty(methodMask) || methodMask == "*")
				return true;

			foreach (string mask in methodMask.Split(new char[] { '|', ';', ',' }))
			{
				if (method == mask)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// The string properties default to "" rather than null, so an entry left unset fails
	/// validation as empty instead of failing later on ToLowerInvariant.
	/// </summary>
	public class RequestHandler
	{
		public string MetaClass { get; set; } = "";
		public string Method { get; set; } = "";
		public string TypeName { get; set; } = "";
	}

	public class RequestPlugin
	{
		public string MetaClass { get; set; } = "";
		public string Method { get; set; } = "";
		/// <summary>
		/// EventStage has no initializer, so it defaults to the enum's zero value. With the bitwise
		/// test in FindTypeNames, a zero stage never overlaps any requested stage, so such a plugin
		/// is never selected.
		/// </summary>
		public EventPipeLineStage EventStage { get; set; }
		public string TypeName { get; set; } = "";
	}
}
