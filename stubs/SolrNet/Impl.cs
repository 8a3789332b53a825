// Stands in for the SolrNet client library: field serializers and parsers, attributes, results,
// exceptions and its small service container.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using Microsoft.Practices.ServiceLocation;

namespace SolrNet.Impl
{
    /// <summary>Turns a value into the field values sent to Solr.</summary>
    public interface ISolrFieldSerializer
    {
        bool CanHandleType(Type t);

        IEnumerable<PropertyNode> Serialize(object obj);
    }

    /// <summary>Reads a value from a field of Solr's response.</summary>
    public interface ISolrFieldParser
    {
        bool CanHandleSolrType(string solrType);

        bool CanHandleType(Type t);

        object Parse(XmlNode field, Type t);
    }

    /// <summary>One field value; the suffix is added to the mapped field name ("*" maps to the suffix alone).</summary>
    public class PropertyNode
    {
        public string FieldValue { get; set; }

        public string FieldNameSuffix { get; set; }
    }

    /// <summary>The suggestions for one word.</summary>
    public class SpellCheckResult
    {
        public SpellCheckResult()
        {
            Suggestions = new List<string>();
        }

        public string Query { get; set; }

        public ICollection<string> Suggestions { get; private set; }
    }

    /// <summary>The suggestions for each misspelled word.</summary>
    public class SpellCheckResults : List<SpellCheckResult>
    {
    }
}

namespace SolrNet.Impl.FieldSerializers
{
    /// <summary>
    /// Writes strings as they are, dates in Solr's format, booleans in lower case, numbers in the
    /// invariant culture, and each item of a collection as a value of its own.
    /// </summary>
    public class DefaultFieldSerializer : ISolrFieldSerializer
    {
        public bool CanHandleType(Type t)
        {
            return true;
        }

        public IEnumerable<PropertyNode> Serialize(object obj)
        {
            if (obj == null)
            {
                yield break;
            }

            if (obj is IEnumerable && !(obj is string))
            {
                foreach (object item in (IEnumerable)obj)
                {
                    foreach (PropertyNode node in Serialize(item))
                    {
                        yield return node;
                    }
                }

                yield break;
            }

            string text;
            if (obj is DateTime)
            {
                text = ((DateTime)obj).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
            }
            else if (obj is bool)
            {
                text = (bool)obj ? "true" : "false";
            }
            else
            {
                text = obj as string ?? TypeDescriptor.GetConverter(obj.GetType()).ConvertToInvariantString(obj);
            }

            yield return new PropertyNode { FieldValue = text };
        }
    }
}

namespace SolrNet.Impl.FieldParsers
{
    /// <summary>Reads Solr's typed values (str, int, long, float, double, bool, date) and plain text.</summary>
    public class DefaultFieldParser : ISolrFieldParser
    {
        public bool CanHandleSolrType(string solrType)
        {
            return true;
        }

        public bool CanHandleType(Type t)
        {
            return true;
        }

        public object Parse(XmlNode field, Type t)
        {
            string text = field.InnerText;
            switch (field.NodeType == XmlNodeType.Element ? field.LocalName : "str")
            {
                case "int":
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case "long":
                    return long.Parse(text, CultureInfo.InvariantCulture);
                case "float":
                case "double":
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case "bool":
                    return bool.Parse(text);
                case "date":
                    return DateTime.ParseExact(text, "yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }
    }
}

namespace SolrNet.Attributes
{
    /// <summary>Maps a property to the core's unique key field.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SolrUniqueKeyAttribute : Attribute
    {
        public SolrUniqueKeyAttribute(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; private set; }
    }

    /// <summary>Maps a property to a field; "*" maps a collection to every other field.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SolrFieldAttribute : Attribute
    {
        public SolrFieldAttribute(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; private set; }
    }
}

namespace SolrNet.Exceptions
{
    /// <summary>Solr could not be reached, or refused the request.</summary>
    public class SolrConnectionException : Exception
    {
        public SolrConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

namespace SolrNet.Utils
{
    /// <summary>A service container: factories by type and key.</summary>
    public class Container : IServiceLocator
    {
        private readonly Dictionary<Type, Dictionary<string, Func<IServiceLocator, object>>> _factories = new Dictionary<Type, Dictionary<string, Func<IServiceLocator, object>>>();

        public void Register<T>(Func<IServiceLocator, T> factory)
        {
            Register(typeof(T).FullName, factory);
        }

        public void Register<T>(string key, Func<IServiceLocator, T> factory)
        {
            lock (_factories)
            {
                Dictionary<string, Func<IServiceLocator, object>> byKey;
                if (!_factories.TryGetValue(typeof(T), out byKey))
                {
                    byKey = new Dictionary<string, Func<IServiceLocator, object>>();
                    _factories.Add(typeof(T), byKey);
                }

                byKey[key] = c => factory(c);
            }
        }

        public void RemoveAll<T>()
        {
            lock (_factories)
            {
                _factories.Remove(typeof(T));
            }
        }

        public T GetInstance<T>()
        {
            lock (_factories)
            {
                Dictionary<string, Func<IServiceLocator, object>> byKey;
                if (!_factories.TryGetValue(typeof(T), out byKey) || byKey.Count == 0)
                {
                    throw new ActivationException("No " + typeof(T).FullName + " is registered.");
                }

                return (T)byKey.Values.Last()(this);
            }
        }

        public T GetInstance<T>(string key)
        {
            lock (_factories)
            {
                Dictionary<string, Func<IServiceLocator, object>> byKey;
                Func<IServiceLocator, object> factory;
                if (!_factories.TryGetValue(typeof(T), out byKey) || !byKey.TryGetValue(key, out factory))
                {
                    throw new ActivationException("No " + typeof(T).FullName + " is registered as " + key + ".");
                }

                return (T)factory(this);
            }
        }
    }
}
