-- The business-foundation meta model (Meta/Management/SqlSerialization/mcmd_*Row.cs): meta-field types, meta classes,
-- their fields, views, field maps, data sources, modules and enum items, each with the mc_<table>Insert/Update/
-- Select/Delete procedures that DataHelper calls. The tables of the business classes themselves, and their own
-- mc_<table>* procedures, are made at run time by MetaClassManager through Sql/Management/Database.cs.

CREATE TABLE [dbo].[mcmd_MetaFieldType] (
    [MetaFieldTypeId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(50) NULL,
    [FriendlyName] nvarchar(255) NULL,
    [McDataType] int NULL,
    [XSViews] ntext NULL,
    [XSAttributes] ntext NULL,
    [Owner] nvarchar(255) NULL,
    [AccessLevel] int NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldTypeInsert] @MetaFieldTypeId int OUTPUT, @Name nvarchar(50), @FriendlyName nvarchar(255), @McDataType int, @XSViews ntext, @XSAttributes ntext, @Owner nvarchar(255), @AccessLevel int
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_MetaFieldType] ([Name], [FriendlyName], [McDataType], [XSViews], [XSAttributes], [Owner], [AccessLevel])
    VALUES (@Name, @FriendlyName, @McDataType, @XSViews, @XSAttributes, @Owner, @AccessLevel)
    SET @MetaFieldTypeId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldTypeUpdate] @MetaFieldTypeId int, @Name nvarchar(50), @FriendlyName nvarchar(255), @McDataType int, @XSViews ntext, @XSAttributes ntext, @Owner nvarchar(255), @AccessLevel int
AS
    UPDATE [dbo].[mcmd_MetaFieldType] SET [Name] = @Name, [FriendlyName] = @FriendlyName, [McDataType] = @McDataType, [XSViews] = @XSViews, [XSAttributes] = @XSAttributes, [Owner] = @Owner, [AccessLevel] = @AccessLevel
    WHERE [MetaFieldTypeId] = @MetaFieldTypeId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldTypeSelect] @MetaFieldTypeId int
AS
    SELECT [MetaFieldTypeId], [Name], [FriendlyName], [McDataType], [XSViews], [XSAttributes], [Owner], [AccessLevel] FROM [dbo].[mcmd_MetaFieldType] WHERE [MetaFieldTypeId] = @MetaFieldTypeId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldTypeDelete] @MetaFieldTypeId int
AS
    DELETE FROM [dbo].[mcmd_MetaFieldType] WHERE [MetaFieldTypeId] = @MetaFieldTypeId
GO

CREATE TABLE [dbo].[mcmd_MetaClass] (
    [MetaClassId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(50) NULL,
    [FriendlyName] nvarchar(255) NULL,
    [PluralName] nvarchar(255) NULL,
    [TitleFieldName] nvarchar(50) NULL,
    [XSValidators] ntext NULL,
    [XSAttributes] ntext NULL,
    [XSExtensions] ntext NULL,
    [Owner] nvarchar(255) NULL,
    [AccessLevel] int NULL,
    [XSModules] ntext NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaClassInsert] @MetaClassId int OUTPUT, @Name nvarchar(50), @FriendlyName nvarchar(255), @PluralName nvarchar(255), @TitleFieldName nvarchar(50), @XSValidators ntext, @XSAttributes ntext, @XSExtensions ntext, @Owner nvarchar(255), @AccessLevel int, @XSModules ntext
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_MetaClass] ([Name], [FriendlyName], [PluralName], [TitleFieldName], [XSValidators], [XSAttributes], [XSExtensions], [Owner], [AccessLevel], [XSModules])
    VALUES (@Name, @FriendlyName, @PluralName, @TitleFieldName, @XSValidators, @XSAttributes, @XSExtensions, @Owner, @AccessLevel, @XSModules)
    SET @MetaClassId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaClassUpdate] @MetaClassId int, @Name nvarchar(50), @FriendlyName nvarchar(255), @PluralName nvarchar(255), @TitleFieldName nvarchar(50), @XSValidators ntext, @XSAttributes ntext, @XSExtensions ntext, @Owner nvarchar(255), @AccessLevel int, @XSModules ntext
AS
    UPDATE [dbo].[mcmd_MetaClass] SET [Name] = @Name, [FriendlyName] = @FriendlyName, [PluralName] = @PluralName, [TitleFieldName] = @TitleFieldName, [XSValidators] = @XSValidators, [XSAttributes] = @XSAttributes, [XSExtensions] = @XSExtensions, [Owner] = @Owner, [AccessLevel] = @AccessLevel, [XSModules] = @XSModules
    WHERE [MetaClassId] = @MetaClassId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaClassSelect] @MetaClassId int
