using System.Collections.Generic;

namespace Mediachase.Search
{
    /// <summary>
    /// A field of a search document: a name and one or more values.
    /// </summary>
    public interface ISearchField
    {
        string Name { get; }

        /// <summary>
        /// Gets the first value.
        /// </summary>
        object Value { get; }

        object[] Values { get; set; }
    }

    /// <summary>
    /// A field of a search document.
    /// </summary>
    public class SearchField : ISearchField
    {
        public SearchField(string name, object value)
            : this(name, new[] { value })
        {
        }

        public SearchField(string name, object[] values)
        {
            Name = name;
            Values = values;
        }

        /// <summary>
        /// Makes a field with indexing attributes such as "Index.Token" or "Store.No".
        /// </summary>
        public SearchField(string name, object[] values, params string[] attributes)
            : this(name, values)
        {
            Attributes = attributes;
        }

        public string Name { get; private set; }

        public object Value
        {
            get { return Values != null && Values.Length > 0 ? Values[0] : null; }
        }

        public object[] Values { get; set; }

        /// <summary>
        /// Gets how the field is indexed and stored.
        /// </summary>
        public string[] Attributes { get; private set; }
    }

    /// <summary>
    /// A document of the index, or found by a search: its fields in order.
    /// </summary>
    public interface ISearchDocument
    {
        int FieldCount { get; }

        ISearchField this[int index] { get; }

        ISearchField this[string name] { get; }
    }

    /// <summary>
    /// A document of the index.
    /// </summary>
    public class SearchDocument : ISearchDocument
    {
        private readonly List<ISearchField> _fields = new List<ISearchField>();

        public int FieldCount
        {
            get { return _fields.Count; }
        }

        public ISearchField this[int index]
        {
            get { return _fields[index]; }
        }

        /// <summary>
        /// Gets the field with the name, or null.
        /// </summary>
        public ISearchField this[string name]
        {
            get { return _fields.Find(f => string.Equals(f.Name, name, System.StringComparison.OrdinalIgnoreCase)); }
        }

        public void Add(ISearchField field)
        {
            _fields.Add(field);
        }
    }

    /// <summary>
    /// The documents of one page of results, and how many documents matched in all.
    /// </summary>
    public interface ISearchDocuments
    {
        int TotalCount { get; set; }

        int Count { get; }

        ISearchDocument this[int index] { get; }

        void Add(ISearchDocument document);
    }

    public class SearchDocuments : ISearchDocuments
    {
        private readonly List<ISearchDocument> _documents = new List<ISearchDocument>();

        public int TotalCount { get; set; }

        public int Count
        {
            get { return _documents.Count; }
        }

        public ISearchDocument this[int index]
        {
            get { return _documents[index]; }
        }

        public void Add(ISearchDocument document)
        {
            _documents.Add(document);
        }
    }
}
