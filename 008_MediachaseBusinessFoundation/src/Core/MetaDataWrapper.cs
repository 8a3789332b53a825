/*
 * Wraps DataContext.Current.MetaModel in static helpers that create, update, delete and look up
 * meta classes, cards, bridges, references, fields and registered field types. Most writes open a
 * MetaClassManagerEditScope, change the classes and fields inside it and call SaveChanges as the
 * last step; CreateMetaClass uses a transaction and Commit instead. Reference display settings are
 * kept as three field attributes, Ref_DisplayBlock, Ref_DisplayText and Ref_DisplayOrder, and code
 * that writes or removes them also calls XmlBuilder.ClearCache. Full class names are built by
 * putting ClassPrefix before the short name. The only state the methods share is
 * DataContext.Current.
 */
using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Core
{
	public class MetaDataWrapper
	{
		/// <summary>
		/// Put before a short class name to form the full class name passed to the meta model, e.g.
		/// "Task" becomes "cls_Task".
		/// </summary>
		public const string ClassPrefix = "cls_";
		/// <summary>
		/// Class attribute key under which CreateMetaClass stores the OwnerTypes value it is given.
		/// </summary>
		public const string OwnerTypeAttr = "OwnerType";
		/// <summary>
		/// CreateMetaClass uses this value as both the name and the friendly name of the card
		/// field.
		/// </summary>
		public const string CardFieldName = "Card";
		public const string CardFieldFriendlyName = "Card";
		public const string BridgeField1Name = "Field1";
		public const string BridgeField2Name = "Field2";

		#region CreateMetaClass
		/// <summary>
		/// Creates the class, its optional card field, the OwnerType attribute and the title text
		/// field in one transaction, and returns the new class after the commit.
		/// </summary>
		public static MetaClass CreateMetaClass(string ClassName, string ClassFriendlyName, string ClassPluralName, OwnerTypes OwnerType, bool SupportsCards, string FieldName, string FieldFriendlyName, int FieldMaxLen)
		{
			MetaClass mc = null;
			// Commit is the last statement in the block, so it runs only if every step before it
			// succeeded.
			using (TransactionScope transaction = DataContext.Current.BeginTransaction())
			{
				// Create full class name
				string FullClassName = String.Format("{0}{1}", MetaDataWrapper.ClassPrefix, ClassName);

				// Create new MetaClass
				mc = DataContext.Current.MetaModel.CreateMetaClass(ClassName, ClassFriendlyName, FullClassName);
				// The title names FieldName before that field exists; the field is created further
				// down in the same transaction.
				mc.TitleFieldName = FieldName;
				mc.PluralName = ClassPluralName;

				// Create base fields
				if (SupportsCards == true)
					mc.CreateCardField(MetaDataWrapper.CardFieldName, MetaDataWrapper.CardFieldName, true);

				mc.Attributes.Add(MetaDataWrapper.OwnerTypeAttr, OwnerType);

				// The title field is a non-nullable Text field whose default is the literal "''"
				// and whose MaxLength comes from FieldMaxLen, e.g. 255.
				AttributeCollection attr = new AttributeCollection();
				attr.Add("MaxLength", FieldMaxLen);
				mc.CreateMetaField(FieldName, FieldFriendlyName, "Text", false, "''", attr);

				transaction.Commit();
			}

			return mc;
		}

		/// <summary>
		/// Creates the bridge directly, with no edit scope and no display attributes; the bridge
		/// gets its own plural name.
		/// </summary>
		public static MetaClass CreateBridgeClass(string BridgeName, string BridgeFriendlyName, string BridgePluralName, string Class1Name, string Field1Name, string Field1FriendlyName, string Class2Name, string Field2Name, string Field2FriendlyName)
		{
			// Create full class name
			string FullClassName = MetaDataWrapper.ClassPrefix + BridgeName;
			return DataContext.Current.MetaModel.CreateBridgeMetaClass(BridgeName, BridgeFriendlyName, BridgePluralName, FullClassName, Class1Name, Field1Name, Field1FriendlyName, false, Class2Name, Field2Name, Field2FriendlyName, false);
		}

		/// <summary>
		/// Creates the bridge inside an edit scope and uses bridgeFriendlyName as the plural name
		/// too. For each side whose section name is non-empty, it writes the three display
		/// attributes on that side's reference field.
		/// </summary>
		public static MetaClass CreateBridgeClass(string bridgeName, string bridgeFriendlyName, 
			string class1Name, string field1Name, string field1FriendlyName, string section1Name, string displayText1, string displayOrder1, 
			string class2Name, string field2Name, string field2FriendlyName, string section2Name, string displayText2, string displayOrder2)
		{
			string fullClassName = ClassPrefix + bridgeName;

			MetaClass mc = null;

			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{

				mc = DataContext.Current.MetaModel.CreateBridgeMetaClass(bridgeName, bridgeFriendlyName, bridgeFriendlyName,
					fullClassName, class1Name, field1Name, field1FriendlyName, false, false, class2Name, field2Name, field2FriendlyName, false, false);

				bool clearCache = false;
				if (!String.IsNullOrEmpty(section1Name))
				{
					// Apply settings for reference 1
					MetaField mf1 = mc.Fields[mc.Attributes["BridgeRef1Name"].ToString()];
					// The reference field is found through the class attribute BridgeRef1Name,
					// which is read from the new class, not through field1Name.
					mf1.Attributes.Add("Ref_DisplayBlock", section1Name);
					mf1.Attributes.Add("Ref_DisplayText", displayText1);
					mf1.Attributes.Add("Ref_DisplayOrder", displayOrder1);
					clearCache = true;
				}

				if (!String.IsNullOrEmpty(section2Name))
				{
					// Apply settings for reference 2
					MetaField mf2 = mc.Fields[mc.Attributes["BridgeRef2Name"].ToString()];
					mf2.Attributes.Add("Ref_DisplayBlock", section2Name);
					mf2.Attributes.Add("Ref_DisplayText", displayText2);
					mf2.Attributes.Add("Ref_DisplayOrder", displayOrder2);
					clearCache = true;
				}

				// The cache is cleared at most once, even when both sides got display settings.
				if (clearCache)
					XmlBuilder.ClearCache();

				// SaveChanges comes after every attribute change, so the class and its display
				// settings are saved together.
				editScope.SaveChanges();
			}

			return mc;
		}

		/// <summary>
		/// Creates the card.
		/// </summary>
		/// <param name="ParentClassName">Name of the parent class.</param>
		/// <param name="CardName">Name of the card.</param>
		/// <param name="CardFriendlyName">Name of the card friendly.</param>
		/// <param name="CardPluralName">Name of the card plural.</param>
		/// <returns></returns>
		public static MetaClass CreateCard(string ParentClassName, string CardName, string CardFriendlyName, string CardPluralName)
		{
			// Create full class name
			string FullCardClassName = String.Format("{0}{1}", MetaDataWrapper.ClassPrefix, CardName);

			// The parent is looked up by its name as given; only the card's own name gets the
			// class prefix.
			MetaClass mcParent = DataContext.Current.GetMetaClass(ParentClassName);
			return DataContext.Current.MetaModel.CreateCardMetaClass(mcParent, CardName, CardFriendlyName, CardPluralName, FullCardClassName);
		}

		/// <summary>
		/// Reads only the "MetaClassName" entry of attr, which must name the foreign class, and
		/// creates the reference on mc.
		/// </summary>
		public static MetaField CreateReference(MetaClass mc, AttributeCollection attr, string FieldName, string FieldFriendlyName, bool AllowNulls)
		{
			// Get ForeignTable
			MetaClass mcForeign = DataContext.Current.GetMetaClass(attr["MetaClassName"].ToString());

			// Create Field
			return mc.CreateReference(mcForeign, FieldName, FieldFriendlyName, AllowNulls);
		}

		/// <summary>
		/// Creates the reference field on the related class, pointing at the primary class, so the
		/// new field belongs to relatedClassName. Display attributes and a cache clear happen only
		/// when sectionName is non-empty.
		/// </summary>
		public static MetaField CreateReference(string primaryClassName, string relatedClassName, string fieldName, string fieldFriendlyName, bool allowNulls, string sectionName, string displayText, string displayOrder)
		{
			// Get ForeignTable
			MetaClass mcForeign = DataContext.Current.GetMetaClass(relatedClassName);
			MetaClass mcPrimary = DataContext.Current.GetMetaClass(primaryClassName);

			// Create Field
			MetaField mf = null;
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				mf = mcForeign.CreateReference(mcPrimary, fieldName, fieldFriendlyName, allowNulls);

				if (!String.IsNullOrEmpty(sectionName))
				{
					mf.Attributes.Add("Ref_DisplayBlock", sectionName);
					mf.Attributes.Add("Ref_DisplayText", displayText);
					mf.Attributes.Add("Ref_DisplayOrder", displayOrder);
					XmlBuilder.ClearCache();
				}

				editScope.SaveChanges();
			}

			return mf;
		}

		public static MetaField CreateReferencedField(MetaClass mc, AttributeCollection attr, string FieldName, string FieldFriendlyName)
		{
			// attr must hold "RefName", "MetaClassName" and "MetaFieldName"; a missing key fails
			// before anything is created.
			return mc.CreateReferencedField(attr["RefName"].ToString(), attr["MetaClassName"].ToString(), attr["MetaFieldName"].ToString(), FieldName, FieldFriendlyName);
		}

		public static MetaField CreateBackReference(MetaClass mc, AttributeCollection attr, string FieldName, string FieldFriendlyName)
		{
			// attr must hold "MetaClassName" and "MetaFieldName", which name the class and field
			// that the back reference follows.
			return mc.CreateBackReference(attr["MetaClassName"].ToString(), attr["MetaFieldName"].ToString(), FieldName, FieldFriendlyName);
		}

		public static MetaField CreateMetaField(MetaClass mc, AttributeCollection attr, string FieldName, string FieldFriendlyName, string TypeName, bool IsNullable, string DefaultValue)
		{
			// Passes attr through as the field's attribute collection, without copying or checking
			// it.
			return mc.CreateMetaField(FieldName, FieldFriendlyName, TypeName, IsNullable, DefaultValue, attr);
		}
		#endregion

		#region UpdateMetaClass
		public static void UpdateMetaClass(MetaClass mc, string ClassFriendlyName, string ClassPluralName, string FieldFriendlyName)
		{
			// The title field is looked up through TitleFieldName before the edit scope opens; its
			// friendly name is then changed with the class names.
			MetaField mf = GetTitleField(mc);
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				mc.FriendlyName = ClassFriendlyName;
				mc.PluralName = ClassPluralName;
				mf.FriendlyName = FieldFriendlyName;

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
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				mc.FriendlyName = CardFriendlyName;
				mc.PluralName = CardPluralName;
				editScope.SaveChanges();
			}
		}

		/// <summary>
		/// Renames the bridge and its two reference fields by position: GetBridgeFields()[0] gets
		/// field1FriendlyName and [1] gets field2FriendlyName, so the array needs at least two
		/// entries.
		/// </summary>
		public static void UpdateBridge(MetaClass mc, string bridgeFriendlyName, string bridgePluralName, string field1FriendlyName, string field2FriendlyName)
		{
			MetaField[] BridgeFields = mc.GetBridgeFields();

			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				mc.FriendlyName = bridgeFriendlyName;
				mc.PluralName = bridgePluralName;
				BridgeFields[0].FriendlyName = field1FriendlyName;
				BridgeFields[1].FriendlyName = field2FriendlyName;

				editScope.SaveChanges();
			}
		}

		/// <summary>
		/// Addresses both reference fields by name and sets the plural name equal to the friendly
		/// name. For each field, an empty section name removes any display attributes that exist,
		/// and a non-empty one overwrites all three.
		/// </summary>
		public static void UpdateBridge(MetaClass mc, string bridgeFriendlyName, 
			string field1Name, string field1FriendlyName, string section1Name, string displayText1, string displayOrder1,
			string field2Name, string field2FriendlyName, string section2Name, string displayText2, string displayOrder2)
		{
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				bool flush = false;

				mc.FriendlyName = bridgeFriendlyName;
				mc.PluralName = bridgeFriendlyName;

				// Apply to field1
				MetaField mf1 = mc.Fields[field1Name];
				mf1.FriendlyName = field1FriendlyName;
				if (String.IsNullOrEmpty(section1Name))
				{
					// Each attribute is removed only if it exists, and flush is set only when
					// something was actually removed, so a bridge without display settings does
					// not clear the cache.
					if (mf1.Attributes.ContainsKey("Ref_DisplayBlock"))
					{
						mf1.Attributes.Remove("Ref_DisplayBlock");
						flush = true;
					}
					if (mf1.Attributes.ContainsKey("Ref_DisplayText"))
					{
						mf1.Attributes.Remove("Ref_DisplayText");
						flush = true;
					}
					if (mf1.Attributes.ContainsKey("Ref_DisplayOrder"))
					{
						mf1.Attributes.Remove("Ref_DisplayOrder");
						flush = true;
					}
				}
				else
				{
					// Indexer assignment replaces existing values as well as adding missing ones.
					mf1.Attributes["Ref_DisplayBlock"] = section1Name;
					mf1.Attributes["Ref_DisplayText"] = displayText1;
					mf1.Attributes["Ref_DisplayOrder"] = displayOrder1;
					flush = true;
				}

				// Apply to field2
				MetaField mf2 = mc.Fields[field2Name];
				mf2.FriendlyName = field2FriendlyName;
				if (String.IsNullOrEmpty(section2Name))
				{
					if (mf2.Attributes.ContainsKey("Ref_DisplayBlock"))
					{
						mf2.Attributes.Remove("Ref_DisplayBlock");
						flush = true;
					}
					if (mf2.Attributes.ContainsKey("Ref_DisplayText"))
					{
						mf2.Attributes.Remove("Ref_DisplayText");
						flush = true;
					}
					if (mf2.Attributes.ContainsKey("Ref_DisplayOrder"))
					{
						mf2.Attributes.Remove("Ref_DisplayOrder");
						flush = true;
					}
				}
				else
				{
					mf2.Attributes["Ref_DisplayBlock"] = section2Name;
					mf2.Attributes["Ref_DisplayText"] = displayText2;
					mf2.Attributes["Ref_DisplayOrder"] = displayOrder2;
					flush = true;
				}

				if (flush)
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
		public static void UpdateMetaField(MetaField mf, AttributeCollection attr, string FieldFriendlyName, string DefaultValue)
		{
			// Replaces the field's attributes as a whole: every existing attribute is dropped and
			// each key in attr is copied in, so any attribute missing from attr is lost.
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				mf.FriendlyName = FieldFriendlyName;
				mf.DefaultValue = DefaultValue;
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
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				mf.FriendlyName = FieldFriendlyName;

				// For a reference field, the PrimaryKeyId field on the same class whose name maps
				// to this reference through GetPrimaryKeyName gets the same friendly name; the
				// loop stops at the first match.
				if (mf.GetMetaType().McDataType == McDataType.Reference)
				{
					foreach (MetaField p_mf in mf.MetaClass.Fields)
					{
						if (p_mf.GetOriginalMetaType().McDataType == McDataType.PrimaryKeyId && MetaClassManager.GetPrimaryKeyName(p_mf.Name) == mf.Name)
						{
							p_mf.FriendlyName = FieldFriendlyName;
							break;
						}
					}
				}

				editScope.SaveChanges();
			}
		}
		#endregion

		#region UpdateMetaIdentifier
		public static void UpdateEnumFriendlyName(string EnumName, string FriendlyName)
		{
			// The type is looked up before the edit scope opens; only its friendly name changes.
			MetaFieldType mft = GetMetaFieldTypeByName(EnumName);
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				mft.FriendlyName = FriendlyName;
				editScope.SaveChanges();
			}
		}

		/// <summary>
		/// Update existing Identifier.
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="FriendlyName"></param>
		/// <param name="Type"></param>
		/// <param name="PeriodType"></param>
		/// <param name="IdentifierMask"></param>
		/// <param name="MaskDigitLength"></param>
		public static void UpdateMetaIdentifier(string Name, string FriendlyName, MetaIdentifierType Type, MetaIdentifierPeriodType PeriodType, string IdentifierMask, int MaskDigitLength)
		{
			// Rebuilds the identifier's attributes from scratch: Type, Mask, MaskDigitLength,
			// PeriodType and ReadOnly set to true. Any other attributes on the type are cleared.
			MetaFieldType mft = GetMetaFieldTypeByName(Name);
			AttributeCollection attr = new AttributeCollection();
			attr.Add("Type", Type);
			attr.Add("Mask", IdentifierMask);
			attr.Add("MaskDigitLength", MaskDigitLength);
			attr.Add("PeriodType", PeriodType);
			attr.Add("ReadOnly", true);

			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				mft.FriendlyName = FriendlyName;
				mft.Attributes.Clear();
				mft.Attributes.AddRange(attr);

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
			// Renames the field and its matching PrimaryKeyId field without first checking that mf
			// is a reference, then adds or removes the display attributes as in UpdateBridge.
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				// Update field settings
				mf.FriendlyName = friendlyName;

				// Update realted primary key
				foreach (MetaField p_mf in mf.MetaClass.Fields)
				{
					if (p_mf.GetOriginalMetaType().McDataType == McDataType.PrimaryKeyId && MetaClassManager.GetPrimaryKeyName(p_mf.Name) == mf.Name)
					{
						p_mf.FriendlyName = friendlyName;
						break;
					}
				}

				// Update displaySettings
				bool flush = false;
				// An empty section removes whichever display attributes exist; a non-empty one
				// writes all three and always clears the cache.
				if (String.IsNullOrEmpty(sectionName))
				{
					if (mf.Attributes.ContainsKey("Ref_DisplayBlock"))
					{
						mf.Attributes.Remove("Ref_DisplayBlock");
						flush = true;
					}
					if (mf.Attributes.ContainsKey("Ref_DisplayText"))
					{
						mf.Attributes.Remove("Ref_DisplayText");
						flush = true;
					}
					if (mf.Attributes.ContainsKey("Ref_DisplayOrder"))
					{
						mf.Attributes.Remove("Ref_DisplayOrder");
						flush = true;
					}
				}
				else
				{
					mf.Attributes["Ref_DisplayBlock"] = sectionName;
					mf.Attributes["Ref_DisplayText"] = displayText;
					mf.Attributes["Ref_DisplayOrder"] = displayOrder;
					flush = true;
				}

				if (flush)
					XmlBuilder.ClearCache();

				editScope.SaveChanges();
			}
		}
		#endregion

		#region Delete
		/// <summary>
		/// Returns quietly when the class is not found and throws for a class that is not a bridge.
		/// </summary>
		public static void DeleteBridge(string className)
		{
			MetaClass mc = GetMetaClassByName(className);
			if (mc == null)
				return;
			if (!mc.IsBridge)
				throw new ArgumentException(className + " is not a bridge.");

			// Both reference fields are read before the class is deleted, because the
			// display-block check needs the class's fields.
			MetaField mf1 = mc.Fields[mc.Attributes["BridgeRef1Name"].ToString()];
			MetaField mf2 = mc.Fields[mc.Attributes["BridgeRef2Name"].ToString()];
			if (mf1.Attributes.ContainsKey("Ref_DisplayBlock") || mf2.Attributes.ContainsKey("Ref_DisplayBlock"))
				XmlBuilder.ClearCache();

			DataContext.Current.MetaModel.DeleteMetaClass(className);
		}

		/// <summary>
		/// Does nothing for an unknown field name; references go through DeleteReference so the
		/// display-block check and cache clear still happen.
		/// </summary>
		public static void DeleteMetaField(MetaClass mc, string fieldName)
		{
			MetaField mf = mc.Fields[fieldName];
			if (mf == null)
				return;

			if (mf.IsReference)
			{
				DeleteReference(mc, fieldName);
				return;
			}

			mc.DeleteMetaField(mf);
		}

		public static void DeleteReference(string className, string fieldName)
		{
			DeleteReference(GetMetaClassByName(className), fieldName);
		}

		/// <summary>
		/// A null class or unknown field is a no-op; the cache is cleared only when the field had a
		/// display block.
		/// </summary>
		public static void DeleteReference(MetaClass mc, string fieldName)
		{
			if (mc == null)
				return;
			MetaField mf = mc.Fields[fieldName];
			if (mf == null)
				return;

			if (mf.Attributes.ContainsKey("Ref_DisplayBlock"))
				XmlBuilder.ClearCache();

			mc.DeleteMetaField(mf);
		}
		#endregion

		#region Get Meta Fields
		/// <summary>
		/// Returns every registered type whose data type is Enum.
		/// </summary>
		public static MetaFieldType[] GetEnumList()
		{
			return DataContext.Current.MetaModel.GetRegisteredTypes(McDataType.Enum);
		}

		public static MetaFieldType[] GetIdentifierList()
		{
			return DataContext.Current.MetaModel.GetRegisteredTypes(McDataType.Identifier);
		}

		/// <summary>
		/// GetMetaFieldTypeByName, GetEnumByName, GetTypeByName and GetIdentifierByName all do the
		/// same lookup in RegisteredTypes, so none of them checks the kind of type found.
		/// </summary>
		public static MetaFieldType GetMetaFieldTypeByName(string name)
		{
			return DataContext.Current.MetaModel.RegisteredTypes[name];
		}

		public static MetaFieldType GetEnumByName(string name)
		{
			return DataContext.Current.MetaModel.RegisteredTypes[name];
		}

		public static MetaFieldType GetTypeByName(string name)
		{
			return DataContext.Current.MetaModel.RegisteredTypes[name];
		}

		public static MetaFieldType GetIdentifierByName(string name)
		{
			return DataContext.Current.MetaModel.RegisteredTypes[name];
		}

		public static object GetAttributeValue(MetaField mf, string McDataTypeAttributeValue)
		{
			// Returns the raw attribute value by key, with no conversion.
			return mf.Attributes[McDataTypeAttributeValue];
		}
		#endregion

		#region Get Meta Classes
		/// <summary>
		/// Gets the meta classes suported cards.
		/// </summary>
		/// <returns></returns>
		public static MetaClass[] GetMetaClassesSupportedCards()
		{
			return DataContext.Current.MetaModel.GetMetaClassSupportedCard();
		}

		/// <summary>
		/// Resolves the name of the meta class by name or card name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public static MetaClass ResolveMetaClassByNameOrCardName(string name)
		{
			// A card name resolves to its owner class; any other class is returned as it is.
			MetaClass mc = DataContext.Current.GetMetaClass(name);
			if (mc.IsCard)
				return mc.CardOwner;
			return mc;
		}

		public static MetaClass GetMetaClassByName(string name)
		{
			return DataContext.Current.GetMetaClass(name);
		}

		public static MetaField GetMetaFieldByName(string className, string fieldName)
		{
			return MetaDataWrapper.GetMetaFieldByName(GetMetaClassByName(className), fieldName);
		}

		public static MetaField GetMetaFieldByName(MetaClass mc, string fieldName)
		{
			return mc.Fields[fieldName];
		}

		public static MetaField GetTitleField(MetaClass mc)
		{
			return mc.Fields[mc.TitleFieldName];
		}

		/// <summary>
		/// Returns null when the class has no "OwnerMetaClass" attribute; otherwise looks up the
		/// class it names.
		/// </summary>
		public static MetaClass GetOwnerClass(MetaClass mc)
		{
			MetaClass ownerClass = null;
			if (mc.Attributes.ContainsKey("OwnerMetaClass"))
			{
				string ownerClassName = mc.Attributes["OwnerMetaClass"].ToString();
				ownerClass = DataContext.Current.GetMetaClass(ownerClassName);
			}

			return ownerClass;
		}
		#endregion

		public static MetaFieldType[] GetFieldFormatsByType(string TypeName)
		{
			// TypeName must be a McDataType member name as written, e.g. "Enum" gives
			// McDataType.Enum; Enum.Parse throws ArgumentException for any other text.
			return DataContext.Current.MetaModel.GetRegisteredTypes((McDataType)Enum.Parse(typeof(McDataType), TypeName));
		}

		/// <summary>
		/// Deprecated
		/// </summary>
		/// <param name="mc"></param>
		public static void MakeFieldsSystem(MetaClass mc)
		{
			// Edit meta storage
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				// Opens an edit scope and saves it with no changes, so the mc argument plays no
				// part.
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
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				// Overwrites an existing attribute or adds a new one, so calling it twice with the
				// same name leaves one entry.
				if (mc.Attributes.ContainsKey(attrName))
					mc.Attributes[attrName] = attrValue;
				else
					mc.Attributes.Add(attrName, attrValue);

				editScope.SaveChanges();
			}
		}

		public static void RemoveClassAttribute(MetaClass mc, string attrName)
		{
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				// Removing an attribute that does not exist does nothing, but the edit scope is
				// still saved.
				if (mc.Attributes.ContainsKey(attrName))
					mc.Attributes.Remove(attrName);
				editScope.SaveChanges();
			}
		}

		public static bool IsSortable(string fieldName, McMetaViewPreference pref)
		{
			// Only the view's visible fields are searched, so a field that exists but is hidden
			// leads to the exception below.
			foreach (MetaField field in pref.GetVisibleMetaField())
			{
				if (field.Name == fieldName)
					return IsSortable(field);
			}

			throw new ArgumentException(String.Format("Cant find fieldName: {0} /r/n metaView: {1}", fieldName, pref.MetaView.Name));
		}

		public static bool IsSortable(MetaField field)
		{
			// Binary fields are never sortable, and Text fields are not sortable when they have a
			// "LongText" attribute; for example, a plain Text title field is sortable but a
			// long-text description is not. Every other type is sortable.
			if (field.GetMetaType().McDataType == McDataType.Binary)
				return false;

			if (field.GetMetaType().McDataType == McDataType.Text && field.Attributes.ContainsKey("LongText"))
				return false;

			return true;
		}
	}
}
