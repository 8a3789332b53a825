/*
 * Describes one item placed in a table-layout grid and round-trips it through XmlSerializer as an
 * "Item" element in the "TableLayout" namespace. Scalar settings (grid position, spans, border
 * type, label options, uid, tab index, handler name) are written as attributes, the labels as a
 * "Labels" wrapper of "Label" elements, and the control as a child element. FormRenderer reads
 * these values when it builds each smart-layout item: the uid becomes part of the loaded control's
 * ID, the handler can hide the item, and ShowLabel, LabelWidth and the first label shape the label
 * cell.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.MetaForm
{
    [Serializable]
    [XmlRoot(ElementName = "Item", Namespace = "TableLayout")]
    public class FormItem
    {
        #region Private fields
        int _rowIndex;
        int _cellIndex;
        int _rowSpan;
        int _colSpan;
        int _borderType;
        bool _showLabel;
        /// <summary>
        /// Starts as an empty list, so an item created without labels still answers Count; the
        /// renderer reads Labels[0] only when Count is above zero.
        /// </summary>
        List<FormLabel> _labels = new List<FormLabel>();
        string _labelWidth;
        string _uid;
        FormControl _control;
        short _tabIndex;
        #endregion

        [XmlAttribute("rowIndex")]
        public int RowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        [XmlAttribute("cellIndex")]
        public int CellIndex
        {
            get { return _cellIndex; }
            set { _cellIndex = value; }
        }

        /// <summary>
        /// The renderer passes this to an edit control's RowCount only when it is greater than 1.
        /// </summary>
        [XmlAttribute("rowSpan")]
        public int RowSpan
        {
            get { return _rowSpan; }
            set { _rowSpan = value; }
        }

        [XmlAttribute("colSpan")]
        public int ColSpan
        {
            get { return _colSpan; }
            set { _colSpan = value; }
        }

        [XmlAttribute("borderType")]
        public int BorderType
        {
            get { return _borderType; }
            set { _borderType = value; }
        }

        [XmlAttribute("showLabel")]
        public bool ShowLabel
        {
            get { return _showLabel; }
            set { _showLabel = value; }
        }

        [XmlAttribute("labelWidth")]
        public string LabelWidth
        {
            get { return _labelWidth; }
            set { _labelWidth = value; }
        }

        [XmlAttribute("uid")]
        public string Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        [XmlArray("Labels")]
        [XmlArrayItem("Label")]
        public List<FormLabel> Labels
        {
            get { return _labels; }
            set { _labels = value; }
        }

        [XmlAttribute("tabIndex")]
        public short TabIndex
        {
            get { return _tabIndex; }
            set { _tabIndex = value; }
        }

        /// <summary>
        /// Has no XmlAttribute, so XmlSerializer writes it as a nested element named after the
        /// property; its Type ("MetaPrimitive" or "CustomControl") picks how the renderer builds
        /// the item.
        /// </summary>
        public FormControl Control
        {
            get { return _control; }
            set { _control = value; }
        }

        /// <summary>
        /// When non-empty, the renderer resolves it with FormDocument.ResolveHandler and skips the
        /// item if that handler reports it is not enabled.
        /// </summary>
        [XmlAttribute("handler")]
        public string HandlerName
        {
            get;
            set;
        }
    }
}
