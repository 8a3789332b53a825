/*
 * Holds a title and code pair, written as a "Label" element with both values as attributes; Code
 * starts empty, the same value as DefaultCode.
 */
using System;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.MetaForm
{
    [Serializable]
    [XmlRoot(ElementName = "Label", Namespace = "TableLayout")]
    public class FormLabel
	{
		public const string DefaultCode = "";

        private string _title;
		private string _code = string.Empty;


		public FormLabel()
		{
		}


		/// <summary>
		/// Leaves Code at its empty default.
		/// </summary>
		public FormLabel(string title)
		{
			Title = title;
		}


		public FormLabel(string title, string code)
		{
			Title = title;
			Code = code;
		}


        [XmlAttribute("title")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }


        [XmlAttribute("code")]
		public string Code
		{
            get { return _code; }
            set { _code = value; }
        }
    }
}