AS
    SELECT [MetaClassId], [Name], [FriendlyName], [PluralName], [TitleFieldName], [XSValidators], [XSAttributes], [XSExtensions], [Owner], [AccessLevel], [XSModules] FROM [dbo].[mcmd_MetaClass] WHERE [MetaClassId] = @MetaClassId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaClassDelete] @MetaClassId int
AS
    DELETE FROM [dbo].[mcmd_MetaClass] WHERE [MetaClassId] = @MetaClassId
GO

CREATE TABLE [dbo].[mcmd_MetaField] (
    [MetaFieldId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MetaClassId] int NULL,
    [Name] nvarchar(50) NULL,
    [FriendlyName] nvarchar(255) NULL,
    [TypeName] nvarchar(255) NULL,
    [Nullable] bit NULL,
    [ReadOnly] bit NULL,
    [DefaultValue] nvarchar(255) NULL,
    [XSAttributes] ntext NULL,
    [XSDataSource] ntext NULL,
    [Owner] nvarchar(255) NULL,
    [AccessLevel] int NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldInsert] @MetaFieldId int OUTPUT, @MetaClassId int, @Name nvarchar(50), @FriendlyName nvarchar(255), @TypeName nvarchar(255), @Nullable bit, @ReadOnly bit, @DefaultValue nvarchar(255), @XSAttributes ntext, @XSDataSource ntext, @Owner nvarchar(255), @AccessLevel int
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
    VALUES (@MetaClassId, @Name, @FriendlyName, @TypeName, @Nullable, @ReadOnly, @DefaultValue, @XSAttributes, @XSDataSource, @Owner, @AccessLevel)
    SET @MetaFieldId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldUpdate] @MetaFieldId int, @MetaClassId int, @Name nvarchar(50), @FriendlyName nvarchar(255), @TypeName nvarchar(255), @Nullable bit, @ReadOnly bit, @DefaultValue nvarchar(255), @XSAttributes ntext, @XSDataSource ntext, @Owner nvarchar(255), @AccessLevel int
AS
    UPDATE [dbo].[mcmd_MetaField] SET [MetaClassId] = @MetaClassId, [Name] = @Name, [FriendlyName] = @FriendlyName, [TypeName] = @TypeName, [Nullable] = @Nullable, [ReadOnly] = @ReadOnly, [DefaultValue] = @DefaultValue, [XSAttributes] = @XSAttributes, [XSDataSource] = @XSDataSource, [Owner] = @Owner, [AccessLevel] = @AccessLevel
    WHERE [MetaFieldId] = @MetaFieldId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldSelect] @MetaFieldId int
AS
    SELECT [MetaFieldId], [MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel] FROM [dbo].[mcmd_MetaField] WHERE [MetaFieldId] = @MetaFieldId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldDelete] @MetaFieldId int
AS
    DELETE FROM [dbo].[mcmd_MetaField] WHERE [MetaFieldId] = @MetaFieldId
GO

CREATE TABLE [dbo].[mcmd_MetaView] (
    [MetaViewId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MetaClassId] int NULL,
    [Name] nvarchar(50) NULL,
    [FriendlyName] nvarchar(255) NULL,
    [Card] nvarchar(50) NULL,
    [XSAttributes] ntext NULL,
    [XSFilters] ntext NULL,
    [XSSorts] ntext NULL,
    [XSAvailableFields] ntext NULL,
    [Owner] nvarchar(255) NULL,
    [AccessLevel] int NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaViewInsert] @MetaViewId int OUTPUT, @MetaClassId int, @Name nvarchar(50), @FriendlyName nvarchar(255), @Card nvarchar(50), @XSAttributes ntext, @XSFilters ntext, @XSSorts ntext, @XSAvailableFields ntext, @Owner nvarchar(255), @AccessLevel int
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_MetaView] ([MetaClassId], [Name], [FriendlyName], [Card], [XSAttributes], [XSFilters], [XSSorts], [XSAvailableFields], [Owner], [AccessLevel])
    VALUES (@MetaClassId, @Name, @FriendlyName, @Card, @XSAttributes, @XSFilters, @XSSorts, @XSAvailableFields, @Owner, @AccessLevel)
    SET @MetaViewId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaViewUpdate] @MetaViewId int, @MetaClassId int, @Name nvarchar(50), @FriendlyName nvarchar(255), @Card nvarchar(50), @XSAttributes ntext, @XSFilters ntext, @XSSorts ntext, @XSAvailableFields ntext, @Owner nvarchar(255), @AccessLevel int
