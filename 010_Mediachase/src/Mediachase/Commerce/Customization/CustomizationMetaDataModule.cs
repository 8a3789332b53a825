using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Internal;

namespace Mediachase.Commerce.Customization
{
    /// <summary>
    /// Installs the business-foundation classes that keep the back office's customizations, when they
    /// are missing: the navigation's customization items with their arguments, and the custom pages.
    /// </summary>
    [ServiceConfiguration(typeof(IInitializationPlugin))]
    internal class CustomizationMetaDataModule : IInitializationPlugin
    {
        /// <summary>The argument's name field of <see cref="CustomizationItemArgumentEntity"/>.</summary>
        public const string FieldArgumentName = "Name";

        /// <summary>The reference from an argument to its item.</summary>
        public const string FieldArgumentItem = "CustomizationItem";

        public int SortOrder
        {
            get { return 200; }
        }

        public void Execute(BusinessContext context)
        {
            MetaClassManager model = DataContext.Current.MetaModel;
            if (model.MetaClasses[CustomizationItemEntity.ClassName] != null
                && model.MetaClasses[CustomizationItemArgumentEntity.ClassName] != null
                && model.MetaClasses[CustomPageEntity.ClassName] != null)
                return;

            using (MetaClassManagerEditScope scope = model.BeginEdit())
            {
                if (model.MetaClasses[CustomizationItemEntity.ClassName] == null)
                {
                    MetaClass item = model.CreateMetaClass(CustomizationItemEntity.ClassName, "Customization Item", "Customization Items", "cls_CustomizationItem", PrimaryKeyIdValueType.Integer);
                    using (MetaFieldBuilder builder = new MetaFieldBuilder(item))
                    {
                        item.TitleFieldName = CustomizationItemEntity.FieldXmlFullId;
                        builder.CreateText(CustomizationItemEntity.FieldXmlFullId, "Xml Full Id", false, 1024, false);
                        builder.CreateInteger(CustomizationItemEntity.FieldCommandType, "Command Type", false, 0);
                        builder.CreateFile(CustomizationItemEntity.FieldIcon, "Icon", true, string.Empty);
                        builder.SaveChanges();
                    }
                }
                if (model.MetaClasses[CustomizationItemArgumentEntity.ClassName] == null)
                {
                    MetaClass argument = model.CreateMetaClass(CustomizationItemArgumentEntity.ClassName, "Customization Item Argument", "Customization Item Arguments", "cls_CustomizationItemArgument", PrimaryKeyIdValueType.Integer);
                    using (MetaFieldBuilder builder = new MetaFieldBuilder(argument))
                    {
                        argument.TitleFieldName = FieldArgumentName;
                        builder.CreateText(FieldArgumentName, "Name", false, 100, false);
                        builder.CreateLongText(CustomizationItemArgumentEntity.FieldValue, "Value", true);
                        builder.CreateReference(FieldArgumentItem, "Customization Item", false, CustomizationItemEntity.ClassName, true);
                        builder.SaveChanges();
                    }
                }
                if (model.MetaClasses[CustomPageEntity.ClassName] == null)
                {
                    MetaClass page = model.CreateMetaClass(CustomPageEntity.ClassName, "Custom Page", "Custom Pages", "cls_CustomPage", PrimaryKeyIdValueType.Integer);
                    using (MetaFieldBuilder builder = new MetaFieldBuilder(page))
                    {
                        page.TitleFieldName = CustomPageEntity.FieldTitle;
                        builder.CreateText(CustomPageEntity.FieldTitle, "Title", false, 255, false);
                        builder.CreateLongText(CustomPageEntity.FieldDescription, "Description", true);
                        builder.CreateLongText(CustomPageEntity.FieldJsonData, "Json Data", true);
                        builder.CreateLongText(CustomPageEntity.FieldPropertyJsonData, "Property Json Data", true);
                        builder.CreateGuid(CustomPageEntity.FieldTemplateId, "Template Id", false);
                        builder.CreateGuid(CustomPageEntity.FieldUid, "Uid", false);
                        builder.CreateGuid(CustomPageEntity.FieldUserId, "User Id", true);
                        builder.CreateDateTime(CustomPageEntity.FieldCreated, "Created", false, false);
                        builder.CreateDateTime(CustomPageEntity.FieldModified, "Modified", false, false);
                        builder.CreateGuid(CustomPageEntity.FieldCreatorId, "Creator Id", false);
                        builder.CreateGuid(CustomPageEntity.FieldModifierId, "Modifier Id", false);
                        builder.SaveChanges();
                    }
                }
                scope.SaveChanges();
            }
        }
    }
}
