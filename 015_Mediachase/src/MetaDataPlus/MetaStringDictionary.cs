/*
 * Holds string-to-string pairs in a Hashtable whose keys are folded to lower case with the
 * invariant culture when stored and on every lookup, so "Color" and "COLOR" address one entry. It
 * can be filled from a data reader, from a DataTable with Key and Value columns, or from a generic
 * dictionary, and each of these goes through Add. Equality and hashing compare contents.
 * Newtonsoft.Json uses the named converter type to serialize it.
 */
namespace Mediachase.MetaDataPlus
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;

    using EPiServer.Commerce.Serialization.Json;

    using Newtonsoft.Json;

    [JsonConverter(typeof(MetaStringDictionaryJsonConverter))]
    [Serializable]
    public class MetaStringDictionary : IEnumerable
    {
        private Hashtable contents = new Hashtable();

        /// <summary>
        /// Expects the caller to have already moved the reader onto its first row: the do-while
        /// adds that current row before calling Read, and stops once Read returns false.
        /// </summary>
        internal MetaStringDictionary(IDataReader reader)
        {
            do
            {
                Add((string)reader["Key"], (string)reader["Value"]);
            }
            while (reader.Read());
        }

        internal MetaStringDictionary(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                Add((string)row["Key"], (string)row["Value"]);
            }
        }

        public MetaStringDictionary()
        {
        }

        public MetaStringDictionary(IDictionary<string, string> dict)
        {
            foreach (KeyValuePair<string, string> kvp in dict)
            {
                Add(kvp.Key, kvp.Value);
            }
        }

        public virtual IEnumerator GetEnumerator()
        {
            return contents.GetEnumerator();
        }

        public virtual void Add(object val)
        {
            var pair = (DictionaryEntry)val;
            // Takes a DictionaryEntry boxed as object, and any other type fails the cast; the key
            // is stored without the lowercasing that the string overload applies.
            contents.Add(pair.Key, pair.Value);
        }

        public virtual void Add(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Hashtable.Add throws on a duplicate key, and keys are compared after lowercasing, so
            // adding "Size" and then "size" throws an ArgumentException.
            contents.Add(key.ToLower(CultureInfo.InvariantCulture), value);
        }

        public virtual void Clear()
        {
            contents.Clear();
        }

        public virtual bool ContainsKey(string key)
        {
            return contents.ContainsKey(key.ToLower(CultureInfo.InvariantCulture));
        }

        public virtual bool ContainsValue(string value)
        {
            return contents.ContainsValue(value);
        }

        public virtual void CopyTo(Array array, int index)
        {
            contents.CopyTo(array, index);
        }

        public virtual void Remove(string key)
        {
            contents.Remove(key.ToLower(CultureInfo.InvariantCulture));
        }

        public virtual string this[string key]
        {
            get
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }
                // A missing key gives null rather than an exception, because the Hashtable indexer
                // returns null for absent keys.
                return (string)contents[key.ToLower(CultureInfo.InvariantCulture)];
            }
            set
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Unlike Add, assignment replaces any existing value stored under the same
                // lowercased key.
                contents[key.ToLower(CultureInfo.InvariantCulture)] = value;
            }
        }

        public virtual int Count
        {
            get
            {
                return contents.Count;
            }
        }

        public virtual bool IsSynchronized
        {
            get
            {
                return contents.IsSynchronized;
            }
        }

        public virtual ICollection Keys
        {
            get
            {
                return contents.Keys;
            }
        }

        public virtual object SyncRoot
        {
            get
            {
                return contents.SyncRoot;
            }
        }

        public virtual ICollection Values
        {
            get
            {
                return contents.Values;
            }
        }

        internal MetaStringDictionary DeepClone()
        {
            var newDict = new MetaStringDictionary();
            // Clone copies the entries into a new table, so adding or removing keys in one
            // dictionary does not affect the other; the string values are shared, and strings
            // cannot be changed in place.
            newDict.contents = (Hashtable)contents.Clone();
            return newDict;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is MetaStringDictionary dict))
                return false;

            if (Count != dict.Count)
                return false;

            // The counts already match, so checking every key of this dictionary against the other
            // is enough; values are compared with ordinal, case-sensitive string equality, unlike
            // keys.
            foreach (string key in Keys)
            {
                if (!dict.ContainsKey(key))
                    return false;

                if (!this[key].Equals(dict[key]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int value = 0;
            foreach (string key in Keys)
            {
                // XOR makes the result independent of enumeration order, so equal dictionaries
                // hash alike; for example {"a":"x"} gives hash("a") ^ hash("x"). The is-object
                // test skips a null value.
                value ^= key.GetHashCode();
                if (this[key] is object)
                {
                    value ^= this[key].GetHashCode();
                }
            }
            return value;
        }
    }
}
