using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    #region GroupElement

    /// <summary>
    /// A named group definition tied to one field, with a display name and free-form attributes.
    /// </summary>
    [Serializable]
    public class GroupElement
    {
        #region Private instance fields

        /// <summary>
        /// Name, FriendlyName and FieldName default to empty strings rather than null.
        /// </summary>
        private string _name = string.Empty;
        private string _friendlyName = string.Empty;
        private string _fieldName = string.Empty;
        /// <summary>
        /// Created up front so Attributes is never null unless its setter is given null.
        /// </summary>
        AttributeCollection _attributes = new AttributeCollection();

        #endregion

        #region Intance Properties

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public string FriendlyName
        {
            get
            {
                return this._friendlyName;
            }
            set
            {
                this._friendlyName = value;
            }
        }

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <value>The attributes.</value>
        public AttributeCollection Attributes
        {
            get
            {
                return this._attributes;
            }
            set
            {
                this._attributes = value;
            }
        }

        public string FieldName
        {
            get
            {
                return this._fieldName;
            }
            set
            {
                this._fieldName = value;
            }
        }

        #endregion


        #region Constructors

        public GroupElement()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupElement"/> class.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <param name="FieldName">Name of the field.</param>
        public GroupElement(string Name, string FieldName)
        {
            // The parameters share the property names, so this. is required here. Without it, each
            // parameter would be assigned to itself.
            this.Name = Name;
            this.FieldName = FieldName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupElement"/> class.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <param name="FriendlyName">Name of the friendly.</param>
        /// <param name="FieldName">Name of the field.</param>
        public GroupElement(string Name, string FriendlyName, string FieldName)
        {
            this.Name = Name;
            this.FriendlyName = FriendlyName;
            this.FieldName = FieldName;
        }

        #endregion
    }
    #endregion

}
