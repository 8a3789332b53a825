/*
 * Converts meta object property values to and from the columns of a CustomTableRow, choosing the
 * conversion by each field's McDataType. PreLoad sends each property to a loader that reads its
 * column or columns and substitutes default values for new rows or for null non-nullable columns.
 * PreSave sends each property to a saver that writes the column back and keeps side tables in
 * step: meta identifiers, meta files, selected enum values, link handles and card objects. Delete
 * removes those side-table rows. InitTableConfig adds the computed columns, sub-tables and joins
 * that the loaders later read by name. PostSave runs once the owner row has a primary key and
 * pushes that key into key fields, aggregation elements and card objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;


namespace Mediachase.BusinessFoundation.Data.Meta
{
    /// <summary>
    /// Each public method handles one property of one meta object per call. Apart from the property
    /// recorded by PreSave, the binder keeps no state between calls, so one instance can serve many
    /// objects in turn.
    /// </summary>
    public class DefaultMetaObjectPropertyBinder : IMetaObjectPropertyBinder
    {
        /// <summary>
        /// Set by PreSave once the ownership check passes, and never cleared. PreLoad, Delete and
        /// PostSave leave it alone, so it holds the last property that PreSave processed.
        /// </summary>
        private MetaObjectProperty _currentProperty;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultMetaObjectPropertyBinder"/> class.
        /// </summary>
        public DefaultMetaObjectPropertyBinder()
        {

        }

        /// <summary>
        /// Gets the current property.
        /// </summary>
        /// <value>The current property.</value>
        protected MetaObjectProperty CurrentProperty
        {
            // Returns null until some PreSave call has passed its ownership check.
            get { return _currentProperty; }
        }

        #region IMetaObjectPropertyBinder Members

        /// <summary>
        /// Prepares the load of the property.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        /// <param name="property">The property.</param>
        /// <param name="rowSource">The row source.</param>
        public void PreLoad(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource)
        {
            // Skips properties owned by another object, such as a card object whose properties
            // PostSave shows can sit on the container. The binder only fills values that belong to
            // the object being loaded.
            if (property.OwnerMetaObject != metaObject)
                return;

            // Dispatches on the meta type of the field's meta type. Every handled branch stores
            // the loader's result with SetInnerValue rather than through the Value setter.
            switch (property.GetMetaType().GetMetaType().McDataType)
            {
                case Meta.Management.McDataType.Boolean:
                    // Plain scalar types share DefaultLoad, which reads one column and applies the
                    // default-value rules for new and non-nullable rows.
                    property.SetInnerValue(DefaultLoad(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Currency:
                    property.SetInnerValue(DefaultLoad(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.DateTime:
                    // DateTime has its own loader so that values flagged with UseUserTimeZone can
                    // be shifted into the current user's zone.
                    property.SetInnerValue(LoadDateTime(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Double:
                    property.SetInnerValue(DefaultLoad(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Guid:
                    property.SetInnerValue(DefaultLoad(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Integer:
                    property.SetInnerValue(DefaultLoad(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.String:
                    property.SetInnerValue(DefaultLoad(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.File:
                    // File loading also reads the companion _FileUID, _FileName and _Length
                    // columns that InitTableConfig joins in.
                    property.SetInnerValue(LoadFile(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Enum:
                    property.SetInnerValue(LoadEnum(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Reference:
                    // References are wrapped as PrimaryKeyId. Unlike DefaultLoad, no default value
                    // is substituted.
                    property.SetInnerValue(ReferenceLoad(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Identifier:
                    property.SetInnerValue(LoadIdentifier(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Card:
                    property.SetInnerValue(LoadCard(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Link:
                    // Link loading takes the property itself rather than its field, because the
                    // MetaLink it builds is bound to that property.
                    property.SetInnerValue(LoadLink(property, rowSource));
                    break;

                case Meta.Management.McDataType.Aggregation:
                    property.SetInnerValue(LoadAggregation(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.Decimal:
                    property.SetInnerValue(DefaultLoad(property.GetMetaType(), rowSource));
                    break;

                case Meta.Management.McDataType.BackReference:
                // BackReference and Complex leave the inner value untouched.
                case Meta.Management.McDataType.Complex:
                    {
                        // do nothing for now
                        break;
                    }

                default:
                    // Any McDataType not listed above, including ReferencedField, throws
                    // NotSupportedException here.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Completes the load of the property.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        /// <param name="property">The property.</param>
        public void PostLoad(MetaObject metaObject, MetaObjectProperty property)
        {
        }

        /// <summary>
        /// Reads the first data-source column. An int becomes an int-based key and a Guid becomes a
        /// Guid-based key. A non-null value of any other type also yields null.
        /// </summary>
        private object ReferenceLoad(MetaField field, CustomTableRow rowSource)
        {
            string columnName = field.DataSource.Columns[0];
            object val = null;
            object value = rowSource[columnName];

            // A reference column value is wrapped as a key; a null column yields null.
            if (value != null)
            {
                if (value is int)
                    val = new PrimaryKeyId((int)value);
                else if (value is Guid)
                    val = new PrimaryKeyId((Guid)value);
            }

            return val;
        }
        /// <summary>
        /// The column holds the id of the link handle row that SaveLink writes. A non-null id gives
        /// a MetaLink bound to that handle, and a null id gives an empty MetaLink, so this loader
        /// never returns null.
        /// </summary>
        private object LoadLink(MetaObjectProperty property, CustomTableRow rowSource)
        {
            string columnName = property.GetMetaType().DataSource.Columns[0];
            if (rowSource[columnName] != null)
            {
                // The cast assumes the column holds an int whenever it is non-null.
                return new MetaLink(property, (int)rowSource[columnName]);
            }
            else
            {
                return new MetaLink(property);
            }

        }
        /// <summary>
        /// The column holds the name of the card meta class; Delete and SaveCard treat it the same
        /// way. Defaults here are the raw field.DefaultValue string, not the result of
        /// DefaultValue.Evaluate as in the other loaders.
        /// </summary>
        private object LoadCard(MetaField field, CustomTableRow rowSource)
        {
            string columnName = field.DataSource.Columns[0];

            // for new objects use default values
            if (!rowSource.PrimaryKeyId.HasValue)
            {
                // Example: for a new row with a null column and DefaultValue "", the condition
                // fails and the null column value is returned below.
                if ((rowSource[columnName] == null) && (field.DefaultValue != string.Empty))
                    return field.DefaultValue;
            }
            else
            {
                // for non nullable fields use default values
                if ((rowSource[columnName] == null) && (!field.IsNullable))
                    return field.DefaultValue;
            }

            // Existing rows with a nullable field, and any non-null column, return the stored card
            // class name unchanged.
            return rowSource[columnName];
        }

        private object LoadAggregation(MetaField field, CustomTableRow rowSource)
        {
            // The element class is resolved from the aggregation field, and the loaded object is
            // an instance of that class rather than of the container.
            MetaClass elementMetaClass = AggregationUtil.GetElementMetaClass(field);

            // This alias must match the SubTableConfig alias that InitTableConfig registers, so
            // Extract can find the joined default element's columns.
            string subTableAlias = "aggr" + field.Name;

            CustomTableRow subRow = rowSource.Extract(subTableAlias);

            // A sub-row with a primary key means the join found a default element, which is then
            // loaded. Otherwise a new element instance with no row is returned, so the property is
            // not null after loading.
            if (subRow.PrimaryKeyId.HasValue)
                return MetaObjectActivator.CreateInstance(elementMetaClass, subRow);
            else
                return MetaObjectActivator.CreateInstance(elementMetaClass);
        }

        /// <summary>
        /// Unsaved objects receive a freshly created identifier item. Saved objects rebuild the
        /// value from the handle column and a companion string column.
        /// </summary>
        private object LoadIdentifier(MetaField field, CustomTableRow rowSource)
        {
            string columnName = field.DataSource.Columns[0];
            // Example: a data column "Code" gives the companion column
            // "Code_MetaIdentifier_StringValue".
            string strValueColName = string.Format(CultureInfo.InvariantCulture, "{0}_MetaIdentifier_StringValue", columnName);

            if (!rowSource.PrimaryKeyId.HasValue)
                return MetaIdentifier.CreateItem(field);
            else
            {
                // For a saved row, a null handle returns null whether or not the field is
                // nullable; no default is applied.
                if (rowSource[columnName] != null)
                    return new MetaIdentifierValue((int)rowSource[columnName], (string)rowSource[strValueColName]);
                else
                    return null;
            }
        }

        /// <summary>
        /// The column holds the meta file id. The joined file columns carry the same base name with
        /// the suffixes _FileUID, _FileName and _Length.
        /// </summary>
        private object LoadFile(MetaField field, CustomTableRow rowSource)
        {
            string columnName = field.DataSource.Columns[0];

            // Referenced fields read through their field name, which is the base name
            // InitTableConfig uses for the joined file columns of a referenced file field.
            if (field.IsReferencedField)
                columnName = field.Name;

            if (rowSource[columnName] != null)
            {
                int fileId = (int)rowSource[columnName];
                Guid uid = (Guid)rowSource[columnName + "_FileUID"];
                string fileName = (string)rowSource[columnName + "_FileName"];
                // A null _Length column is read as zero bytes instead of failing the unboxing
                // cast.
                int length = rowSource[columnName + "_Length"] == null ? 0 : (int?)rowSource[columnName + "_Length"] ?? 0;

                object fileInfo;
                try
                {
                    // If the FileInfo constructor throws FileNotExistsException, the value becomes
                    // null. A dangling file id then reads as "no file" instead of aborting the
                    // whole object load.
                    fileInfo = new FileInfo(fileId, uid, fileName, length);
                }
                catch (FileNotExistsException)
                {
                    fileInfo = null;
                }
                return fileInfo;
            }
            else
                return null;
        }

        /// <summary>
        /// Single-value enums keep the selected item handle in the column itself. Multi-value enums
        /// keep a Guid key there, and the selected ids live in mcmd_SelectedEnumValueRow rows that
        /// carry that key.
        /// </summary>
        private object LoadEnum(MetaField field, CustomTableRow rowSource)
        {
            string columnName = field.DataSource.Columns[0];

            if (field.IsReferencedField)
                columnName = field.Name;

            AttributeCollection attributes = field.Attributes;
            // For referenced fields the MultiValue flag comes from the meta type's attributes
            // rather than from the field's own attributes.
            if (field.IsReferencedField)
                attributes = field.GetMetaType().Attributes;

            // Multi-value handling needs the attribute to be present and true. A missing attribute
            // means single-value.
            if (attributes.ContainsKey("MultiValue") &&
                attributes.GetValue<bool>("MultiValue"))
            {

                // for new objects use default values
                if (!rowSource.PrimaryKeyId.HasValue)
                {
                    if (rowSource[columnName] == null)
                        return DefaultValue.Evaluate(field);
                }
                else
                {
                    // for non nullable fields use default values
                    if ((rowSource[columnName] == null) && (!field.IsNullable))
                        return DefaultValue.Evaluate(field);
                }

                // For a saved, nullable field with a null key this stays empty, so the property
                // receives an empty int array rather than null.
                List<int> enumValues = new List<int>();
                if (rowSource[columnName] != null)
                {
                    Guid key = (Guid)rowSource[columnName];
                    // Collects the Id of every selected-value row that shares this object's key;
                    // the order is whatever List returns.
                    foreach (mcmd_SelectedEnumValueRow row in mcmd_SelectedEnumValueRow.List(FilterElement.EqualElement("Key", key)))
                    {
                        enumValues.Add(row.Id);
                    }
                }

                return enumValues.ToArray();
            }
            else
            {
                // for new objects use default values
                if (!rowSource.PrimaryKeyId.HasValue)
                {
                    if (rowSource[columnName] == null)
                        return DefaultValue.Evaluate(field);
                }
                else
                {
                    // for non nullable fields use default values
                    if ((rowSource[columnName] == null) && (!field.IsNullable))
                        return DefaultValue.Evaluate(field);
                }

                // Single-value enums return the stored column value as-is.
                return rowSource[columnName];
            }
        }

        /// <summary>
        /// Expression and referenced fields are read by field name because they arrive as computed
        /// or joined columns named after the field. InitTableConfig, for example, adds computed
        /// columns under field.Name.
        /// </summary>
        private object DefaultLoad(MetaField field, CustomTableRow rowSource)
        {
            string columnName = null;
            if (field.DataSource.IsExpression || field.IsReferencedField)
            {
                columnName = field.Name;
            }
            else
            {
                columnName = field.DataSource.Columns[0];
            }

            // for new objects use default values
            object val = rowSource[columnName];
            // New rows are the ones without a primary key. For them any null column gets the
            // evaluated default; for saved rows only non-nullable fields do. Example: a nullable
            // Integer that is null gets its default on a new object but stays null on a loaded
            // one.
            if (rowSource.PrimaryKeyId == null)
            {
                if (val == null)
                    return DefaultValue.Evaluate(field);
            }
            else
            {
                // for non nullable fields use default values
                if ((val == null) && (!field.IsNullable))
                    return DefaultValue.Evaluate(field);
            }
            
            return val;
        }

        /// <summary>
        /// Applies the same default rules as DefaultLoad. The column is chosen from
        /// referenced-field status only; expressions are not read by name here.
        /// </summary>
        private object LoadDateTime(MetaField field, CustomTableRow rowSource)
        {
            string columnName = field.DataSource.Columns[0];

            if (field.IsReferencedField)
                columnName = field.Name;

            object val = null;

            // for new objects use default values
            if (!rowSource.PrimaryKeyId.HasValue)
            {
                if (rowSource[columnName] == null)
                    val = DefaultValue.Evaluate(field);
                else
                    val = rowSource[columnName];
            }
            else
            {
                // for non nullable fields use default values
                if ((rowSource[columnName] == null) && (!field.IsNullable))
                    val = DefaultValue.Evaluate(field);
                else
                    val = rowSource[columnName];
            }

            // Only actual DateTime values are shifted, so null and default values that are not
            // DateTime pass through unchanged. This is the inverse of the UTC conversion in
            // SaveDateTime.
            if (val is DateTime && field.Attributes.ContainsKey("UseUserTimeZone")
                && field.Attributes.GetValue<bool>("UseUserTimeZone"))
            {
                return DataContext.Current.CurrentUserTimeZone.ToLocalTime((DateTime)val);
            }
            
            return val;
        }

        /// <summary>
        /// Prepares the save of the property.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        /// <param name="property">The property.</param>
        /// <param name="rowSource">The row source.</param>
        public void PreSave(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource)
        {
            // if property doesn't belong to metaObject then do nothing
            if (property.OwnerMetaObject != metaObject)
                return;

            // Recorded before dispatch, so CurrentProperty already points at this property while
            // the savers run.
            _currentProperty = property;


            // Dispatches on the field's original meta type, and each saver receives
            // property.Value. The Identifier branch is the exception and receives the inner value.
            switch (property.GetMetaType().GetOriginalMetaType().McDataType)
            {
                case Meta.Management.McDataType.Boolean:
                    DefaultSave(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Currency:
                    DefaultSave(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.DateTime:
                    SaveDateTime(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Double:
                    DefaultSave(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Guid:
                    DefaultSave(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Integer:
                    DefaultSave(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.String:
                    DefaultSave(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.File:
                    SaveFile(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Enum:
                    SaveEnum(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Reference:
                    // References are written straight to their column with no key unwrapping or
                    // defaulting.
                    DefaultSave(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Identifier:
                    try
                    {
                        // Passes the inner value so SaveIdentifier sees either a
                        // MetaIdentifierValue or a raw string, the two shapes it distinguishes.
                        SaveIdentifier(property.GetMetaType(), rowSource, property.GetInnerValue());
                    }
                    catch (Microsoft.Data.SqlClient.SqlException exc)
                    {
                        // A SQL error whose message names the IX_mcmd_MetaIdentifier index becomes
                        // MetaIdentifierUniqueConstraintException. Every other SqlException is
                        // rethrown with its stack trace kept.
                        if (exc.Message.Contains("IX_mcmd_MetaIdentifier"))
                            throw new MetaIdentifierUniqueConstraintException();
                        else
                            throw;
                    }
                    break;

                case Meta.Management.McDataType.Card:
                    SaveCard(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Link:
                    SaveLink(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Aggregation:
                    // Aggregation writes nothing to the row; the default element is persisted in
                    // PostSave, once the container has a key.
                    SaveAggregation(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.Decimal:
                    DefaultSave(property.GetMetaType(), rowSource, property.Value);
                    break;

                case Meta.Management.McDataType.ReferencedField:
                // ReferencedField and BackReference write nothing. Complex is not listed here, so
                // it reaches the default case and throws.
                case Meta.Management.McDataType.BackReference:
                    {
                        // do nothing for now
                        break;
                    }
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Expression fields are computed, so nothing is written for them. When UseUserTimeZone is
        /// set, DateTime values are stored in UTC, the inverse of the local-time conversion in
        /// LoadDateTime.
        /// </summary>
        private void SaveDateTime(MetaField field, CustomTableRow rowSource, object value)
        {
            // if property is readonly then do nothing
            if (field.DataSource.IsExpression)
                return;

            if (value is DateTime && field.Attributes.ContainsKey("UseUserTimeZone")
                && field.Attributes.GetValue<bool>("UseUserTimeZone"))
            {
                value = DataContext.Current.CurrentUserTimeZone.ToUniversalTime((DateTime)value);
            }

            string columnName = field.DataSource.Columns[0];

            // Non-DateTime values, including null, are written unconverted.
            rowSource[columnName] = value;
        }

        /// <summary>
        /// Deletes every object of the named card class whose column named after the container
        /// class's primary key equals this container's key. Each object is deleted through
        /// MetaObject.Delete, so its own property binders also run.
        /// </summary>
        private void DeleteCard(string metaTypeName, PrimaryKeyId primaryKeyId, string cardMetaTypeName)
        {
            MetaClass cardMetaClass = DataContext.Current.GetMetaClass(cardMetaTypeName);
            string cardPrimaryKey = MetaClassManager.GetPrimaryKeyName(cardMetaClass.Name);

            string metaClassPrimaryKey = MetaClassManager.GetPrimaryKeyName(metaTypeName);

            foreach (MetaObject item in MetaObject.List(cardMetaClass, FilterElement.EqualElement(metaClassPrimaryKey, primaryKeyId)))
            {
                item.Delete();
            }

        }

        /// <summary>
        /// The column holds the id of an mcmd_MetaLink row, and MetaLink values are expected here.
        /// An empty link clears the column and deletes the old handle row. An unchanged non-empty
        /// link writes nothing. A changed link updates the existing handle, or creates one, and
        /// stores its id.
        /// </summary>
        private void SaveLink(MetaField field, CustomTableRow rowSource, object value)
        {
            string columnName = field.DataSource.Columns[0];
            // The cast assumes the column is an int or null.
            int? linkHandleId = (int?)rowSource[columnName];
            if (((MetaLink)value).IsEmpty)
            {
                rowSource[columnName] = null;
                if (linkHandleId.HasValue)
                    mcmd_MetaLinkRow.Delete(linkHandleId.Value);
            }
            else
            {
                if (((IChangeTracking)value).IsChanged)
                {
                    mcmd_MetaLinkRow linkHandle = null;
                    if (linkHandleId.HasValue)
                    {
                        // When a handle already exists, it is reused and updated in place, so the
                        // column keeps the same id.
                        linkHandle = new mcmd_MetaLinkRow(linkHandleId.Value);
                    }
                    else
                    {
                        linkHandle = new mcmd_MetaLinkRow();
                    }

                    linkHandle.MetaClassName = ((MetaLink)value).MetaClassName;
                    linkHandle.MetaObjectId = ((MetaLink)value).MetaObjectId;
                    linkHandle.Uid = ((MetaLink)value).Uid;
                    linkHandle.Update();

                    // LinkId is read after Update(), so a newly created handle's id is the one
                    // written to the column.
                    rowSource[columnName] = linkHandle.LinkId;
                }
            }
        }

        /// <summary>
        /// The value is the name of the card meta class, and the cast expects a string. A null or
        /// empty name clears the card. A different name deletes the card objects of the previous
        /// class before the column switches.
        /// </summary>
        private void SaveCard(MetaField field, CustomTableRow rowSource, object value)
        {
            string columnName = field.DataSource.Columns[0];
            if (value == null || (string)value == string.Empty)
            {
                if (rowSource[columnName] != null)
                {
                    // An unsaved row has no card objects stored yet, so only rows that have a key
                    // trigger deletion.
                    if (rowSource.PrimaryKeyId.HasValue)
                    {
                        string cardMetaTypeName = (string)rowSource[columnName];
                        DeleteCard(field.MetaClass.Name, rowSource.PrimaryKeyId.Value, cardMetaTypeName);
                    }
                }
                rowSource[columnName] = null;
            }
            else
            {
                if (rowSource[columnName] != null)
                {
                    string oldCardMetaTypeName = (string)rowSource[columnName];
                    // An unchanged class name keeps the existing card objects. Only a switch, for
                    // example from one card class to another, removes the old class's objects for
                    // this container.
                    if (oldCardMetaTypeName != (string)value)
                    {
                        DeleteCard(field.MetaClass.Name, rowSource.PrimaryKeyId.Value, oldCardMetaTypeName);
                    }
                }
                rowSource[columnName] = value;
            }
        }

        /// <summary>
        /// Accepts three shapes. Null, or a MetaIdentifierValue whose Value is null, deletes the
        /// identifier item and clears the column. A MetaIdentifierValue updates the item if it
        /// changed and stores its handle. A string updates the existing item's text or creates a
        /// new item. Values of any other type leave the row unchanged.
        /// </summary>
        private void SaveIdentifier(MetaField field, CustomTableRow rowSource, object value)
        {
            string columnName = field.DataSource.Columns[0];

            if (value == null || (value is MetaIdentifierValue && ((MetaIdentifierValue)value).Value == null))
            {
                if (rowSource[columnName] != null)
                {
                    MetaIdentifier.DeleteItem((int)rowSource[columnName]);
                }

                rowSource[columnName] = null;
            }
            else if (value is MetaIdentifierValue)
            {
                if (((IChangeTracking)value).IsChanged)
                {
                    MetaIdentifier.UpdateItem((MetaIdentifierValue)value);
                }
                // The handle is written even when the value is unchanged, so the column always
                // matches the value being saved.
                rowSource[columnName] = ((MetaIdentifierValue)value).Handle;
            }
            else if (value is string)
            {
                if (rowSource[columnName] != null)
                {
                    // Reuses the stored handle and replaces only the string part of the
                    // identifier.
                    MetaIdentifier.UpdateItem(new MetaIdentifierValue((int)rowSource[columnName], (string)value));
                }
                else
                {
                    // The first string assigned to an empty column creates a new identifier item,
                    // and its handle becomes the column value.
                    MetaIdentifierValue metaIdValue = MetaIdentifier.CreateItem(field, (string)value);
                    rowSource[columnName] = metaIdValue.Handle;
                }
            }
        }

        /// <summary>
        /// The column holds a meta file id, and FileInfo values are expected. Clearing the value
        /// deletes the old mcmd_MetaFile row inside its own transaction. Replacing it with a file
        /// that has a different handle deletes the old row too. Example: old id 12 and new handle
        /// 15 delete file 12 and store 15, while a new handle of 12 deletes nothing.
        /// </summary>
        private void SaveFile(MetaField field, CustomTableRow rowSource, object value)
        {
            string columnName = field.DataSource.Columns[0];

            object value1 = rowSource[columnName];

            if (value == null)
            {
                if (value1 != null)
                {
                    int oldFileId = (int)rowSource[columnName];

                    using (SqlTransactionScope _tran = SqlContext.Current.BeginTransaction())
                    {
                        mcmd_MetaFileRow file = new mcmd_MetaFileRow(oldFileId);
                        file.Delete();

                        _tran.Commit();
                    }
                }
                rowSource[columnName] = null;
            }
            else
            {
                if (value1 != null)
                {
                    int oldFileId = (int)rowSource[columnName];

                    if (((FileInfo)value).Handle != oldFileId)
                    {
                        using (SqlTransactionScope _tran = SqlContext.Current.BeginTransaction())
                        {
                            mcmd_MetaFileRow file = new mcmd_MetaFileRow(oldFileId);
                            file.Delete();

                            _tran.Commit();
                        }
                    }
                }
                rowSource[columnName] = ((FileInfo)value).Handle;
            }
        }

        /// <summary>
        /// First normalizes the value. A string becomes the handle of the item whose name matches
        /// case-insensitively, and a string array becomes an int array of handles in the same
        /// order. Any other value, such as an int or int array, passes through unchanged.
        /// </summary>
        private void SaveEnum(MetaField field, CustomTableRow rowSource, object value)
        {
            string columnName = field.DataSource.Columns[0];

            if (value is string)
            {
                foreach (MetaEnumItem item in MetaEnum.GetItems(field.GetMetaType()))
                {
                    if (string.Compare(item.Name, (string)value, true) == 0)
                    {
                        value = item.Handle;
                        break;
                    }
                }

                // The value is still a string only if no item matched, so an unknown name throws
                // InvalidEnumValueException.
                if (value is string)
                    throw new InvalidEnumValueException(field.GetMetaType(), (string)value);

            }
            else if (value is string[])
            {
                List<int> list = new List<int>();

                foreach (string item in (string[])value)
                {
                    bool found = false;
                    foreach (MetaEnumItem enumItem in MetaEnum.GetItems(field.GetMetaType()))
                    {
                        if (String.Compare(enumItem.Name, item, true) == 0)
                        {
                            list.Add(enumItem.Handle);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        throw new InvalidEnumValueException(field.GetMetaType(), item);

                }

                value = list.ToArray();
            }

            // The MultiValue flag is read from the field's own attributes here, and multi-value
            // values are cast to int[] below.
            if ((field.Attributes.ContainsKey("MultiValue")) && (field.Attributes.GetValue<bool>("MultiValue")))
            {
                // A null or empty selection deletes all selected-value rows under the stored key
                // in one transaction, then clears the key column.
                if (value == null || ((int[])value).Length == 0)
                {

                    if (rowSource[columnName] != null)
                    {

                        Guid key = (Guid)rowSource[columnName];

                        using (SqlTransactionScope _tran = SqlContext.Current.BeginTransaction())
                        {
                            foreach (mcmd_SelectedEnumValueRow row in mcmd_SelectedEnumValueRow.List(FilterElement.EqualElement("Key", key)))
                            {
                                row.Delete();
                            }
                            _tran.Commit();
                        }
                    }
                    rowSource[columnName] = null;
                }
                else
                {
                    Guid key;
                    // The first non-empty selection allocates a new Guid key and writes it to the
                    // column. Later saves reuse the stored key.
                    if (rowSource[columnName] == null)
                    {
                        key = Guid.NewGuid();
                        rowSource[columnName] = key;
                    }
                    else
                    {
                        key = (Guid)rowSource[columnName];
                    }

                    using (SqlTransactionScope _tran = SqlContext.Current.BeginTransaction())
                    {
                        // delete unused values
                        List<mcmd_SelectedEnumValueRow> deleteList = new List<mcmd_SelectedEnumValueRow>(mcmd_SelectedEnumValueRow.List(FilterElement.EqualElement("Key", key)));
                        // Diffs the requested ids against the stored rows. Each matched row is
                        // removed from deleteList and kept, each unmatched id gets a new row, and
                        // rows left in deleteList are deleted. Example: stored {1,2,3} saved as
                        // {2,4} inserts 4, deletes 1 and 3, and keeps 2.
                        foreach (int val in (IEnumerable)value)
                        {
                            bool found = false;
                            foreach (mcmd_SelectedEnumValueRow delRow in deleteList)
                            {
                                if (delRow.Id == val)
                                {
                                    found = true;
                                    deleteList.Remove(delRow);
                                    break;
                                }
                            }
                            if (!found)
                            {
                                mcmd_SelectedEnumValueRow row = new mcmd_SelectedEnumValueRow();
                                row.Key = key;
                                row.TypeName = field.TypeName;
                                row.Id = val;
                                row.Update();
                            }
                        }
                        // perform deleting
                        foreach (mcmd_SelectedEnumValueRow row in deleteList)
                        {
                            row.Delete();
                        }
                        // Inserts and deletes commit together, so a failure part-way leaves the
                        // previous selection in place.
                        _tran.Commit();
                    }
                }
            }
            else
            {
                // Single-value enums store the handle, or null, directly in the column.
                rowSource[columnName] = value;
            }
        }

        /// <summary>
        /// Aggregation elements are written in PostSave rather than here, because the container's
        /// key may not exist yet.
        /// </summary>
        private void SaveAggregation(MetaField field, CustomTableRow rowSource, object value)
        {
            // do nothing here!!!
        }

        /// <summary>
        /// Expression fields are computed, so nothing is written for them. Otherwise the value is
        /// written unchanged to the first data-source column, with no default or null handling.
        /// </summary>
        private void DefaultSave(MetaField field, CustomTableRow rowSource, object value)
        {
            // if property is readonly then do nothing
            if (field.DataSource.IsExpression)
                return;

            string columnName = field.DataSource.Columns[0];
            rowSource[columnName] = value;
        }

        /// <summary>
        /// Deletes the specified meta object property.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        /// <param name="property">The property.</param>
        /// <param name="rowSource">The row source.</param>
        public void Delete(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource)
        {
            // The aggregation check comes before the ownership check, so every element of the
            // aggregation is deleted by container key. This needs metaObject to have a primary
            // key.
            if (property.GetMetaType().GetMetaType().McDataType == McDataType.Aggregation)
            {
                AggregationUtil.DeleteAllElements(property.GetMetaType(), metaObject.PrimaryKeyId.Value);
                return;
            }

            // if property doesn't belong to metaObject then do nothing
            if (property.OwnerMetaObject != metaObject)
                return;

            MetaField field = property.GetMetaType();

            // Expression fields have no stored column or side rows to clean up.
            if (field.DataSource.IsExpression)
                return;

            string columnName = field.DataSource.Columns[0];
            // Removes only the side-table data each type owns: the identifier item, the meta file
            // row, the selected enum rows or the card objects. The row's column itself is not
            // cleared here.
            switch (field.GetOriginalMetaType().McDataType)
            {
                case McDataType.Identifier:
                    if (rowSource[columnName] != null)
                    {
                        // cleanup MetaIdentifier
                        MetaIdentifier.DeleteItem((int)rowSource[columnName]);
                    }
                    break;

                case McDataType.File:
                    if (rowSource[columnName] != null)
                    {
                        mcmd_MetaFileRow file = new mcmd_MetaFileRow((int)rowSource[columnName]);
                        file.Delete();
                    }
                    break;

                case McDataType.Enum:
                    if ((rowSource[columnName] != null) && (field.Attributes.ContainsKey("MultiValue")) && (field.Attributes.GetValue<bool>("MultiValue")))
                    {
                        Guid key = (Guid)rowSource[columnName];
                        foreach (mcmd_SelectedEnumValueRow row in mcmd_SelectedEnumValueRow.List(FilterElement.EqualElement("Key", key)))
                        {
                            row.Delete();
                        }
                    }
                    break;

                case McDataType.Card:
                    {
                        if (rowSource[columnName] != null)
                        {
                            // this cols contains name of card mcmd_File, mcmd_Folder, etc
                            MetaClass cardMetaClass = DataContext.Current.GetMetaClass((string)rowSource[columnName]);
                            // Card objects are matched on a column named after the container
                            // class's primary key, the same filter that DeleteCard uses.
                            string metaClassPrimaryKey = MetaClassManager.GetPrimaryKeyName(field.MetaClass.Name);

                            foreach (MetaObject item in MetaObject.List(cardMetaClass, FilterElement.EqualElement(metaClassPrimaryKey, rowSource.PrimaryKeyId)))
                            {
                                item.Delete();
                            }
                        }
                        break;
                    }

                case McDataType.Reference:
                case McDataType.ReferencedField:
                case McDataType.BackReference:
                default:
                    // Reference-like and all other types own no side data, so nothing is deleted.
                    break;
            }

        }


        /// <summary>
        /// Extends the table configuration for one field, so that loading returns the extra columns
        /// that the loaders read by name.
        /// </summary>
        public void InitTableConfig(TableConfig config, MetaField field)
        {
            if(config == null)
                throw new ArgumentNullException("config");

            if (field == null)
                throw new ArgumentNullException("field");

            // A non-empty expression adds a computed column named after the field, which
            // DefaultLoad then reads through field.Name.
            if (field.Expression != String.Empty)
            {
                config.ComputedColumns.Add(new ComputedColumn(field.Name, field.Expression));
            }

            if (field.GetOriginalMetaType().McDataType == McDataType.Card)
            {
                // Each card class the container supports gets a sub-config aliased "card" plus the
                // class name. It joins the container's primary table to the card's primary table
                // on a key column with the same name on both sides.
                foreach (MetaClass cardMetaClass in field.MetaClass.GetCards())
                {
                    string cardAlias = "card" + cardMetaClass.Name;
                    // Get PK
                    string pairName = SqlContext.Current.GetTable(field.MetaClass.DataSource.PrimaryTable).PrimaryKey.Name;

                    Relationship rel = new Relationship(field.MetaClass.DataSource.PrimaryTable, String.Empty, pairName, cardMetaClass.DataSource.PrimaryTable, String.Empty, pairName, true);
                    SubTableConfig sub = new SubTableConfig(cardAlias, cardMetaClass.GetTableConfig(), rel);

                    config.SubConfigs.Add(sub);
                }
            }

            if (field.GetOriginalMetaType().McDataType == McDataType.Aggregation)
            {
                // This alias has to match the one LoadAggregation extracts.
                string subTableAlias = "aggr" + field.Name;

                MetaClass elementMetaClass = AggregationUtil.GetElementMetaClass(field);

                // The element class must have a field named after the container class plus "Id".
                // Example: a container "Contact" needs "ContactId", and the join is on that
                // field's column.
                MetaField containerReferenceIdField = elementMetaClass.Fields[field.MetaClass.Name + "Id"];

                Relationship rel = new Relationship(field.MetaClass.DataSource.PrimaryTable, String.Empty, SqlContext.Current.GetTable(field.MetaClass.DataSource.PrimaryTable).PrimaryKey.Name, containerReferenceIdField.DataSource.Table, String.Empty, containerReferenceIdField.DataSource.Columns[0], false);
                SubTableConfig sub = new SubTableConfig(subTableAlias, elementMetaClass.GetTableConfig(), rel);
                // Formats to "AND [{0}].[X] = 1", where X is the class's is-default field name.
                // The {0} placeholder is left for the table alias, so the join picks up only the
                // default element.
                sub.AdditionalJoinCondition = String.Format(CultureInfo.InvariantCulture, "AND {0}.[{1}] = 1", "[{0}]", AggregationUtil.GetIsDefaultElementFieldName(field.MetaClass));

                config.SubConfigs.Add(sub);
            }

            if (field.GetOriginalMetaType().McDataType == McDataType.File)
            {
                // An own file field joins mcmd_MetaFile on FileId to the field's column and
                // exposes FileUID, FileName and Length under field.Name plus a suffix. LoadFile
                // reads these names.
                JoinedTable file = new JoinedTable(new Relationship("mcmd_MetaFile", String.Empty, "FileId", field.MetaClass.DataSource.PrimaryTable, String.Empty, field.DataSource.Columns[0], false));
                file.Columns.Add(new JoinedColumn("FileUID", field.Name + "_FileUID"));
                file.Columns.Add(new JoinedColumn("FileName", field.Name + "_FileName"));
                file.Columns.Add(new JoinedColumn("Length", field.Name + "_Length"));

                config.Joined.Add(file);
            }
            else if (field.GetMetaType().McDataType == McDataType.File)
            {
                // A referenced file field joins through a path
                // "PrimaryTable.RefName=Table.PrimaryKey". Example: "T1.OwnerId=T2.T2Id" when
                // RefName is "OwnerId", the field's table is "T2" and its key is "T2Id".
                string path = String.Format("{0}.{1}={2}.{3}",
                    field.MetaClass.DataSource.PrimaryTable, field.Attributes.GetValue<string>("RefName"),
                    field.DataSource.Table, SqlContext.Current.GetTable(field.DataSource.Table).PrimaryKey.Name);

                JoinedTable file = new JoinedTable(new Relationship("mcmd_MetaFile", String.Empty, "FileId", path, String.Empty, field.DataSource.Columns[0], false));
                file.Columns.Add(new JoinedColumn("FileUID", field.Name + "_FileUID"));
                file.Columns.Add(new JoinedColumn("FileName", field.Name + "_FileName"));
                file.Columns.Add(new JoinedColumn("Length", field.Name + "_Length"));

                config.Joined.Add(file);
            }
        }

        /// <summary>
        /// Runs after the owner row has been saved, so metaObject.PrimaryKeyId is expected to have
        /// a value in every branch.
        /// </summary>
        public void PostSave(MetaObject metaObject, MetaObjectProperty property)
        {
            MetaField field = property.GetMetaType();
            if (property.OwnerMetaObject == metaObject)
            {
                if (field.DataSource.InPrimaryKey)
                {
                    // Fields that belong to the primary key take the key just assigned, so a new
                    // object sees its generated id.
                    property.SetInnerValue(metaObject.PrimaryKeyId.Value);
                }
                else if (field.GetMetaType().McDataType == McDataType.Aggregation)
                {
                    MetaObject oldDefaultElementOfAggregation = (MetaObject)property.Value;
                    // Clears the default flag on every element of this container except the
                    // current one. The current element's key is passed, or Empty when there is no
                    // element or it is not yet saved.
                    AggregationUtil.ResetAllDefaultElement(property.GetMetaType(), metaObject.PrimaryKeyId.Value,
                        oldDefaultElementOfAggregation != null ? (oldDefaultElementOfAggregation.PrimaryKeyId.HasValue ? oldDefaultElementOfAggregation.PrimaryKeyId.Value : PrimaryKeyId.Empty)
                        : PrimaryKeyId.Empty);

                    if (property.Value != null)
                    {
                        // Obtain id of container
                        string containerFieldName = AggregationUtil.GetContainerReferenceIdFieldName(metaObject.GetMetaType());
                        string isDefaultFieldName = AggregationUtil.GetIsDefaultElementFieldName(metaObject.GetMetaType());

                        MetaObject newDefaultElementOfAggregation = (MetaObject)property.Value;
                        newDefaultElementOfAggregation.Properties[isDefaultFieldName].Value = true;
                        // The new default element is flagged and linked to the container's key
                        // before Save, so it is written already attached.
                        newDefaultElementOfAggregation.Properties[containerFieldName].SetInnerValue(metaObject.PrimaryKeyId.Value);
                        newDefaultElementOfAggregation.Save();
                    }
                }
            }
            else if (property.OwnerMetaObject.GetMetaType().IsCard)
            {
                string containerPropertyName = MetaClassManager.GetPrimaryKeyName(metaObject.GetMetaType().Name);

                MetaObject card = property.OwnerMetaObject;
                card.Properties[containerPropertyName].SetInnerValue(metaObject.PrimaryKeyId);
                card.Save();
            }
        }

        #endregion
    }
}
