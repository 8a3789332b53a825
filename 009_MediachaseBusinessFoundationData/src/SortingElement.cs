using System;

namespace Mediachase.BusinessFoundation.Data
{
    /// <summary>
    /// Represents the order rule for a query.
    /// </summary>
    [Serializable()]
    public class SortingElement
    {
        private SortingElementType _type;
        private string _source = String.Empty;

        /// <summary>
        /// A shared instance with a null-free empty source and the default type. It is mutable
        /// through its setters, so changing it affects every user.
        /// </summary>
        public static readonly SortingElement Empty = new SortingElement();

        public SortingElement()
        {
        }

        /// <summary>
        /// Creats a new instance of <see cref="SortingElement"/> for ascending sorting.
        /// </summary>
        /// <param name="source">Alias of the search element (field or function) without two dots.</param>
        /// <returns></returns>
        public static SortingElement Ascending(string source)
        {
            return new SortingElement(source, SortingElementType.Asc);
        }

        /// <summary>
        /// Creats a new instance of <see cref="SortingElement"/> for descending sorting.
        /// </summary>
        /// <param name="source">Alias of the search element (field or function) without two dots.</param>
        /// <returns></returns>
        public static SortingElement Descending(string source)
        {
            return new SortingElement(source, SortingElementType.Desc);
        }

        /// <summary>
        /// Creats a new instance of <see cref="SortingElement"/>
        /// </summary>
        /// <param name="source">Alias of the search element (field or function) without two dots.</param>
        /// <param name="type"><see cref="SortingElementType"/></param>
        public SortingElement(string source, SortingElementType type)
        {
            this._source = source;
            this._type = type;
        }

        /// <summary>
        /// Object.Equals handles null on either side before calling the Equals override.
        /// </summary>
        public static bool operator ==(SortingElement field1, SortingElement field2)
        {
            return Object.Equals(field1, field2);
        }

        public static bool operator !=(SortingElement field1, SortingElement field2)
        {
            return !(field1 == field2);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;

            SortingElement profile = obj as SortingElement;
            if ((Object)profile == null)
                return false;

            // Source is compared with case-sensitive ordinal equality, unlike ContainsAny in the
            // collection.
            return (Source == profile.Source) && (Type == profile.Type);
        }

        public override int GetHashCode()
        {
            // Throws when Source has been set to null.
            return this.Source.GetHashCode() ^ Type.GetHashCode();
        }

        /// <summary>
        /// Note, the source is case sensitive.
        /// </summary>
        /// <value>The source.</value>
        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        public SortingElementType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }
}