AS
    UPDATE [dbo].[mcmd_MetaView] SET [MetaClassId] = @MetaClassId, [Name] = @Name, [FriendlyName] = @FriendlyName, [Card] = @Card, [XSAttributes] = @XSAttributes, [XSFilters] = @XSFilters, [XSSorts] = @XSSorts, [XSAvailableFields] = @XSAvailableFields, [Owner] = @Owner, [AccessLevel] = @AccessLevel
    WHERE [MetaViewId] = @MetaViewId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaViewSelect] @MetaViewId int
AS
    SELECT [MetaViewId], [MetaClassId], [Name], [FriendlyName], [Card], [XSAttributes], [XSFilters], [XSSorts], [XSAvailableFields], [Owner], [AccessLevel] FROM [dbo].[mcmd_MetaView] WHERE [MetaViewId] = @MetaViewId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaViewDelete] @MetaViewId int
AS
    DELETE FROM [dbo].[mcmd_MetaView] WHERE [MetaViewId] = @MetaViewId
GO

CREATE TABLE [dbo].[mcmd_MetaFieldMap] (
    [MetaFieldMapId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(50) NULL,
    [SrcMetaClassId] int NULL,
    [DestMetaClassId] int NULL,
    [XSReferences] ntext NULL,
    [XSElements] ntext NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldMapInsert] @MetaFieldMapId int OUTPUT, @Name nvarchar(50), @SrcMetaClassId int, @DestMetaClassId int, @XSReferences ntext, @XSElements ntext
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_MetaFieldMap] ([Name], [SrcMetaClassId], [DestMetaClassId], [XSReferences], [XSElements])
    VALUES (@Name, @SrcMetaClassId, @DestMetaClassId, @XSReferences, @XSElements)
    SET @MetaFieldMapId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldMapUpdate] @MetaFieldMapId int, @Name nvarchar(50), @SrcMetaClassId int, @DestMetaClassId int, @XSReferences ntext, @XSElements ntext
AS
    UPDATE [dbo].[mcmd_MetaFieldMap] SET [Name] = @Name, [SrcMetaClassId] = @SrcMetaClassId, [DestMetaClassId] = @DestMetaClassId, [XSReferences] = @XSReferences, [XSElements] = @XSElements
    WHERE [MetaFieldMapId] = @MetaFieldMapId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldMapSelect] @MetaFieldMapId int
AS
    SELECT [MetaFieldMapId], [Name], [SrcMetaClassId], [DestMetaClassId], [XSReferences], [XSElements] FROM [dbo].[mcmd_MetaFieldMap] WHERE [MetaFieldMapId] = @MetaFieldMapId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFieldMapDelete] @MetaFieldMapId int
AS
    DELETE FROM [dbo].[mcmd_MetaFieldMap] WHERE [MetaFieldMapId] = @MetaFieldMapId
GO

CREATE TABLE [dbo].[mcmd_MetaClassDataSource] (
    [MetaClassDataSourceId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MetaClassId] int NULL,
    [PrimaryTable] nvarchar(255) NULL,
    [XSExtendedTables] ntext NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaClassDataSourceInsert] @MetaClassDataSourceId int OUTPUT, @MetaClassId int, @PrimaryTable nvarchar(255), @XSExtendedTables ntext
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_MetaClassDataSource] ([MetaClassId], [PrimaryTable], [XSExtendedTables])
    VALUES (@MetaClassId, @PrimaryTable, @XSExtendedTables)
    SET @MetaClassDataSourceId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaClassDataSourceUpdate] @MetaClassDataSourceId int, @MetaClassId int, @PrimaryTable nvarchar(255), @XSExtendedTables ntext
AS
    UPDATE [dbo].[mcmd_MetaClassDataSource] SET [MetaClassId] = @MetaClassId, [PrimaryTable] = @PrimaryTable, [XSExtendedTables] = @XSExtendedTables
    WHERE [MetaClassDataSourceId] = @MetaClassDataSourceId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaClassDataSourceSelect] @MetaClassDataSourceId int
AS
    SELECT [MetaClassDataSourceId], [MetaClassId], [PrimaryTable], [XSExtendedTables] FROM [dbo].[mcmd_MetaClassDataSource] WHERE [MetaClassDataSourceId] = @MetaClassDataSourceId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaClassDataSourceDelete] @MetaClassDataSourceId int
AS
    DELETE FROM [dbo].[mcmd_MetaClassDataSource] WHERE [MetaClassDataSourceId] = @MetaClassDataSourceId
GO

CREATE TABLE [dbo].[mcmd_Module] (
    [ModuleId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(50) NULL,
    [XSAttributes] ntext NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_ModuleInsert] @ModuleId int OUTPUT, @Name nvarchar(50), @XSAttributes ntext
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_Module] ([Name], [XSAttributes])
    VALUES (@Name, @XSAttributes)
    SET @ModuleId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_ModuleUpdate] @ModuleId int, @Name nvarchar(50), @XSAttributes ntext
