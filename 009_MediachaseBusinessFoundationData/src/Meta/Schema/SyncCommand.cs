using System;
using System.Xml;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

using Mediachase.BusinessFoundation.Data.Meta.Schema;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
    /// <summary>
    /// Contains information about synchronization command.
    /// </summary>
    public class SyncCommand
    {
        /// <summary>
        /// Creates an instance of SyncCommand object.
        /// </summary>
        public SyncCommand()
        {
        }

        /// <summary>
        /// Creates an instance of SyncCommand object.
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="type"></param>
        /// <param name="parentKeys"></param>
        /// <param name="srcNode"></param>
        /// <param name="destNode"></param>
        public SyncCommand(string elementId, SyncCommandType type, string[] parentKeys, XmlNode srcNode, XmlNode destNode)
        {
            if (elementId == null)
                throw new ArgumentNullException("elementId");

            // parentKeys must not be null, but an empty array is allowed. Source and destination
            // nodes may be null.
            if (parentKeys == null)
                throw new ArgumentNullException("parentKeys");

            this.SchemaElementId = elementId;
            this.Type = type;
            this.ParentKeys = parentKeys;
            this.SourceNode = srcNode;
            this.DestinationNode = destNode;
        }

        #region Properties
        private SyncCommandType _type;
        /// <summary>
        /// Gets or sets command type.
        /// </summary>
        public SyncCommandType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _elementId = null;
        /// <summary>
        /// Gets or sets schema element id.
        /// </summary>
        public string SchemaElementId
        {
            get { return _elementId; }
            set { _elementId = value; }
        }

        private string[] _parentKeys = null;
		/// <summary>
		/// Gets or sets the array of parent keys.
		/// </summary>
		public string[] ParentKeys
        {
			get { return _parentKeys; }
			set { _parentKeys = value; }
		}

        private XmlNode _srcNode = null;
        /// <summary>
        /// Gets or sets source node
        /// </summary>
        public XmlNode SourceNode
        {
            get { return _srcNode; }
            set { _srcNode = value; }
        }

        private XmlNode _destNode = null;
        /// <summary>
        /// Gets or sets destination node
        /// </summary>
        public XmlNode DestinationNode
        {
            get { return _destNode; }
            set { _destNode = value; }
        }
        #endregion

		///<summary>
		/// Gets the key of the source element.
		///</summary>
        public string GetSourceElementKey(SchemaDocument schema)
		{
			// resolve schema element
            if (schema == null)
                throw new ArgumentNullException("schema");

			SchemaElement se = schema.FindElement(SchemaElementId);
			// An id not found in the schema yields null instead of an exception.
			if (se == null)
				return null;

			// The key is taken from the source node using the attribute named by the schema
			// element's Key.
			return MetaModelSync.GetKeyFromNode(SourceNode, se.Key);
		}

        /// <summary>
        /// See <see cref="Object.ToString"/>.
        /// </summary>
        public override string ToString()
        {
            // Formats as "Type:ElementId[key1/key2]" using the invariant culture, for example
            // "Add:Item[a/b]". A null id or a null key array prints as "[null]".
            return String.Format(CultureInfo.InvariantCulture, "{0}:{1}[{2}]",
                Type,
                (SchemaElementId != null) ? SchemaElementId : "[null]",
                (ParentKeys != null) ? String.Join("/", ParentKeys) : "[null]"
            );
        }
    }

    /// <summary>
    /// Compares two SyncCommand objects.
    /// </summary>
    public class SyncCommandComparer : IComparer<SyncCommand>
	{
		private SchemaDocument _schema;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncCommandComparer"/> class.
		/// </summary>
		public SyncCommandComparer()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncCommandComparer"/> class.
		/// </summary>
		/// <param name="schema">The schema.</param>
		public SyncCommandComparer(SchemaDocument schema)
		{
			if (schema == null)
				throw new ArgumentNullException("schema");

			Schema = schema;
		}

		/// <summary>
		/// Gets or sets the schema.
		/// </summary>
		/// <value>The schema.</value>
		public SchemaDocument Schema
		{
			get
			{
				return _schema;
			}
			set
			{
				_schema = value;
			}
		}

		#region IComparer<SyncCommand> Members

		/// <summary>
		/// Compares two <see cref="Mediachase.BusinessFoundation.Data.Meta.Schema.SyncCommand"/> objects.
		/// </summary>
		/// <param name="x">Left command.</param>
		/// <param name="y">Right command.</param>
		/// <returns></returns>
		public int Compare(SyncCommand x, SyncCommand y)
		{
			if (x == null)
				throw new ArgumentNullException("x");

			if (y == null)
				throw new ArgumentNullException("y");

			// Commands sort by order id ascending. Equal ids compare as 0, so their relative order
			// depends on the sort algorithm used.
			int xOrderId = GetOrderIdByCommandType(x);
			int yOrderId = GetOrderIdByCommandType(y);

			return (xOrderId.CompareTo(yOrderId));
        }

        #endregion

        private int GetOrderIdByCommandType(SyncCommand cmd)
        {
            SyncCommandType type = cmd.Type;
            string id = cmd.SchemaElementId;
            if (id == null)
                throw new ArgumentNullException("SchemaElementId");

            // The parameterless constructor leaves Schema null, so it must be assigned before any
            // comparison.
            if (Schema == null)
                throw new ArgumentNullException("Schema");

            SchemaElement se = Schema.FindElement(id);
            // Add and Remove precedence come from SchemaContainer. The container is null when the
            // element is not a container or the id is not found, and then reading it throws
            // NullReferenceException.
            SchemaContainer container = se as SchemaContainer;

            int ret = Int32.MaxValue;

            // Check if executing order id is set explictly...

            switch (type)
            {
                case SyncCommandType.Add:
                    ret = container.AddOrderId;
                    break;

                case SyncCommandType.Remove:
                    ret = container.RemoveOrderId;
                    break;

                case SyncCommandType.Update:
                    // Update precedence is read from the element itself, so any SchemaElement has
                    // one.
                    ret = se.UpdateOrderId;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Type", "Unknown SyncCommandType");
            }

            // Handle custom handlers...
            if ((ret == Int32.MaxValue) && (se.Handler != null))
            {
                ret = se.Handler.GetSyncCommandOrderId(cmd);
            }

            return ret;
        }
    }
}
