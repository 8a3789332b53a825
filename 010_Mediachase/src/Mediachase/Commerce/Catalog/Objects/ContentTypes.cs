/*
 * Serializable catalog content types shaped for XmlSerializer, covering images, SEO data, assets,
 * attributes, files, sized values and prices. Numeric sizes are held as strings and tagged as the
 * XML nonNegativeInteger type. Some members are marked to serialize as attributes instead of
 * elements. Images and ItemFiles wrap arrays and add name indexers that return the first
 * case-insensitive match. Price wraps a Money value.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Mediachase.Commerce.Pricing;

namespace Mediachase.Commerce.Catalog.Objects
{
    [Serializable()]
    public class Image
    {
        public string Name { get; set; }
        public string Url { get; set; }

        /// <summary>
        /// Kept as a string but written with the xs:nonNegativeInteger data type, so the text must
        /// hold a whole number of zero or more.
        /// </summary>
        [XmlElement(DataType = "nonNegativeInteger")]
        public string Height { get; set; }

        [XmlElement(DataType = "nonNegativeInteger")]
        public string Width { get; set; }


        /// <summary>
        /// Serialized as an XML attribute, unlike the image's other members, which become child
        /// elements.
        /// </summary>
        [XmlAttribute]
        public string ThumbnailUrl { get; set; }

        [XmlElement(DataType = "nonNegativeInteger")]
        public string ThumbnailHeight { get; set; }

        [XmlElement(DataType = "nonNegativeInteger")]
        public string ThumbnailWidth { get; set; }
    }

    [Serializable()]
    public class Images
    {
        public Image[] Image { get; set; }

        /// <summary>
        /// Returns the first image whose Name equals name, ignoring case. It returns null when the
        /// array is null or nothing matches, so "LOGO" finds an image named "logo".
        /// </summary>
        public Image this[string name]
        {
            get
            {
                Image image = null;
                if (Image != null)
                {
                    image = Image.FirstOrDefault(i => string.Compare(i.Name, name, true) == 0);
                }

                return image;
            }
        }
    }

    [Serializable()]
    public class Seo
    {
        public string Title { get; set; }
        public string Uri { get; set; }
        public string Description { get; set; }
        public string Keywords { get; set; }
        public string LanguageCode { get; set; }
        public string UriSegment { get; set; }
    }

    [Serializable()]
    public class ItemAsset
    {
        public string AssetKey { get; set; }
        public string AssetType { get; set; }
        public string GroupName { get; set; }
        public int SortOrder { get; set; }
    }

    [Serializable()]
    public class ItemAttribute
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string FriendlyName { get; set; }
        [XmlAttribute]
        public string Type { get; set; }

        public string[] Value { get; set; }

        /// <summary>
        /// Returns the first value only, or an empty string when Value is null or has no items.
        /// </summary>
        public override string ToString()
        {
            if (Value != null && Value.Length > 0)
                return Value[0];
            return string.Empty;
        }
    }

    [Serializable()]
    public class ItemFile
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string FriendlyName { get; set; }
        [XmlAttribute]
        public string Type { get; set; }
        [XmlAttribute]
        public string ContentType { get; set; }
        [XmlAttribute]
        public string FileName { get; set; }

        public string[] Value { get; set; }

        /// <summary>
        /// Serialized as a fileData element; XmlSerializer writes a byte array as base64 text.
        /// </summary>
        [XmlElement("fileData")]
        public byte[] FileContents { get; set; }
    }

    [Serializable()]
    public class ItemFiles
    {
        public ItemFile[] File { get; set; }

        /// <summary>
        /// Matches the first file by Name, ignoring case, and returns null when File is null or has
        /// no match.
        /// </summary>
        public ItemFile this[string name]
        {
            get
            {
                ItemFile file = null;
                if (File != null)
                {
                    file = File.FirstOrDefault(f => string.Compare(f.Name, name, true) == 0);
                }
                return file;
            }
        }
    }

    /// <summary>
    /// Pairs a nonNegativeInteger text value with a units string, both exposed through properties
    /// over private fields.
    /// </summary>
    [Serializable]
    public struct NonNegativeIntegerWithUnits
    {
        [XmlAttribute]
        private string _units;

        public string Units
        {
            get
            {
                return _units;
            }
            set
            {
                _units = value;
            }
        }

        [XmlText(DataType = "nonNegativeInteger")]
        private string _value;

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
    }

    [Serializable()]
    public class Price
    {
        public Money Money { get; set; }

        /// <summary>
        /// The parameterless constructor leaves Money unset, so callers must assign it before using
        /// it.
        /// </summary>
        public Price()
        {
		}

        public Price(Money price)
        {
            Money = price;
        }
    }

    [Serializable()]
    public class PriceValues
    {
        public PriceValue[] PriceValue { get; set; }
    }
}