AS
    UPDATE [dbo].[mcmd_Module] SET [Name] = @Name, [XSAttributes] = @XSAttributes
    WHERE [ModuleId] = @ModuleId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_ModuleSelect] @ModuleId int
AS
    SELECT [ModuleId], [Name], [XSAttributes] FROM [dbo].[mcmd_Module] WHERE [ModuleId] = @ModuleId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_ModuleDelete] @ModuleId int
AS
    DELETE FROM [dbo].[mcmd_Module] WHERE [ModuleId] = @ModuleId
GO

CREATE TABLE [dbo].[mcmd_MetaEnum] (
    [MetaEnumId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Id] int NULL,
    [TypeName] nvarchar(255) NULL,
    [FriendlyName] nvarchar(255) NULL,
    [OrderId] int NULL,
    [Owner] nvarchar(255) NULL,
    [AccessLevel] int NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaEnumInsert] @MetaEnumId int OUTPUT, @Id int, @TypeName nvarchar(255), @FriendlyName nvarchar(255), @OrderId int, @Owner nvarchar(255), @AccessLevel int
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_MetaEnum] ([Id], [TypeName], [FriendlyName], [OrderId], [Owner], [AccessLevel])
    VALUES (@Id, @TypeName, @FriendlyName, @OrderId, @Owner, @AccessLevel)
    SET @MetaEnumId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaEnumUpdate] @MetaEnumId int, @Id int, @TypeName nvarchar(255), @FriendlyName nvarchar(255), @OrderId int, @Owner nvarchar(255), @AccessLevel int
AS
    UPDATE [dbo].[mcmd_MetaEnum] SET [Id] = @Id, [TypeName] = @TypeName, [FriendlyName] = @FriendlyName, [OrderId] = @OrderId, [Owner] = @Owner, [AccessLevel] = @AccessLevel
    WHERE [MetaEnumId] = @MetaEnumId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaEnumSelect] @MetaEnumId int
AS
    SELECT [MetaEnumId], [Id], [TypeName], [FriendlyName], [OrderId], [Owner], [AccessLevel] FROM [dbo].[mcmd_MetaEnum] WHERE [MetaEnumId] = @MetaEnumId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaEnumDelete] @MetaEnumId int
AS
    DELETE FROM [dbo].[mcmd_MetaEnum] WHERE [MetaEnumId] = @MetaEnumId
GO

-- The built-in meta-field types that MetaFieldBuilder and the meta classes name (McDataType: Integer 0, DateTime 1,
-- Guid 2, Double 3, Currency 4, Boolean 5, String 6, File 7, Reference 9, ReferencedField 10, BackReference 11, Card 12,
-- Link 14, Aggregation 15).
INSERT INTO [dbo].[mcmd_MetaFieldType] ([Name], [FriendlyName], [McDataType], [Owner], [AccessLevel]) VALUES
    ('Integer', 'Integer', 0, 'System', 1), ('DateTime', 'Date and time', 1, 'System', 1), ('Date', 'Date', 1, 'System', 1),
    ('Guid', 'Guid', 2, 'System', 1), ('Float', 'Float', 3, 'System', 1), ('Currency', 'Currency', 4, 'System', 1),
    ('CheckboxBoolean', 'Check box', 5, 'System', 1), ('DropDownBoolean', 'Drop-down list', 5, 'System', 1),
    ('Text', 'Text', 6, 'System', 1), ('EMail', 'E-mail', 6, 'System', 1), ('Url', 'URL', 6, 'System', 1),
    ('LongText', 'Long text', 6, 'System', 1), ('Html', 'HTML', 6, 'System', 1), ('File', 'File', 7, 'System', 1),
    ('Image', 'Image', 7, 'System', 1), ('Reference', 'Reference', 9, 'System', 1),
    ('ReferencedField', 'Referenced field', 10, 'System', 1), ('BackReference', 'Back reference', 11, 'System', 1),
    ('Card', 'Card', 12, 'System', 1), ('Link', 'Link', 14, 'System', 1), ('Aggregation', 'Aggregation', 15, 'System', 1)
GO

-- The largest item id of an enum type, or NULL when it has none (MetaEnum.AddItem takes the next one).
CREATE PROCEDURE [dbo].[mc_mcmd_MetaEnumSelectMaxId] @TypeName nvarchar(255)
AS
    SELECT MAX([Id]) FROM [dbo].[mcmd_MetaEnum] WHERE [TypeName] = @TypeName
GO
