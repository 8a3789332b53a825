/*
 * Converts meta field values between the form the application works with and the form stored in
 * the database, and supplies per-type tables for default values, parameter types and column names.
 * Most elementary values pass through. The eight complex types (dictionaries, enums, files, string
 * dictionaries and linked meta objects) are stored as an integer reference, which
 * MetaDataPlusDatabase uses to save or load their rows. On the way in, GetDatabaseValue saves the
 * complex payload under a key from MetaObject.GetOrAllocateMetaKey and returns that key; on the
 * way out, GetApplicationValue loads the rows for a key and rebuilds the object. A synchronized
 * object cache, keyed by type code and meta key under one master key, serves string dictionary
 * reads and is refreshed when multi-value dictionaries and string dictionaries are saved.
 */
using EPiServer.Framework.Cache;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus.Extensions;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Mediachase.MetaDataPlus.Configurator
{
    /// <summary>
    /// All members are static, so the cache policy, the injected services and the lookup tables
    /// below are shared by every caller in the process.
    /// </summary>
    public static class MetaDataTypes
    {
        /// <summary>
        /// Every cache key this class builds starts with this prefix, followed by the type code and
        /// the meta key.
        /// </summary>
        private const string cachePrefix = "EP:CALRETEC:MDT:";
        /// <summary>
        /// Master key for all entries: CachePolicy lists it as a dependency, so removing this key
        /// evicts every entry inserted with that policy.
        /// </summary>
        private const string rootKey = cachePrefix + "*";

        /// <summary>
        /// Built on first use rather than at type load, because it reads CacheExpiration from the
        /// injected options; expiration is sliding, so an entry stays while it keeps being read,
        /// and rootKey is its only master key.
        /// </summary>
        private static CacheEvictionPolicy CachePolicy => _cachePolicy ??= new CacheEvictionPolicy(_metaDataOptions.Service.CacheExpiration, CacheTimeoutType.Sliding, null, new[] { rootKey });

        /// <summary>
        /// Resolved through the service locator when Service is first read; every cache read,
        /// insert and removal in this class goes through it.
        /// </summary>
        private static Injected<ISynchronizedObjectInstanceCache> _cache = default;

        private static readonly Injected<MetaDataOptions> _metaDataOptions = default;

        /// <summary>
        /// Backing field for CachePolicy; null until the first insert or read-through builds it.
        /// </summary>
        private static CacheEvictionPolicy _cachePolicy = null;

        private static readonly ILogger _log = LogManager.GetLogger(typeof(MetaDataTypes));

        /// <summary>
        /// Keys look like "EP:CALRETEC:MDT:SD_42" for a string dictionary with meta key 42. The type
        /// code keeps different complex types that share a meta key number from colliding.
        /// </summary>
        private static string ConstructCacheKey(int metaKey, MetaField metaField)
        {
            // Use short names to conserver memory
            var typePart = string.Empty;
            // The eight cases match the keys of _ComplexMetaFieldValueTypes, so only complex types
            // get a real key and elementary types fall through to the default.
            switch (metaField.DataType)
            {
                case MetaDataType.DictionarySingleValue:
                    typePart = "DS";
                    break;
                case MetaDataType.EnumSingleValue:
                    typePart = "ES";
                    break;
                case MetaDataType.DictionaryMultiValue:
                    typePart = "DM";
                    break;
                case MetaDataType.EnumMultiValue:
                    typePart = "EM";
                    break;
                case MetaDataType.File:
                    typePart = "F";
                    break;
                case MetaDataType.ImageFile:
                    typePart = "IF";
                    break;
                case MetaDataType.StringDictionary:
                    typePart = "SD";
                    break;
                case MetaDataType.MetaObject:
                    typePart = "MO";
                    break;
                default:
                    // Perf: Possibly an invalid case. _rootKey + "X" + "_" metaKey != _rootKey, which cause memory leak because the created cache item won't be cleared when invalidation happens.
                    return "X";
            }

            // Perf: GUID contains dashes and some character like LL and Oi so avoid using GUID for cache key names.
            // Cache key names are CASE INSENSITIVE. If you change prefix or add a suffix, look at all the implications.
            return string.Format(
                "{0}{1}_{2}",
                cachePrefix,
                typePart,
                metaKey.ToString());
        }

        /// <summary>
        /// Removing the master key evicts every entry carrying CachePolicy, which covers each entry
        /// inserted or read through by this class; RemoveLocal limits this to the local cache,
        /// unlike the Remove call in InvalidateCache.
        /// </summary>
        public static void ClearCache()
        {
            _cache.Service.RemoveLocal(rootKey);
        }

        /// <summary>
        /// Drops one entry; for example, meta key 42 of a StringDictionary field removes the key
        /// ending in SD_42.
        /// </summary>
        public static void InvalidateCache(int metaKey, MetaField metaField)
        {
            var cacheKey = ConstructCacheKey(metaKey, metaField);
            _cache.Service.Remove(cacheKey);
        }

        /// <summary>
        /// Remove the item from cache and insert the latest object
        /// </summary>
        /// <param name="metaKey"></param>
        /// <param name="metaField"></param>
        /// <param name="value"></param>
        private static void RemoveAndInsertCache(int metaKey, MetaField metaField, object value)
        {
            // The field decides the type code in the key, so without one nothing is removed or
            // cached.
            if (metaField == null)
            {
                return;
            }

            var cacheKey = ConstructCacheKey(metaKey, metaField);
            // Removing first clears any stale copy under the same key before the freshly saved
            // value is inserted with the shared policy.
            _cache.Service.Remove(cacheKey);
            _cache.Service.Insert(cacheKey, value, CachePolicy);
        }

        /// <summary>
        /// Perf: Avoid allocating captured variables if the cached items gets the cache hit
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cacheKey"></param>
        /// <param name="readValue"></param>
        /// <returns></returns>
        private static T ReadThroughCache<T>(string cacheKey, Func<T> readValue) where T : class => _cache.Service.ReadThrough(cacheKey, readValue, () => CachePolicy);

        #region Type Mappings

        /// <summary>
        /// A type counts as complex only when it has an entry in _ComplexMetaFieldValueTypes; those
        /// types are stored through an integer reference, either a dictionary item id or a meta
        /// key, instead of a direct column value.
        /// </summary>
        public static bool IsComplexType(MetaDataType type)
        {
            return _ComplexMetaFieldValueTypes.ContainsKey(type);
        }

        /// <summary>
        /// Every type missing from the complex map counts as elementary.
        /// </summary>
        public static bool IsElementaryType(MetaDataType type)
        {
            return !IsComplexType(type);
        }

        public static Type GetComplexValueType(MetaDataType type)
        {
            // TryGetValue leaves valueType null on a miss, so an elementary type returns null
            // instead of throwing.
            _ComplexMetaFieldValueTypes.TryGetValue(type, out Type valueType);
            return valueType;
        }

        /// <summary>
        /// Maps each complex type to the .NET type GetApplicationValue produces for it: the
        /// single-value types share MetaDictionaryItem, the multi-value types share an array of it,
        /// and both file types share MetaFile.
        /// </summary>
        private static readonly Dictionary<MetaDataType, Type> _ComplexMetaFieldValueTypes = new Dictionary<MetaDataType, Type>
        {
            // Dictionaries
            { MetaDataType.DictionarySingleValue, typeof(MetaDictionaryItem) },
            { MetaDataType.EnumSingleValue, typeof(MetaDictionaryItem) },

            { MetaDataType.DictionaryMultiValue, typeof(MetaDictionaryItem[]) },
            { MetaDataType.EnumMultiValue, typeof(MetaDictionaryItem[]) },

            { MetaDataType.File, typeof(MetaFile) },
            { MetaDataType.ImageFile, typeof(MetaFile) },

            { MetaDataType.StringDictionary, typeof(MetaStringDictionary) },

            { MetaDataType.MetaObject, typeof(MetaObject) }
        };

        #endregion Type Mappings

        #region Default Values

        public static object GetDefaultValue(MetaDataType type)
        {
            object defaultValue = null;
            // Constant defaults come from the table; only two kinds get a new value on each call:
            // UniqueIdentifier gets a fresh Guid and every date-time type gets the current UTC
            // time.
            if (!_ConstantDefaultValues.TryGetValue(type, out defaultValue))
            {
                if (type == MetaDataType.UniqueIdentifier)
                {
                    defaultValue = Guid.NewGuid();
                }
                else if (type.IsDateTimeType())
                {
                    defaultValue = DateTime.UtcNow;
                }
            }
            // A type found neither in the table nor in those two branches yields null.
            return defaultValue;
        }

        /// <summary>
        /// Each default is boxed as the exact CLR type of its column, e.g. TinyInt as byte and Real
        /// as float, so a matching cast on the result succeeds; the byte arrays are single
        /// instances returned on every call, and complex types default to -1, the placeholder
        /// GetDatabaseValue returns for an object whose Id is still -1.
        /// </summary>
        private static readonly Dictionary<MetaDataType, object> _ConstantDefaultValues = new Dictionary<MetaDataType, object>
        {
            // These types correspond to .NET value types always
            { MetaDataType.Bit, false },
            { MetaDataType.Boolean, false },

            { MetaDataType.TinyInt, (byte)0 },
            { MetaDataType.SmallInt, (short)0 },
            { MetaDataType.Int, 0 },
            { MetaDataType.Integer, 0 },
            { MetaDataType.Variant, 0 },

            { MetaDataType.Real, 0f },
            { MetaDataType.BigInt, 0L },
            { MetaDataType.Float, 0d },

            { MetaDataType.Decimal, 0m },
            { MetaDataType.Money, 0m },
            { MetaDataType.SmallMoney, 0m },
            { MetaDataType.Numeric, 0m },

            { MetaDataType.Char, string.Empty },
            { MetaDataType.NChar, string.Empty },
            { MetaDataType.NText, string.Empty },
            { MetaDataType.NVarChar, string.Empty },
            { MetaDataType.Text, string.Empty },
            { MetaDataType.VarChar, string.Empty },
            { MetaDataType.Sysname, string.Empty },

            { MetaDataType.Email, string.Empty },
            { MetaDataType.URL, string.Empty },
            { MetaDataType.ShortString, string.Empty },
            { MetaDataType.LongString, string.Empty },
            { MetaDataType.LongHtmlString, string.Empty },

            { MetaDataType.Binary, new byte[0] },
            { MetaDataType.Image, new byte[0] },
            { MetaDataType.Timestamp, new byte[0] },
            { MetaDataType.VarBinary, new byte[0] },

            // These types correspond to .NET reference types always
            { MetaDataType.DictionarySingleValue, -1 },
            { MetaDataType.DictionaryMultiValue, -1 },
            { MetaDataType.EnumSingleValue, -1 },
            { MetaDataType.EnumMultiValue, -1 },

            { MetaDataType.StringDictionary, -1 },

            { MetaDataType.File, -1 },
            { MetaDataType.ImageFile, -1 },

            { MetaDataType.MetaObject, -1 }
        };

        #endregion Default Values

        #region Cast to Application Value

        /// <summary>
        /// Complex values arrive from the database as an int and are rebuilt into the type listed
        /// in _ComplexMetaFieldValueTypes; null and DBNull become null before the switch, so the
        /// helpers never receive them.
        /// </summary>
        public static object GetApplicationValue(MetaDataContext context, MetaField metaField, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }

            switch (metaField.DataType)
            {
                // Complex
                case MetaDataType.DictionarySingleValue:
                case MetaDataType.EnumSingleValue:
                    return GetApplicationValueEnumSingle(metaField, value);

                case MetaDataType.DictionaryMultiValue:
                case MetaDataType.EnumMultiValue:
                    return GetApplicationValueEnumMulti(context, metaField, value);

                case MetaDataType.File:
                case MetaDataType.ImageFile:
                    return GetApplicationValueMetaFile(context, value);

                case MetaDataType.StringDictionary:
                    return GetApplicationValueStringDictionary(context, metaField, value);

                case MetaDataType.MetaObject:
                    return GetApplicationValueMetaObject(context, value);

                // Elementary
                default:
                    // Elementary values are returned exactly as read, with no conversion.
                    return value;
            }
        }

        private static MetaDictionaryItem GetApplicationValueEnumSingle(MetaField metaField, object value)
        {
            // The stored int is a dictionary item id, and the field's Dictionary is scanned for
            // it; for example, 7 returns the item whose Id is 7.
            var selectedItemId = (int)value;
            var singleValueEnumItem = metaField.Dictionary.Cast<MetaDictionaryItem>().FirstOrDefault(item => item.Id == selectedItemId);
            if (singleValueEnumItem == null)
            {
                // A missing id is only traced, and the caller receives null instead of an
                // exception.
                Trace.WriteLine(string.Format("Couldn't find the MetaDictionaryItem (Id = {0}).", selectedItemId), "Mediachase.MetaDataPlus.MetaObject");
            }

            return singleValueEnumItem;
        }

        private static MetaDictionaryItem[] GetApplicationValueEnumMulti(MetaDataContext context, MetaField metaField, object value)
        {
            var enumMultiValueKey = (int)value;
            // Here the int is a meta key, not an item id; the loaded rows hold the selected item
            // ids in their MetaDictionaryId column.
            var enumMultiValue = MetaDataPlusDatabase.LoadMultiValueDictionary(context, enumMultiValueKey);
            var selectedKeys = new HashSet<int>(enumMultiValue.Rows
                .Cast<DataRow>()
                .Select(row => (int)row["MetaDictionaryId"]));

            // The result follows the order of the field's Dictionary, not the order of the rows;
            // selected ids missing from the Dictionary are dropped, and duplicate rows collapse in
            // the HashSet.
            return metaField.Dictionary.Cast<MetaDictionaryItem>().Where(item => selectedKeys.Contains(item.Id)).ToArray();
        }

        private static MetaFile GetApplicationValueMetaFile(MetaDataContext context, object value)
        {
            var metaFileKey = (int)value;
            var metaFiles = MetaDataPlusDatabase.LoadMetaFile(context, metaFileKey);
            // No row means no file; otherwise the MetaFile reads its columns by name from the
            // first row through the delegate, and any further rows are ignored.
            return metaFiles.Rows.Count == 0 ? null : new MetaFile(context, x => metaFiles.Rows[0][x]);
        }

        private static MetaStringDictionary GetApplicationValueStringDictionary(MetaDataContext context, MetaField metaField, object value)
        {
            var metaKey = (int)value;
            // Of the read paths in this class, only this one consults the cache, using a key such
            // as SD_42 for meta key 42.
            var cacheKey = ConstructCacheKey(metaKey, metaField);
            // The loader runs only on a cache miss and returns null when the table is null or has
            // no rows.
            return ReadThroughCache(cacheKey, () =>
            {
                var metaStringDictionary = MetaDataPlusDatabase.LoadMetaStringDictionary(context, metaKey);
                return metaStringDictionary == null || metaStringDictionary.Rows == null || metaStringDictionary.Rows.Count == 0
                    ? null : new MetaStringDictionary(metaStringDictionary);
            });
        }

        private static MetaObject GetApplicationValueMetaObject(MetaDataContext context, object value)
        {
            var metaObjectValueKey = (int)value;
            var metaObjectValue = MetaDataPlusDatabase.LoadMetaObjectValue(context, metaObjectValueKey);
            // The value row holds the class id and object id of the linked object; without a row
            // there is no link.
            if (metaObjectValue.Rows.Count == 0)
            {
                return null;
            }

            var row = metaObjectValue.Rows[0];
            var metaClassId = (int)row["MetaClassId"];
            var metaObjectId = (int)row["MetaObjectId"];
            // Any exception from MetaObject.Load is traced and turned into null, so reading the
            // owning object still succeeds.
            try
            {
                return MetaObject.Load(context, metaObjectId, metaClassId);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex, "Load MetaDataType.MetaObject");
                return null;
            }
        }

        #endregion Cast to Application Value

        #region Cast to Database Value

        /// <summary>
        /// Overload with no workId; workId is only passed on to GetOrAllocateMetaKey for complex
        /// types.
        /// </summary>
        public static object GetDatabaseValue(MetaDataContext context, MetaObject metaObject, MetaField metaField, object value)
        {
            return GetDatabaseValue(context, metaObject, null, metaField, value);
        }

        public static object GetDatabaseValue(MetaDataContext context, MetaObject metaObject, int? workId, MetaField metaField, object value)
        {
            // Date and numeric types are normalized here as well as complex types; complex types
            // that need storage write their rows now and return the key, while the other
            // elementary types pass through.
            switch (metaField.DataType)
            {
                // Complex
                case MetaDataType.DictionarySingleValue:
                case MetaDataType.EnumSingleValue:
                    return GetDatabaseValueEnumSingle(value);

                case MetaDataType.DateTime:
                case MetaDataType.Date:
                    return GetDatabaseValueDateTime(value);

                case MetaDataType.Float:
                case MetaDataType.Real:
                    return GetDatabaseValueFloat(value, metaField.Name);
                case MetaDataType.Decimal:
                case MetaDataType.Money:
                case MetaDataType.Numeric:
                    return GetDatabaseValueDecimal(value, metaField.Name);
                case MetaDataType.Int:
                case MetaDataType.Integer:
                    return GetDatabaseValueInteger(value, metaField.Name);

                case MetaDataType.DictionaryMultiValue:
                case MetaDataType.EnumMultiValue:
                    return GetDatabaseValueEnumMulti(context, metaObject, workId, metaField, value);

                case MetaDataType.File:
                case MetaDataType.ImageFile:
                    return GetDatabaseValueMetaFile(context, metaObject, workId, metaField, value);

                case MetaDataType.StringDictionary:
                    return GetDatabaseValueStringDictionary(context, metaObject, workId, metaField, value);

                case MetaDataType.MetaObject:
                    return GetDatabaseValueMetaObject(context, metaObject, workId, metaField, value);

                // Elementary
                default:
                    // Only null is mapped; every other value, including a DBNull already supplied,
                    // goes to the parameter unchanged.
                    return value ?? DBNull.Value;
            }
        }

        #endregion Cast to Database Value

        #region ParseSimpleMetaFieldValue

        /// <summary>
        /// Null or empty text returns null whatever the field type.
        /// </summary>
        public static object ParseSimpleMetaFieldValue(MetaDataContext metaDataContext, MetaField metaField, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // invariantInfo holds the culture of metaDataContext.Language and is the first choice
            // for numeric parsing; a name GetCultureInfo does not accept throws before any case
            // runs.
            var invariantInfo = CultureInfo.GetCultureInfo(metaDataContext.Language);

            switch (metaField.DataType)
            {
                case MetaDataType.DateTime:
                    {
                        // Date-time text is normalized to UTC through ParseToUtc.
                        return ParseToUtc(value);
                    }

                case MetaDataType.Date:
                    {
                        // Date text is parsed with the current culture and keeps the Kind it
                        // parsed with, with no UTC adjustment.
                        return DateTime.Parse(value);
                    }

                case MetaDataType.UniqueIdentifier:
                    {
                        // Text that does not form a valid Guid throws FormatException.
                        return new Guid(value);
                    }

                case MetaDataType.Decimal:
                case MetaDataType.Money:
                case MetaDataType.Numeric:
                    {
                        decimal valueDecimal = 0;
                        // Culture-specific parsing is tried first and the invariant culture with
                        // NumberStyles.Number second, so text such as 1,234.50 still parses to
                        // 1234.50 through the fallback; if both fail, a FormatException names the
                        // value and the language.
                        if (value.TryParseDecimalExactCulture(invariantInfo, out valueDecimal)
                            || decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out valueDecimal))
                        {
                            return valueDecimal;
                        }

                        throw new FormatException(string.Format("Could not parse decimal {0} for culture {1}", value, metaDataContext.Language));
                    }

                case MetaDataType.Float:
                case MetaDataType.Real:
                    {
                        double valueDouble = 0;
                        // The same two-step order as for decimals; the result is a double even for
                        // Real fields.
                        if (value.TryParseDoubleExactCulture(invariantInfo, out valueDouble)
                            || double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out valueDouble))
                        {
                            return valueDouble;
                        }

                        throw new FormatException(string.Format("Could not parse double {0} for culture {1}", value, metaDataContext.Language));
                    }

                case MetaDataType.Int:
                case MetaDataType.Integer:
                    {
                        int valueInteger = 0;
                        // The same order again; under NumberStyles.Number the invariant fallback
                        // accepts thousands separators, so 1,000 becomes 1000, while values
                        // outside the int range fail both parses and throw.
                        if (value.TryParseIntegerExactCulture(invariantInfo, out valueInteger)
                            || int.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out valueInteger))
                        {
                            return valueInteger;
                        }

                        throw new FormatException(string.Format("Could not parse integer {0} for culture {1}", value, metaDataContext.Language));
                    }

                case MetaDataType.Bit:
                case MetaDataType.Boolean:
                    {
                        // bool.Parse accepts only True or False text, in any letter case and with
                        // surrounding white space; anything else throws.
                        return bool.Parse(value);
                    }

                // Only these string types are returned as given; Char, VarChar, Text and Sysname
                // are not listed, so they fall to the default and return null.
                case MetaDataType.NChar:
                case MetaDataType.NText:
                case MetaDataType.NVarChar:
                case MetaDataType.Email:
                case MetaDataType.URL:
                case MetaDataType.ShortString:
                case MetaDataType.LongString:
                case MetaDataType.LongHtmlString:
                    {
                        return value;
                    }

                case MetaDataType.DictionarySingleValue:
                case MetaDataType.EnumSingleValue:
                    {
                        // An existing item matches on its Value text with case ignored, so red
                        // finds an item stored as Red.
                        var singleValueEnumItem = metaField.Dictionary.Cast<MetaDictionaryItem>().FirstOrDefault(i => string.Compare(i.Value, value, StringComparison.OrdinalIgnoreCase) == 0);
                        if (singleValueEnumItem != null)
                        {
                            return singleValueEnumItem;
                        }

                        // With no match, the text is added to the field's dictionary as both of
                        // the first two arguments; the new item is returned only when Add yields a
                        // positive id and GetItem finds it, otherwise the result is null.
                        var newItemId = metaField.Dictionary.Add(value, value, null, null, metaDataContext);
                        if (newItemId > 0)
                        {
                            singleValueEnumItem = metaField.Dictionary.GetItem(newItemId);
                            if (singleValueEnumItem != null)
                            {
                                return singleValueEnumItem;
                            }
                        }

                        return null;
                    }

                default:
                    // Binary, Image, the multi-value, file, string dictionary and meta object
                    // types, and every other unlisted type parse to null.
                    return null;
            }
        }

        #endregion ParseSimpleMetaFieldValue

        /// <summary>
        /// The multi-value and string dictionary forms join their parts with a pipe.
        /// </summary>
        public static string GetMetaFieldSerializationValue(MetaDataContext context, MetaField metaField, object value)
        {
            if (value == null)
            {
                return null;
            }

            switch (metaField.DataType)
            {
                // Complex
                case MetaDataType.DictionarySingleValue:
                case MetaDataType.EnumSingleValue:
                    // A value that is not a MetaDictionaryItem yields null instead of throwing.
                    return (value as MetaDictionaryItem)?.Value;

                case MetaDataType.DictionaryMultiValue:
                case MetaDataType.EnumMultiValue:
                    // Item values are joined with a pipe, so Red and Blue give Red|Blue; a value
                    // that is not a MetaDictionaryItem array gives null.
                    return (value as MetaDictionaryItem[]) == null ? null : string.Join("|", ((MetaDictionaryItem[])value).Select(item => item.Value));

                case MetaDataType.File:
                case MetaDataType.ImageFile:
                    // Files have no text form here, so serializing one always throws.
                    throw new NotSupportedException("MetaDataType File is not supported in serialization");

                case MetaDataType.StringDictionary:
                    var stringDictionary = value as MetaStringDictionary;
                    // Each string key becomes key;value, and the entries are joined with a pipe in
                    // the order Keys enumerates them, so a=1 and b=2 give a;1|b;2.
                    return stringDictionary == null ? null : string.Join("|", stringDictionary.Keys.OfType<string>().Select(item => string.Format("{0};{1}", item, stringDictionary[item])));

                case MetaDataType.Decimal:
                case MetaDataType.Money:
                case MetaDataType.Numeric:
                    // DBNull serializes as 0, not as empty text; other values go through
                    // Convert.ToDecimal and invariant formatting, so 1234.5 is always written with
                    // a dot.
                    return value == DBNull.Value ? "0" : Convert.ToDecimal(value).ToString(CultureInfo.InvariantCulture);

                case MetaDataType.Float:
                case MetaDataType.Real:
                    return value == DBNull.Value ? "0" : Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture);

                // Elementary
                default:
                    // Elementary values use their own ToString, which gives empty text for DBNull
                    // and culture-dependent text for dates and numbers.
                    return value.ToString();
            }
        }

        public static DateTime ParseToUtc(string stringValue)
        {
            // DateTime.Parse uses the current culture; text with no offset parses as Unspecified
            // and text with an offset or a Z suffix parses as Local, which picks the branch taken
            // in ParseValueToUtc.
            var parsedValue = DateTime.Parse(stringValue);
            return ParseValueToUtc(parsedValue);
        }

        private static DateTime ParseValueToUtc(DateTime value)
        {
            // Unspecified values are labelled UTC without shifting the clock time, so such text is
            // taken to be UTC already.
            if (value.Kind == DateTimeKind.Unspecified)
            {
                return DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }

            if (value.Kind == DateTimeKind.Local)
            {
                // Local values are converted, shifting by the machine's offset from UTC.
                return value.ToUniversalTime();
            }

            // Values already marked UTC are returned unchanged.
            return value;
        }

        #region GetDatabaseValue Subroutines

        private static object GetDatabaseValueFloat(object value, string metaFieldName)
        {
            // Null and DBNull both become DBNull.Value for the parameter.
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            // A boxed double passes through; other values are parsed from their invariant text, so
            // 1.5f gives 1.5 and the string 1e3 gives 1000, because NumberStyles.Float allows
            // exponents but not thousands separators.
            if (value is double)
            {
                return value;
            }

            if (double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleValue))
            {
                return doubleValue;
            }

            // Text that does not parse, such as 1,000, ends here with an ArgumentException naming
            // the field.
            throw new ArgumentException($"Value of {metaFieldName} is a  {value.GetType()} but should be a {typeof(double)}", nameof(value));
        }

        private static object GetDatabaseValueDecimal(object value, string metaFieldName)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            if (value is decimal)
            {
                return value;
            }

            // Non-decimal values are parsed from their invariant text with NumberStyles.Number, so
            // int 3 gives 3m and the string 1,234.50 gives 1234.50.
            if (decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out var decimalValue))
            {
                return decimalValue;
            }

            if (value is string)
            {
                // A string that fails to parse is returned as the string itself; only non-string
                // values that fail reach the exception.
                return value;
            }

            throw new ArgumentException($"Value of {metaFieldName} is {value}, of type {value.GetType()} but should be a {typeof(decimal)} or a {typeof(string)}", nameof(value));
        }

        private static object GetDatabaseValueInteger(object value, string metaFieldName)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            if (value is int)
            {
                return value;
            }

            // Unlike the float and decimal paths, this uses plain ToString, so the text comes from
            // the current culture, and NumberStyles.Integer rejects separators and fractions: long
            // 42 gives 42, while 1,000 or a long such as 3000000000 ends in the exception.
            if (int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var intValue))
            {
                return intValue;
            }

            throw new ArgumentException($"Value of {metaFieldName} is {value}, of type {value.GetType()}, but should be an {typeof(int)}", nameof(value));
        }

        #endregion GetDatabaseValue Subroutines

        #region GetDataParameterType

        /// <summary>
        /// Gets the type of the data parameter.
        /// </summary>
        /// <param name="metaField">The meta field.</param>
        /// <param name="isNullValue">Determines if the attached value is DBNull.</param>
        /// <returns></returns>
        public static DataParameterType? GetDataParameterType(MetaField metaField, bool isNullValue)
        {
            // The null-value table is consulted only when isNullValue is set, and it wins over the
            // general table; a type in neither yields null. For example, Money gets Money only for
            // a null value, NText gets NVarChar either way, and Image gets Image only when null.
            if (isNullValue && _MandatoryParameterTypeForNullValue.TryGetValue(metaField.DataType, out var mandatoryDataParameterTypeForNullValue))
            {
                return mandatoryDataParameterTypeForNullValue;
            }

            if (_MandatoryParameterType.TryGetValue(metaField.DataType, out var mandatoryDataParameterType))
            {
                return mandatoryDataParameterType;
            }

            return null;
        }

        /// <summary>
        /// Types forced to a specific parameter type only when the value is DBNull.
        /// </summary>
        private static readonly Dictionary<MetaDataType, DataParameterType> _MandatoryParameterTypeForNullValue = new Dictionary<MetaDataType, DataParameterType>
        {
            // Provide special treatment for MetaFieldType.Image and MetaFieldType.Binary
            { MetaDataType.Image, DataParameterType.Image },
            { MetaDataType.Binary, DataParameterType.Binary },

            // MONEY null values should be treated as MONEY even provided parameter type equals Decimal.
            { MetaDataType.Money, DataParameterType.Money }
        };

        /// <summary>
        /// Types forced to a parameter type whatever the value: the three long text types all bind
        /// as NVarChar and both date types as DateTime.
        /// </summary>
        private static readonly Dictionary<MetaDataType, DataParameterType> _MandatoryParameterType = new Dictionary<MetaDataType, DataParameterType>
        {
            { MetaDataType.Date, DataParameterType.DateTime },
            { MetaDataType.DateTime, DataParameterType.DateTime },

            // Provide special treatment for MetaFieldType.NText, MetaFieldType.LongString, MetaFieldType.LongHtmlString
            // Updated: use NVarChar instead of NText
            { MetaDataType.NText, DataParameterType.NVarChar },
            { MetaDataType.LongHtmlString, DataParameterType.NVarChar },
            { MetaDataType.LongString, DataParameterType.NVarChar },
        };

        #endregion GetDataParameterType

        #region GetDatabaseValueX

        private static object GetDatabaseValueEnumSingle(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            // The stored value is the item's Id; a value that is not a MetaDictionaryItem makes
            // the cast throw InvalidCastException.
            return ((MetaDictionaryItem)value).Id;
        }

        private static object GetDatabaseValueEnumMulti(MetaDataContext context, MetaObject metaObject, int? workId, MetaField metaField, object value)
        {
            // For new item, just return dummy value, it will be changed after item save 
            if (metaObject.Id == -1)
            {
                // This check runs before the null check, so an unsaved object returns -1 even for
                // a null value, and nothing is written.
                return -1;
            }

            // Null, DBNull and an empty array all clear the field to DBNull without allocating a
            // key or writing rows.
            if (value == null || value == DBNull.Value || ((MetaDictionaryItem[])value).Any() == false)
            {
                return DBNull.Value;
            }

            // The key comes from the owning object for this field and the optional workId, and it
            // is the value the column stores.
            var metaKey = metaObject.GetOrAllocateMetaKey(context, metaField, workId);

            var metaDictionaryItems = (MetaDictionaryItem[])value;
            MetaDataPlusDatabase.SaveMultiValueDictionary(context, metaKey, metaDictionaryItems);

            // Refreshes the DM or EM cache entry for this key with the array just saved.
            RemoveAndInsertCache(metaKey, metaField, metaDictionaryItems);

            return metaKey;
        }

        private static object GetDatabaseValueMetaFile(MetaDataContext context, MetaObject metaObject, int? workId, MetaField metaField, object value)
        {
            // For new item, just return dummy value, it will be changed after item save 
            if (metaObject.Id == -1)
            {
                return -1;
            }

            // If NULL
            if (value == null || value == DBNull.Value)
            {
                // A null file still gets its key so the stored file for this field can be deleted;
                // the column then becomes DBNull.
                var metaKey = metaObject.GetOrAllocateMetaKey(context, metaField, workId);
                MetaDataPlusDatabase.DeleteMetaFile(context, metaKey);
                return DBNull.Value;
            }

            // If not NULL.
            var metaFile = (MetaFile)value;
            {
                var metaKey = metaObject.GetOrAllocateMetaKey(context, metaField, workId);
                // An unchanged file skips all writes but still returns its key, so the column
                // keeps pointing at the existing data.
                if (metaFile.HasChanges)
                {
                    // save file data
                    MetaDataPlusDatabase.UpdateMetaFile(context, metaKey, metaFile);

                    // With local disk storage, the bytes also go to a file named after the key,
                    // e.g. 42.mdpdata under LocalDiskStorage.
                    if (context.MetaFileDataStorageType == MetaFileDataStorageType.LocalDisk)
                    {
                        // File.OpenWrite neither truncates nor replaces an existing file, which is
                        // why SetLength follows the write.
                        using (var stream = File.OpenWrite(Path.Combine(context.LocalDiskStorage, string.Format("{0}.mdpdata", metaKey))))
                        {
                            if (metaFile.Buffer != null)
                            {
                                // Writes the first Size bytes of Buffer; a null Buffer skips the
                                // write.
                                stream.Write(metaFile.Buffer, 0, metaFile.Size);
                            }

                            // Cuts the file to Size so that bytes from a longer earlier version do
                            // not remain after the new content.
                            stream.SetLength(metaFile.Size);
                            stream.Flush();
                        }
                    }

                    // Clearing HasChanges and storing the key as the file's id means a later save
                    // of the same unchanged file does not rewrite it.
                    metaFile.HasChanges = false;
                    metaFile.SetId(metaKey);
                }

                return metaKey;
            }
        }

        private static object GetDatabaseValueStringDictionary(MetaDataContext context, MetaObject metaObject, int? workId, MetaField metaField, object value)
        {
            // For new item, just return dummy value, it will be changed after item save 
            if (metaObject.Id == -1)
            {
                return -1;
            }

            // Null clears the column to DBNull without touching the saved entries or the cache.
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            var metaKey = metaObject.GetOrAllocateMetaKey(context, metaField, workId);

            var metaStringDictionary = value as MetaStringDictionary;
            // The entries are saved under the key and the SD cache entry for it is replaced, so
            // the next GetApplicationValue read for that key is served from the cache.
            MetaDataPlusDatabase.SaveStringDictionary(context, metaKey, metaStringDictionary);

            RemoveAndInsertCache(metaKey, metaField, metaStringDictionary);

            return metaKey;
        }

        private static object GetDatabaseValueMetaObject(MetaDataContext context, MetaObject metaObject, int? workId, MetaField metaField, object value)
        {
            // For new item, just return dummy value, it will be changed after item save 
            if (metaObject.Id == -1)
            {
                return -1;
            }

            // The key is allocated and any stored link deleted before the null check, so a null
            // value removes an existing link.
            var metaKey = metaObject.GetOrAllocateMetaKey(context, metaField, workId);
            MetaDataPlusDatabase.DeleteMetaObjectValue(context, metaKey);

            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            var metaObjectValue = (MetaObject)value;
            // Records the target's class id and object id under the key;
            // GetApplicationValueMetaObject reads a class id and an object id back for the key.
            MetaDataPlusDatabase.UpdateMetaObjectValue(context, metaKey, metaObjectValue.MetaClass.Id, metaObjectValue.Id);

            return metaKey;
        }

        private static object GetDatabaseValueDateTime(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            // The cast throws for a value that is not a DateTime, such as a date string.
            var submittedDate = (DateTime)value;

            // Dates earlier than SqlDateTime.MinValue cannot be stored in a SQL datetime column,
            // so they are saved as DBNull; DateTime.MinValue, for example, becomes DBNull.
            if (submittedDate < SqlDateTime.MinValue.Value)
            {
                return DBNull.Value;
            }

            // No UTC conversion happens here, and the Kind of the value is left as it is.
            return submittedDate;
        }

        #endregion GetDatabaseValueX

        #region GetColumnName

        /// <summary>
        /// Maps each type to a column name; all complex types share Number, matching the int they
        /// are stored as.
        /// </summary>
        private static readonly Dictionary<MetaDataType, string> _DefaultColumnNames = new Dictionary<MetaDataType, string>
        {
            // Elementary
            { MetaDataType.Bit, "Boolean" },
            { MetaDataType.Boolean, "Boolean" },

            { MetaDataType.TinyInt, "Number" },
            { MetaDataType.SmallInt, "Number" },
            { MetaDataType.Int, "Number" },
            { MetaDataType.Integer, "Number" },
            { MetaDataType.Variant, "Number" },
            { MetaDataType.BigInt, "Number" },

            { MetaDataType.Real, "FloatNumber" },
            { MetaDataType.Float, "FloatNumber" },
            { MetaDataType.Decimal, "Decimal" },
            { MetaDataType.Numeric, "Decimal" },
            { MetaDataType.Money, "Money" },
            { MetaDataType.SmallMoney, "Money" },

            { MetaDataType.Char, "String" },
            { MetaDataType.NChar, "String" },
            { MetaDataType.NText, "String" },
            { MetaDataType.NVarChar, "String" },
            { MetaDataType.Text, "String" },
            { MetaDataType.VarChar, "String" },
            { MetaDataType.Sysname, "String" },

            { MetaDataType.Email, "String" },
            { MetaDataType.URL, "String" },
            { MetaDataType.ShortString, "LongString" },
            { MetaDataType.LongString, "LongString" },
            { MetaDataType.LongHtmlString, "LongString" },

            { MetaDataType.Binary, "Binary" },
            { MetaDataType.Image, "Binary" },

            // Complex
            { MetaDataType.DictionarySingleValue, "Number" },
            { MetaDataType.DictionaryMultiValue, "Number" },
            { MetaDataType.EnumSingleValue, "Number" },
            { MetaDataType.EnumMultiValue, "Number" },

            { MetaDataType.StringDictionary, "Number" },

            { MetaDataType.File, "Number" },
            { MetaDataType.ImageFile, "Number" },

            { MetaDataType.MetaObject, "Number" },

            // Date
            { MetaDataType.Date, "Date" },
            { MetaDataType.DateTime, "Date" }
        };

        public static string GetColumnName(MetaDataType type)
        {
            // Types missing from the table, such as UniqueIdentifier, Timestamp and VarBinary, are
            // logged as errors and throw NotSupportedException.
            if (!_DefaultColumnNames.TryGetValue(type, out string defaultColumnName))
            {
                var errorMessage = $"Unable to get the property column name since it's not supported for the type {type}";
                _log.Error(errorMessage);
                throw new NotSupportedException(errorMessage);
            }

            return defaultColumnName;
        }

        #endregion GetColumnName
    }
}
