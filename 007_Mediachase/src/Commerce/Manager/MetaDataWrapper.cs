namespace Mediachase.Commerce.Manager
{
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Mediachase.Data.Provider;
using System.Collections.Generic;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using XmlBuilder = Mediachase.BusinessFoundation.XmlBuilder;

/// <summary>
/// Static helpers over the BusinessFoundation meta model. Each schema change runs inside its own
/// edit scope from DataContext.Current.MetaModel.BeginEdit(), and nothing is persisted until
/// SaveChanges is reached. An exception inside the using block leaves the scope without
/// SaveChanges, so those changes are not saved.
/// </summary>
public class MetaDataWrapper
{
    /// <summary>
    /// Prepended to a class, bridge or card name to get its table name, so class "Brand" is stored
    /// in table "cls_Brand".
    /// </summary>
    public const string ClassPrefix = "cls_";
    /// <summary>
    /// Attribute key that CreateMetaClass writes onto every class it creates, set to
    /// OwnerTypes.Public.
    /// </summary>
    public const string OwnerTypeAttr = "OwnerType";

    /// <summary>
    /// Used for both the name and the friendly name of the card field on classes created with
    /// supportsCards.
    /// </summary>
    public const string CardFieldName = "Card";
    public const string CardFieldFriendlyName = "Card";
    public const string BridgeField1Name = "Field1";
    public const string BridgeField2Name = "Field2";

	#region class methods

    /// <summary>
    /// Creates the meta class.
    /// </summary>
    /// <param name="className">Name of the class.</param>
    /// <param name="classFriendlyName">Name of the class friendly.</param>
    /// <param name="classPluralName">Name of the class plural.</param>
    /// <param name="supportsCards">if set to <c>true</c> [supports cards].</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="fieldFriendlyName">Name of the field friendly.</param>
    /// <param name="fieldMaxLen">The field max len.</param>
    /// <returns></returns>    
    public static MetaClass CreateMetaClass(string className, string classFriendlyName, string classPluralName, bool supportsCards, string fieldName, string fieldFriendlyName, int fieldMaxLen)
    {
        // The class is assigned inside the edit scope but returned after it closes, so it must be
        // declared out here.
        MetaClass retVal = null;
        Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection _attr = new Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection();

        // Class creation, card field, title field and default list view are all requested before
        // the single SaveChanges below.
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            string tableName = string.Format("{0}{1}", ClassPrefix, className);
            // Primary keys of classes made here are always Int32.
            retVal = DataContext.Current.MetaModel.CreateMetaClass(className, classFriendlyName, classPluralName, tableName, PrimaryKeyIdValueType.Int32);
            // The title points at fieldName before that field exists. The field is created further
            // down in the same scope, so both must stay inside it.
            retVal.TitleFieldName = fieldName;
            // Classes created here get AccessLevel.Development. Fields added later through
            // CreateMetaField get Customization instead.
            retVal.AccessLevel = AccessLevel.Development;

            if (supportsCards)
            {
                retVal.CreateCardField(CardFieldName, CardFieldFriendlyName, true);
            }

            // Add, not an indexer set, so this relies on the attribute being absent on a class
            // that was just created.
            retVal.Attributes.Add(OwnerTypeAttr, OwnerTypes.Public);

            // Create Field
            _attr.Add("MaxLength", fieldMaxLen);
            // The title field is a non-nullable Text field. Its default is the literal "''", and
            // its length comes from fieldMaxLen.
            retVal.CreateMetaField(fieldName, fieldFriendlyName, "Text", false, "''", _attr);

            // The default view profile is saved while the edit scope is still open, before
            // SaveChanges. It lists only the title field.
            CreateDefaultViewProfile(className, fieldName);

            editScope.SaveChanges();
        }

        // Permissions are added only after the scope has saved, so the class already exists when
        // they are set up.
        retVal.AddPermissions();

        return retVal;
    }

    /// <summary>
    /// Attribute key that holds a field's description. UpdateMetaFieldFriendlyNameAndDescription
    /// adds, replaces or removes it.
    /// </summary>
    public const string MetaFieldDescriptionAttr = "Description";


	#endregion

	#region reference methods
    /// <summary>
    /// Creates the meta.BusinessFoundation data relation
    /// </summary>
    /// <param name="bridgeName">Name of the bridge.</param>
    /// <param name="bridgeFriendlyName">Name of the bridge.</param>
    /// <param name="bridgePluralName">Name of the bridge plural.</param>
    /// <param name="class1Name">Name of the class1.</param>
    /// <param name="field1Name">Name of the field1.</param>
    /// <param name="field1FriendlyName">Name of the field1.</param>
    /// <param name="class2Name">Name of the class2.</param>
    /// <param name="field2Name">Name of the field2.</param>
    /// <param name="field2FriendlyName">Name of the field2.</param>
    /// <returns></returns>
    public static MetaClass CreateBridgeClass(string bridgeName, string bridgeFriendlyName, string bridgePluralName
        , string class1Name, string field1Name, string field1FriendlyName
        , string class2Name, string field2Name, string field2FriendlyName)
    {
        // Unlike the overload below, this one takes a separate plural name.
        string tableName = ClassPrefix + bridgeName;
        MetaClass retVal = null;

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            // Both false arguments apply to the side named in the trailing comment. This overload
            // sets no display-block attributes and never clears the form cache.
            retVal = DataContext.Current.MetaModel.CreateBridgeMetaClass(bridgeName, bridgeFriendlyName, bridgePluralName, tableName
                , class1Name, field1Name, field1FriendlyName, false,  //Bridge to First
                class2Name, field2Name, field2FriendlyName, false);  //Bridge to Second
            retVal.AccessLevel = AccessLevel.Development;

            editScope.SaveChanges();
        }

        return retVal;
    }

    /// <summary>
    /// Creates the  meta.BusinessFoundation relation with UI configurable attributes. 
    /// </summary>
    /// <param name="bridgeName">Name of the bridge.</param>
    /// <param name="bridgeFriendlyName">Name of the bridge.</param>
    /// <param name="class1Name">Name of the class1.</param>
    /// <param name="field1Name">Name of the field1.</param>
    /// <param name="field1FriendlyName">Name of the field1.</param>
    /// <param name="section1Name">Name of the section1.</param>
    /// <param name="displayText1">The display text1.</param>
    /// <param name="displayOrder1">The display order1.</param>
    /// <param name="class2Name">Name of the class2.</param>
    /// <param name="field2Name">Name of the field2.</param>
    /// <param name="field2FriendlyName">Name of the field2.</param>
    /// <param name="section2Name">Name of the section2.</param>
    /// <param name="displayText2">The display text2.</param>
    /// <param name="displayOrder2">The display order2.</param>
    /// <returns></returns>
    public static MetaClass CreateBridgeClass(string bridgeName, string bridgeFriendlyName
        , string class1Name, string field1Name, string field1FriendlyName, string section1Name, string displayText1, string displayOrder1
        , string class2Name, string field2Name, string field2FriendlyName, string section2Name, string displayText2, string displayOrder2)
    {
        string tableName = ClassPrefix + bridgeName;
        MetaClass retVal = null;

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            // The friendly name is also passed as the plural name. This overload passes two flags
            // per side, where the overload above passes one.
            retVal = DataContext.Current.MetaModel.CreateBridgeMetaClass(bridgeName, bridgeFriendlyName, bridgeFriendlyName, tableName
                , class1Name, field1Name, field1FriendlyName, false, false,  //Bridge to First
                class2Name, field2Name, field2FriendlyName, false, false);  //Bridge to Second
            retVal.AccessLevel = AccessLevel.Development;

            // The bridge stores the names of its two reference fields in the attributes
            // BridgeRef1Name and BridgeRef2Name. The fields are looked up through those names
            // rather than through field1Name and field2Name.
            MetaField field1 = retVal.Fields[retVal.Attributes["BridgeRef1Name"].ToString()];
            field1.AccessLevel = AccessLevel.Development;

            MetaField field2 = retVal.Fields[retVal.Attributes["BridgeRef2Name"].ToString()];
            field2.AccessLevel = AccessLevel.Development;

            // Set only when a display section is given for at least one side, because only then do
            // the Ref_Display* attributes change the cached form XML.
            bool reloadBridgeXml = false;
            if (!string.IsNullOrEmpty(section1Name))
            {
                // Add, not an indexer set: this relies on a new bridge field having none of the
                // Ref_Display* attributes yet. Display text and order are stored only when a
                // section is given for that side.
                field1.Attributes.Add("Ref_DisplayBlock", section1Name);
                field1.Attributes.Add("Ref_DisplayText", displayText1);
                field1.Attributes.Add("Ref_DisplayOrder", displayOrder1);
                reloadBridgeXml = true;
            }
            if (!string.IsNullOrEmpty(section2Name))
            {
                field2.Attributes.Add("Ref_DisplayBlock", section2Name);
                field2.Attributes.Add("Ref_DisplayText", displayText2);
                field2.Attributes.Add("Ref_DisplayOrder", displayOrder2);
                reloadBridgeXml = true;
            }

            // The form-layout cache is cleared before SaveChanges. If saving then fails, the cache
            // still gets rebuilt from the unchanged model.
            if (reloadBridgeXml)
                XmlBuilder.ClearCache();

            editScope.SaveChanges();
        }

        return retVal;
    }

    /// <summary>
    /// Creates the meta card.
    /// </summary>
    /// <param name="ParentClassName">Name of the parent class.</param>
    /// <param name="CardName">Name of the card.</param>
    /// <param name="CardFriendlyName">Name of the card friendly.</param>
    /// <param name="CardPluralName">Name of the card plural.</param>
    /// <returns></returns>
    public static MetaClass CreateCard(string ParentClassName, string CardName, string CardFriendlyName, string CardPluralName)
    {
        string tableName = string.Format("{0}{1}", ClassPrefix, CardName);
        // The parent class is looked up outside the edit scope and passed straight to
        // CreateCardMetaClass with no check for null.
        MetaClass parentMc = DataContext.Current.GetMetaClass(ParentClassName);
        MetaClass retVal = null;

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            retVal = DataContext.Current.MetaModel.CreateCardMetaClass(parentMc, CardName, CardFriendlyName, CardPluralName, tableName);
            retVal.AccessLevel = AccessLevel.Development;

            editScope.SaveChanges();
        }

        return retVal;
    }

    /// <summary>
    /// Creates the meta BusinessFoundation reference.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="attr">The attr.</param>
    /// <param name="FieldName">Name of the field.</param>
    /// <param name="FieldFriendlyName">Name of the field friendly.</param>
    /// <param name="AllowNulls">if set to <c>true</c> [allow nulls].</param>
    /// <returns></returns>
    public static MetaField CreateReference(MetaClass mc, Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection attr, string FieldName, string FieldFriendlyName, bool AllowNulls)
    {
        // The attribute collection must carry "MetaClassName". Its value names the class the new
        // reference points to.
        string refClassName = attr["MetaClassName"].ToString();
        MetaClass refMc = DataContext.Current.GetMetaClass(refClassName);
        MetaField retVal = null;

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            retVal = mc.CreateReference(refMc, FieldName, FieldFriendlyName, AllowNulls);

            editScope.SaveChanges();
        }

        return retVal;
    }

    /// <summary>
    /// Creates the reference.
    /// </summary>
    /// <param name="primaryClassName">Name of the primary class.</param>
    /// <param name="relatedClassName">Name of the related class.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="fieldFriendlyName">Name of the field friendly.</param>
    /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
    /// <param name="sectionName">Name of the section.</param>
    /// <param name="displayText">The display text.</param>
    /// <param name="displayOrder">The display order.</param>
    /// <returns></returns>
    public static MetaField CreateReference(string primaryClassName, string relatedClassName, string fieldName, string fieldFriendlyName, bool allowNulls, string sectionName, string displayText, string displayOrder)
    {
        // Note the direction: the reference field is created on relatedClass and points at
        // primaryClass.
        MetaClass relatedClass = DataContext.Current.GetMetaClass(relatedClassName);
        MetaClass primaryClass = DataContext.Current.GetMetaClass(primaryClassName);
        MetaField retVal = null;

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            retVal = relatedClass.CreateReference(primaryClass, fieldName, fieldFriendlyName, allowNulls);
            retVal.AccessLevel = AccessLevel.Development;

            // With no section name the reference gets no Ref_Display* attributes, and the form
            // cache is left alone.
            if (!string.IsNullOrEmpty(sectionName))
            {
                retVal.Attributes.Add("Ref_DisplayBlock", sectionName);
                retVal.Attributes.Add("Ref_DisplayText", displayText);
                retVal.Attributes.Add("Ref_DisplayOrder", displayOrder);

                XmlBuilder.ClearCache();
            }

            editScope.SaveChanges();
        }

        return retVal;
    }

    /// <summary>
    /// Creates the referenced field.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="attr">The attr.</param>
    /// <param name="FieldName">Name of the field.</param>
    /// <param name="FieldFriendlyName">Name of the field friendly.</param>
    /// <returns></returns>
    public static MetaField CreateReferencedField(MetaClass mc, Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection attr, string FieldName, string FieldFriendlyName)
    {
        MetaField retVal = null;

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            // The attribute collection must carry "RefName", "MetaClassName" and "MetaFieldName".
            // Each is read with ToString(), so a missing key fails here.
            retVal = mc.CreateReferencedField(attr["RefName"].ToString(), attr["MetaClassName"].ToString(), attr["MetaFieldName"].ToString(), FieldName, FieldFriendlyName);
            retVal.AccessLevel = AccessLevel.Development;

            editScope.SaveChanges();
        }

        return retVal;
    }

    /// <summary>
    /// Creates the back reference.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="attr">The attr.</param>
    /// <param name="FieldName">Name of the field.</param>
    /// <param name="FieldFriendlyName">Name of the field friendly.</param>
    /// <returns></returns>
    public static MetaField CreateBackReference(MetaClass mc, Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection attr, string FieldName, string FieldFriendlyName)
    {
        MetaField retVal = null;

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            // The attribute collection must carry "MetaClassName" and "MetaFieldName".
            retVal = mc.CreateBackReference(attr["MetaClassName"].ToString(), attr["MetaFieldName"].ToString(), FieldName, FieldFriendlyName);
            retVal.AccessLevel = AccessLevel.Development;

            editScope.SaveChanges();
        }

        return retVal;
    }

	#endregion

	#region field methods

    /// <summary>
    /// Creates the meta field.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="attr">The attr.</param>
    /// <param name="FieldName">Name of the field.</param>
    /// <param name="FieldFriendlyName">Name of the field friendly.</param>
    /// <param name="TypeName">Name of the type.</param>
    /// <param name="IsNullable">if set to <c>true</c> [is nullable].</param>
    /// <param name="DefaultValue">The default value.</param>
    /// <returns></returns>
    public static MetaField CreateMetaField(MetaClass mc, Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection attr, string FieldName, string FieldFriendlyName
        , string TypeName, bool IsNullable, string DefaultValue)
    {
        MetaField retVal = null;

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            retVal = mc.CreateMetaField(FieldName, FieldFriendlyName, TypeName, IsNullable, DefaultValue, attr);
            // Fields created here get AccessLevel.Customization, unlike the Development level used
            // for classes, bridges and references in this class.
            retVal.AccessLevel = AccessLevel.Customization;

            editScope.SaveChanges();
        }

        return retVal;
    }

	#endregion

	#region Update methods
    /// <summary>
    /// Updates the meta class.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="classFriendlyName">Name of the class friendly.</param>
    /// <param name="classPluralName">Name of the class plural.</param>
    /// <param name="fieldFriendlyName">Name of the field friendly.</param>
    public static void UpdateMetaClass(MetaClass mc, string classFriendlyName, string classPluralName, string fieldFriendlyName)
    {
        // The title field is resolved before the edit scope opens. GetTitleField looks it up by
        // mc.TitleFieldName.
        MetaField titleField = GetTitleField(mc);
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            mc.FriendlyName = classFriendlyName;
            mc.PluralName = classPluralName;
            titleField.FriendlyName = fieldFriendlyName;

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Updates the card.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="CardFriendlyName">Name of the card friendly.</param>
    /// <param name="CardPluralName">Name of the card plural.</param>
    public static void UpdateCard(MetaClass mc, string CardFriendlyName, string CardPluralName)
    {
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            mc.FriendlyName = CardFriendlyName;
            mc.PluralName = CardPluralName;

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Updates the meta BusinessFoundation.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="bridgeFriendlyName">Name of the bridge friendly.</param>
    /// <param name="bridgePluralName">Name of the bridge plural.</param>
    /// <param name="field1FriendlyName">Name of the field10 friendly.</param>
    /// <param name="field2FriendlyName">Name of the field2 friendly.</param>
    public static void UpdateBridge(MetaClass mc, string bridgeFriendlyName, string bridgePluralName, string field1FriendlyName, string field2FriendlyName)
    {
        // This overload assumes GetBridgeFields returns at least two fields. Index 0 gets the
        // first friendly name and index 1 the second.
        MetaField[] fs = mc.GetBridgeFields();
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            mc.FriendlyName = bridgeFriendlyName;
            mc.PluralName = bridgePluralName;
            fs[0].FriendlyName = field1FriendlyName;
            fs[1].FriendlyName = field2FriendlyName;

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Updates the meta BusinessFoundation.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="bridgeFriendlyName">Name of the bridge friendly.</param>
    /// <param name="field1Name">Name of the field10.</param>
    /// <param name="field1FriendlyName">Name of the field10 friendly.</param>
    /// <param name="section1Name">Name of the section1.</param>
    /// <param name="displayText1">The display text1.</param>
    /// <param name="displayOrder1">The display order1.</param>
    /// <param name="field2Name">Name of the field2.</param>
    /// <param name="field2FriendlyName">Name of the field2 friendly.</param>
    /// <param name="section2Name">Name of the section2.</param>
    /// <param name="displayText2">The display text2.</param>
    /// <param name="displayOrder2">The display order2.</param>
    public static void UpdateBridge(MetaClass mc, string bridgeFriendlyName
        , string field1Name, string field1FriendlyName
        , string section1Name, string displayText1, string displayOrder1
        , string field2Name, string field2FriendlyName, string section2Name, string displayText2, string displayOrder2)
    {
        // The plural name is set to the friendly name, matching the sectioned CreateBridgeClass
        // overload.
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            mc.FriendlyName = bridgeFriendlyName;
            mc.PluralName = bridgeFriendlyName;

            bool reloadBridgeXml = false;

            MetaField field1 = mc.Fields[field1Name];
            field1.FriendlyName = field1FriendlyName;
            // An empty section means the field is taken off the form. Any leftover display
            // attributes are removed, and the cache is cleared only if something was actually
            // removed.
            if (string.IsNullOrEmpty(section1Name))
            {
                if (field1.Attributes.ContainsKey("Ref_DisplayBlock"))
                {
                    field1.Attributes.Remove("Ref_DisplayBlock");
                    reloadBridgeXml = true;
                }

                if (field1.Attributes.ContainsKey("Ref_DisplayText"))
                {
                    field1.Attributes.Remove("Ref_DisplayText");
                    reloadBridgeXml = true;
                }

                if (field1.Attributes.ContainsKey("Ref_DisplayOrder"))
                {
                    field1.Attributes.Remove("Ref_DisplayOrder");
                    reloadBridgeXml = true;
                }
            }
            else
            {
                // Indexer sets, so existing values are overwritten. A non-empty section always
                // forces a cache clear, even when the values are unchanged.
                field1.Attributes["Ref_DisplayBlock"] = section1Name;
                field1.Attributes["Ref_DisplayText"] = displayText1;
                field1.Attributes["Ref_DisplayOrder"] = displayOrder1;
                reloadBridgeXml = true;
            }

            MetaField field2 = mc.Fields[field2Name];
            field2.FriendlyName = field2FriendlyName;
            if (string.IsNullOrEmpty(section2Name))
            {
                if (field2.Attributes.ContainsKey("Ref_DisplayBlock"))
                {
                    field2.Attributes.Remove("Ref_DisplayBlock");
                    reloadBridgeXml = true;
                }

                if (field2.Attributes.ContainsKey("Ref_DisplayText"))
                {
                    field2.Attributes.Remove("Ref_DisplayText");
                    reloadBridgeXml = true;
                }

                if (field2.Attributes.ContainsKey("Ref_DisplayOrder"))
                {
                    field2.Attributes.Remove("Ref_DisplayOrder");
                    reloadBridgeXml = true;
                }
            }
            else
            {
                field2.Attributes["Ref_DisplayBlock"] = section2Name;
                field2.Attributes["Ref_DisplayText"] = displayText2;
                field2.Attributes["Ref_DisplayOrder"] = displayOrder2;
                reloadBridgeXml = true;
            }

            if (reloadBridgeXml)
                XmlBuilder.ClearCache();

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Updates the meta field.
    /// </summary>
    /// <param name="mf">The mf.</param>
    /// <param name="attr">The attr.</param>
    /// <param name="FieldFriendlyName">Name of the field friendly.</param>
    /// <param name="DefaultValue">The default value.</param>
    public static void UpdateMetaField(MetaField mf, Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection attr, string FieldFriendlyName, string DefaultValue)
    {
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            mf.FriendlyName = FieldFriendlyName;
            mf.DefaultValue = DefaultValue;
            // This replaces every attribute: keys missing from attr are dropped, not kept. Passing
            // an empty collection leaves the field with no attributes.
            mf.Attributes.Clear();
            foreach (string key in attr.GetAllKeys())
            {
                mf.Attributes.Add(key, attr[key]);
            }

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Updates the meta field friendly name.
    /// </summary>
    /// <param name="mf">The mf.</param>
    /// <param name="FieldFriendlyName">Name of the field friendly.</param>
    public static void UpdateMetaFieldFriendlyName(MetaField mf, string FieldFriendlyName)
    {
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            mf.FriendlyName = FieldFriendlyName;

            // if it's TYPE, let's update the enum type too
            if (mf.GetMetaType().McDataType == McDataType.Reference)
            {
                foreach (MetaField existingMf in mf.MetaClass.Fields)
                {
                    if (existingMf.GetOriginalMetaType().McDataType == McDataType.LongInteger)
                    {
                        string refPrimaryKeyName = Mediachase.BusinessFoundation.Data.Meta.Management.MetaClassManager.GetPrimaryKeyName(existingMf.Name);
                        if (refPrimaryKeyName == mf.Name)
                        {
                            existingMf.FriendlyName = FieldFriendlyName;
                            break;
                        }
                    }
                }
            }

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Updates the name of the meta field friendly.
    /// </summary>
    /// <param name="mf">The mf.</param>
    /// <param name="FieldFriendlyName">Name of the field friendly.</param>
    /// <param name="description">The description.</param>
    public static void UpdateMetaFieldFriendlyNameAndDescription(MetaField mf, string FieldFriendlyName, string description)
    {
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            mf.FriendlyName = FieldFriendlyName;

            // if it's TYPE, let's update the enum type too
            if (mf.GetMetaType().McDataType == McDataType.Reference)
            {
                foreach (MetaField existingMf in mf.MetaClass.Fields)
                {
                    if (existingMf.GetOriginalMetaType().McDataType == McDataType.LongInteger)
                    {
                        string refPrimaryKeyName = Mediachase.BusinessFoundation.Data.Meta.Management.MetaClassManager.GetPrimaryKeyName(existingMf.Name);
                        if (refPrimaryKeyName == mf.Name)
                        {
                            existingMf.FriendlyName = FieldFriendlyName;
                            break;
                        }
                    }
                }
            }

            // Empty or null description removes the attribute if it exists. Otherwise the
            // attribute is created or overwritten.
            if (mf.Attributes.ContainsKey(MetaFieldDescriptionAttr))
            {
                if (string.IsNullOrEmpty(description))
                    mf.Attributes.Remove(MetaFieldDescriptionAttr);
                else
                    mf.Attributes[MetaFieldDescriptionAttr] = description;
            }
            else if (!string.IsNullOrEmpty(description))
                mf.Attributes.Add(MetaFieldDescriptionAttr, description);

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Updates the name of the enum friendly.
    /// </summary>
    /// <param name="EnumName">Name of the enum.</param>
    /// <param name="FriendlyName">Name of the friendly.</param>
    public static void UpdateEnumFriendlyName(string EnumName, string FriendlyName)
    {
        MetaFieldType existingMC = GetMetaFieldTypeByName(EnumName);

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            existingMC.FriendlyName = FriendlyName;
            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Updates the identifier
    /// </summary>
    /// <param name="Name">The identifier name like Catalog</param>
    /// <param name="FriendlyName">The identifier to display in interface.</param>
    /// <param name="Type">The type like Catalog</param>
    /// <param name="PeriodType">The period type like None</param>
    /// <param name="IdentifierMask">The identifier mask like {0} - </param>
    /// <param name="MaskDigitLength">The identifier digit length like 5</param>
    public static void UpdateMetaIdentifier(string Name, string FriendlyName, MetaIdentifierType Type, MetaIdentifierPeriodType PeriodType, string IdentifierMask, int MaskDigitLength)
    {
        MetaFieldType existingMC = GetMetaFieldTypeByName(Name);
        // The identifier's attributes are rebuilt from scratch, and ReadOnly is always set to
        // true.
        Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection attrCollection = new Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection();
        attrCollection.Add("Type", Type);
        attrCollection.Add("Mask", IdentifierMask);
        attrCollection.Add("MaskDigitLength", MaskDigitLength);
        attrCollection.Add("PeriodType", PeriodType);
        attrCollection.Add("ReadOnly", true);

        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            existingMC.FriendlyName = FriendlyName;
            // Clear followed by AddRange replaces every attribute, so keys not listed above are
            // lost.
            existingMC.Attributes.Clear();
            existingMC.Attributes.AddRange(attrCollection);
            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Updates the reference.
    /// </summary>
    /// <param name="mf">The mf.</param>
    /// <param name="friendlyName">Name of the friendly.</param>
    /// <param name="sectionName">Name of the section.</param>
    /// <param name="displayText">The display text.</param>
    /// <param name="displayOrder">The display order.</param>
    public static void UpdateReference(MetaField mf, string friendlyName, string sectionName, string displayText, string displayOrder)
    {
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            mf.FriendlyName = friendlyName;

            // if it's TYPE, let's update the enum type too
            foreach (MetaField existingMf in mf.MetaClass.Fields)
            {
                if (existingMf.GetOriginalMetaType().McDataType == McDataType.LongInteger)
                {
                    string refPrimaryKeyName = Mediachase.BusinessFoundation.Data.Meta.Management.MetaClassManager.GetPrimaryKeyName(existingMf.Name);
                    if (refPrimaryKeyName == mf.Name)
                    {
                        existingMf.FriendlyName = friendlyName;
                        break;
                    }
                }
            }

            bool reloadBridgeXml = false;
            if (string.IsNullOrEmpty(sectionName))
            {
                if (mf.Attributes.ContainsKey("Ref_DisplayBlock"))
                {
                    mf.Attributes.Remove("Ref_DisplayBlock");
                    reloadBridgeXml = true;
                }
                if (mf.Attributes.ContainsKey("Ref_DisplayText"))
                {
                    mf.Attributes.Remove("Ref_DisplayText");
                    reloadBridgeXml = true;
                }
                if (mf.Attributes.ContainsKey("Ref_DisplayOrder"))
                {
                    mf.Attributes.Remove("Ref_DisplayOrder");
                    reloadBridgeXml = true;
                }
            }
            else
            {
                mf.Attributes["Ref_DisplayBlock"] = sectionName;
                mf.Attributes["Ref_DisplayText"] = displayText;
                mf.Attributes["Ref_DisplayOrder"] = displayOrder;
                reloadBridgeXml = true;
            }

            if (reloadBridgeXml)
                XmlBuilder.ClearCache();

            editScope.SaveChanges();
        }
    }

	#endregion

	#region delete methods
    /// <summary>
    /// Deletes the bridge.
    /// </summary>
    /// <param name="className">Name of the class.</param>
    public static void DeleteBridge(string className)
    {
        // A bridge that does not exist is ignored. A class that exists but is not a bridge throws
        // ArgumentException.
        MetaClass mc = GetMetaClassByName(className);
        if (mc == null)
            return;

        if (!mc.IsBridge)
            throw new ArgumentException(className + " is not a bridge.");

        MetaField field1 = mc.Fields[mc.Attributes["BridgeRef1Name"].ToString()];
        MetaField field2 = mc.Fields[mc.Attributes["BridgeRef2Name"].ToString()];
        // The display attributes are read before deletion, because they can't be read once the
        // class is gone. The cache is cleared only if either side was on a form.
        if (field1.Attributes.ContainsKey("Ref_DisplayBlock") || field2.Attributes.ContainsKey("Ref_DisplayBlock"))
            XmlBuilder.ClearCache();

        // Runs outside any edit scope that this class opens.
        DataContext.Current.MetaModel.DeleteMetaClass(className);
    }

    /// <summary>
    /// Deletes the meta field.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="fieldName">Name of the field.</param>
    public static void DeleteMetaField(MetaClass mc, string fieldName)
    {
        // A missing field name is a no-op.
        MetaField mf = mc.Fields[fieldName];
        if (mf == null)
            return;

        // References go through DeleteReference so the form cache gets cleared when needed.
        if (mf.IsReference)
        {
            DeleteReference(mc, fieldName);
            return;
        }
        mc.DeleteMetaField(mf);
    }

    /// <summary>
    /// Deletes the reference.
    /// </summary>
    /// <param name="className">Name of the class.</param>
    /// <param name="fieldName">Name of the field.</param>
    public static void DeleteReference(string className, string fieldName)
    {
        // A class name that can't be resolved is a no-op only if GetMetaClass returns null for it.
        // The overload below checks for null.
        DeleteReference(GetMetaClassByName(className), fieldName);
    }

    /// <summary>
    /// Deletes the reference.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="fieldName">Name of the field.</param>
    public static void DeleteReference(MetaClass mc, string fieldName)
    {
        if (mc == null)
            return;

        MetaField mf = mc.Fields[fieldName];
        if (mf == null)
            return;

        // The attribute is checked before the field is deleted, while it can still be read.
        if (mf.Attributes.ContainsKey("Ref_DisplayBlock"))
            XmlBuilder.ClearCache();

        mc.DeleteMetaField(mf);
    }
	#endregion

	#region selectors

    /// <summary>
    /// Gets the enum list.
    /// </summary>
    /// <returns></returns>
    public static MetaFieldType[] GetEnumList()
    {
        return DataContext.Current.MetaModel.GetRegisteredTypes(McDataType.Enum);
    }

    /// <summary>
    /// Gets the identifier list.
    /// </summary>
    /// <returns></returns>
    public static MetaFieldType[] GetIdentifierList()
    {
        return DataContext.Current.MetaModel.GetRegisteredTypes(McDataType.Identity);
    }

    /// <summary>
    /// Gets the type of the meta field.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public static MetaFieldType GetMetaFieldTypeByName(string name)
    {
        // GetEnumByName, GetTypeByName and GetIdentifierByName below do the same lookup, with no
        // check of the type's kind.
        return DataContext.Current.MetaModel.RegisteredTypes[name];
    }

    /// <summary>
    /// Gets the enum by name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public static MetaFieldType GetEnumByName(string name)
    {
        return DataContext.Current.MetaModel.RegisteredTypes[name];
    }

    /// <summary>
    /// Gets the type by name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public static MetaFieldType GetTypeByName(string name)
    {
        return DataContext.Current.MetaModel.RegisteredTypes[name];
    }

    /// <summary>
    /// Gets the identifier by name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public static MetaFieldType GetIdentifierByName(string name)
    {
        return DataContext.Current.MetaModel.RegisteredTypes[name];
    }

    /// <summary>
    /// Gets the attribute value.
    /// </summary>
    /// <param name="mf">The mf.</param>
    /// <param name="McDataTypeAttributeValue">The meta data type attribute value.</param>
    /// <returns></returns>
    public static object GetAttributeValue(MetaField mf, string McDataTypeAttributeValue)
    {
        return mf.Attributes[McDataTypeAttributeValue];
    }

    /// <summary>
    /// Gets the class list.
    /// </summary>
    /// <returns></returns>
    public static MetaClass[] GetMetaClassesSupportedCards()
    {
        return DataContext.Current.MetaModel.GetMetaClassSupportedCard();
    }

    /// <summary>
    /// Resolves the name of the meta class by.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public static MetaClass ResolveMetaClassByNameOrCardName(string name)
    {
        MetaClass mc = DataContext.Current.GetMetaClass(name);
        // Dereferenced without a null check, so a name that resolves to nothing fails here. A card
        // name resolves to the class that owns the card.
        if (mc.IsCard)
        {
            return mc.CardOwner;
        }
        return mc;
    }

    /// <summary>
    /// Gets the meta class by name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public static MetaClass GetMetaClassByName(string name)
    {
        return DataContext.Current.GetMetaClass(name);
    }

    /// <summary>
    /// Gets the name of the meta field by.
    /// </summary>
    /// <param name="className">Name of the class.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns></returns>
    public static MetaField GetMetaFieldByName(string className, string fieldName)
    {
        return GetMetaFieldByName(GetMetaClassByName(className), fieldName);
    }

    /// <summary>
    /// Gets the name of the meta field by.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns></returns>
    public static MetaField GetMetaFieldByName(MetaClass mc, string fieldName)
    {
        return mc.Fields[fieldName];
    }

    /// <summary>
    /// Gets the title field.
    /// </summary>
    /// <returns></returns>
    public static MetaField GetTitleField(MetaClass mc)
    {
        return mc.Fields[mc.TitleFieldName];
    }

    /// <summary>
    /// Gets the owner class.
    /// </summary>
    /// <returns></returns>
    public static MetaClass GetOwnerClass(MetaClass mc)
    {
        MetaClass retVal = null;
        // Returns null when the class has no "OwnerMetaClass" attribute.
        if (mc.Attributes.ContainsKey("OwnerMetaClass"))
        {
            string ownerMetaClassName = mc.Attributes["OwnerMetaClass"].ToString();
            retVal = DataContext.Current.GetMetaClass(ownerMetaClassName);
        }

        return retVal;
    }

    /// <summary>
    /// Gets the field formats by type.
    /// </summary>
    /// <param name="TypeName">Name of the type.</param>
    /// <returns></returns>
    public static MetaFieldType[] GetFieldFormatsByType(string TypeName)
    {
        // TypeName must be the exact, case-sensitive name of a McDataType member. Otherwise
        // Enum.Parse throws ArgumentException.
        return DataContext.Current.MetaModel.GetRegisteredTypes((McDataType)Enum.Parse(typeof(McDataType), TypeName));
    }
	#endregion

	#region misc
    /// <summary>
    /// Makes the fields system. (Locks them up)
    /// </summary>
    /// <param name="mc">The mc.</param>
    public static void MakeFieldsSystem(MetaClass mc)
    {
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            // Every field of the class, title field included, is raised to System, all in one
            // saved scope.
            foreach (MetaField p in mc.Fields)
            {
                if (p.AccessLevel != AccessLevel.System)
                {
                    p.AccessLevel = AccessLevel.System;
                }
            }

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Adds the class attribute.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="attrName">Name of the attr.</param>
    /// <param name="attrValue">The attr value.</param>
    public static void AddClassAttribute(MetaClass mc, string attrName, object attrValue)
    {
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            if (mc.Attributes.ContainsKey(attrName))
                mc.Attributes[attrName] = attrValue;
            else
                mc.Attributes.Add(attrName, attrValue);

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Removes the class attribute.
    /// </summary>
    /// <param name="mc">The mc.</param>
    /// <param name="attrName">Name of the attr.</param>
    public static void RemoveClassAttribute(MetaClass mc, string attrName)
    {
        using (MetaClassManagerEditScope editScope = Mediachase.BusinessFoundation.Data.DataContext.Current.MetaModel.BeginEdit())
        {
            if (mc.Attributes.ContainsKey(attrName))
                mc.Attributes.Remove(attrName);

            editScope.SaveChanges();
        }
    }

    /// <summary>
    /// Determines whether [is field sortable] [the specified field].
    /// </summary>
    /// <param name="field">The field.</param>
    /// <returns>
    /// 	<c>true</c> if [is field sortable] [the specified field]; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsSortable(MetaField field)
    {
        // Binary fields can't be sorted, and neither can LongString fields that carry a "LongText"
        // attribute. Every other type counts as sortable.
        if (field.GetMetaType().McDataType == McDataType.Binary)
            return false;

        if (field.GetMetaType().McDataType == McDataType.LongString && field.Attributes.ContainsKey("LongText"))
            return false;

        return true;
    }

    /// <summary>
    /// Creates the default view profile.
    /// </summary>
    /// <param name="metaClassName">Name of the meta class.</param>
    /// <param name="fieldName">Name of the field.</param>
    private static void CreateDefaultViewProfile(string metaClassName, string fieldName)
    {
        // Builds the system list view for a new class, with one 200px column showing the title
        // field.
        Mediachase.BusinessFoundation.Core.ListViewProfile viewProfile = new Mediachase.BusinessFoundation.Core.ListViewProfile();
        // Each call makes a fresh GUID id, so calling this again for the same class does not reuse
        // an earlier id.
        viewProfile.Id = Guid.NewGuid().ToString();
        // A resource key rather than literal text, to be resolved at display time.
        viewProfile.Name = "{GlobalMetaInfo:GeneralView}";
        viewProfile.IsSystem = true;
        viewProfile.IsPublic = true;
        viewProfile.FieldSet.Add(fieldName);
        viewProfile.ColumnsUI.Add(new Mediachase.BusinessFoundation.Core.ColumnProperties(fieldName, "200px", string.Empty));
        // Saved under the "EntityList" place name for the contact of the current principal.
        Mediachase.BusinessFoundation.Core.ListViewProfile.SaveSystemProfile(metaClassName, "EntityList", Mediachase.Commerce.Security.PrincipalExtensions.GetContactId(EPiServer.Security.PrincipalInfo.CurrentPrincipal), viewProfile);
    }
	#endregion
}
}
