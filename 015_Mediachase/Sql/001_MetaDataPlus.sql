-- The metadata layer (Mediachase.MetaDataPlus): meta types, classes, fields, dictionaries, keys and attributes,
-- the mdpsp_sys_* procedures that Configurator/MetaDataPlusDatabase.cs, MetaDictionary.cs, MetaAttributeCollection.cs
-- and Common/DBHelper.cs call (names from Common/AsyncResources.resx), and the meta-object values that
-- Configurator/MetaObjectDB.cs reads and writes.

CREATE TABLE [dbo].[MetaDataType] (
    [DataTypeId] int NOT NULL PRIMARY KEY,
    [Name] nvarchar(256) NOT NULL,
    [SqlName] nvarchar(256) NOT NULL,
    [Variable] bit NOT NULL DEFAULT 0,
    [DefaultLength] int NOT NULL DEFAULT 0
)
GO

-- The built-in meta types (MetaDataType.cs): the SQL type of the column a field of the type adds to its class's
-- table; complex types (dictionaries, files, meta objects) keep an item id or a meta key there.
INSERT INTO [dbo].[MetaDataType] ([DataTypeId], [Name], [SqlName], [Variable], [DefaultLength]) VALUES
    (0, 'BigInt', 'bigint', 0, 8), (1, 'Binary', 'varbinary', 1, 8000), (2, 'Bit', 'bit', 0, 1),
    (3, 'Char', 'nchar', 1, 1), (4, 'DateTime', 'datetime', 0, 8), (5, 'Decimal', 'decimal(38, 9)', 0, 17),
    (6, 'Float', 'float', 0, 8), (7, 'Image', 'varbinary(max)', 0, 16), (8, 'Int', 'int', 0, 4),
    (9, 'Money', 'money', 0, 8), (10, 'NChar', 'nchar', 1, 1), (11, 'NText', 'nvarchar(max)', 0, 16),
    (12, 'NVarChar', 'nvarchar', 1, 256), (13, 'Real', 'real', 0, 4), (14, 'UniqueIdentifier', 'uniqueidentifier', 0, 16),
    (15, 'SmallDateTime', 'smalldatetime', 0, 4), (16, 'SmallInt', 'smallint', 0, 2), (17, 'SmallMoney', 'smallmoney', 0, 4),
    (18, 'Text', 'nvarchar(max)', 0, 16), (19, 'Timestamp', 'timestamp', 0, 8), (20, 'TinyInt', 'tinyint', 0, 1),
    (21, 'VarBinary', 'varbinary', 1, 8000), (22, 'VarChar', 'varchar', 1, 256), (23, 'Variant', 'sql_variant', 0, 8016),
    (24, 'Numeric', 'decimal(38, 9)', 0, 17), (25, 'Sysname', 'nvarchar(128)', 0, 256), (26, 'Integer', 'int', 0, 4),
    (27, 'Boolean', 'bit', 0, 1), (28, 'Date', 'datetime', 0, 8), (29, 'Email', 'nvarchar', 1, 256),
    (30, 'URL', 'nvarchar', 1, 1024), (31, 'ShortString', 'nvarchar', 1, 512), (32, 'LongString', 'nvarchar(max)', 0, 16),
    (33, 'LongHtmlString', 'nvarchar(max)', 0, 16), (34, 'DictionarySingleValue', 'int', 0, 4),
    (35, 'DictionaryMultiValue', 'int', 0, 4), (36, 'EnumSingleValue', 'int', 0, 4), (37, 'EnumMultiValue', 'int', 0, 4),
    (38, 'StringDictionary', 'int', 0, 4), (39, 'File', 'int', 0, 4), (40, 'ImageFile', 'int', 0, 4), (41, 'MetaObject', 'int', 0, 4)
GO

CREATE TABLE [dbo].[MetaClass] (
    [MetaClassId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Namespace] nvarchar(1024) NOT NULL DEFAULT '',
    [Name] nvarchar(256) NOT NULL UNIQUE,
    [FriendlyName] nvarchar(256) NULL,
    [IsSystem] bit NOT NULL DEFAULT 0,
    [IsAbstract] bit NOT NULL DEFAULT 0,
    [ParentClassId] int NOT NULL DEFAULT 0,
    [TableName] nvarchar(256) NULL,
    [Description] nvarchar(max) NULL,
    [FieldListChanged] nvarchar(max) NULL,
    [Tag] varbinary(max) NULL
)
GO

CREATE TABLE [dbo].[MetaField] (
    [MetaFieldId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Namespace] nvarchar(1024) NOT NULL DEFAULT '',
    [Name] nvarchar(256) NOT NULL UNIQUE,
    [FriendlyName] nvarchar(256) NULL,
    [Description] nvarchar(max) NULL,
    [DataTypeId] int NOT NULL REFERENCES [MetaDataType]([DataTypeId]),
    [Length] int NOT NULL DEFAULT 0,
    [AllowNulls] bit NOT NULL DEFAULT 1,
    [SaveHistory] bit NOT NULL DEFAULT 0,
    [MultiLanguageValue] bit NOT NULL DEFAULT 0,
    [AllowSearch] bit NOT NULL DEFAULT 0,
    [IsEncrypted] bit NOT NULL DEFAULT 0,
    [SystemMetaClassId] int NOT NULL DEFAULT 0,
    [Tag] varbinary(max) NULL
)
GO

CREATE TABLE [dbo].[MetaClassMetaFieldRelation] (
    [MetaClassId] int NOT NULL REFERENCES [MetaClass]([MetaClassId]) ON DELETE CASCADE,
    [MetaFieldId] int NOT NULL REFERENCES [MetaField]([MetaFieldId]) ON DELETE CASCADE,
    [Weight] int NOT NULL DEFAULT 0,
    [Enabled] bit NOT NULL DEFAULT 1,
    PRIMARY KEY ([MetaClassId], [MetaFieldId])
)
GO

CREATE TABLE [dbo].[MetaAttribute] (
    [AttrOwnerId] int NOT NULL,
    [AttrOwnerType] int NOT NULL,
    [Key] nvarchar(256) NOT NULL,
    [Value] nvarchar(max) NULL,
    PRIMARY KEY ([AttrOwnerId], [AttrOwnerType], [Key])
)
GO

CREATE TABLE [dbo].[MetaDictionary] (
    [MetaDictionaryId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MetaFieldId] int NOT NULL REFERENCES [MetaField]([MetaFieldId]) ON DELETE CASCADE,
    [Key] nvarchar(256) NULL,
    [Value] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Tag] varbinary(max) NULL
)
GO

CREATE TABLE [dbo].[MetaKey] (
    [MetaKey] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MetaObjectId] int NOT NULL,
    [WorkId] int NULL,
    [MetaClassId] int NOT NULL,
    [MetaFieldId] int NOT NULL,
    [Language] nvarchar(20) NULL
)
GO

CREATE TABLE [dbo].[MetaMultiValueDictionary] (
    [MetaKey] int NOT NULL REFERENCES [MetaKey]([MetaKey]) ON DELETE CASCADE,
    [MetaDictionaryId] int NOT NULL REFERENCES [MetaDictionary]([MetaDictionaryId]),
    PRIMARY KEY ([MetaKey], [MetaDictionaryId])
)
GO

CREATE TYPE [dbo].[udttIdTable] AS TABLE ([ID] int NOT NULL)
GO

-- The values of meta objects: one row per object, field and (for culture-specific fields) language, in the
-- column that MetaDataTypes.GetColumnName names for the field's type; CatalogContentEx keeps who made and
-- changed each object when. ObjectTypeId is 0 for catalog entries, 1 for any other object.
CREATE TABLE [dbo].[CatalogContentProperty] (
    [pkId] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ObjectId] int NOT NULL,
    [ObjectTypeId] int NOT NULL,
    [MetaFieldId] int NOT NULL,
    [MetaClassId] int NOT NULL,
    [MetaFieldName] nvarchar(255) NOT NULL,
    [LanguageName] nvarchar(50) NULL,
    [CultureSpecific] bit NOT NULL DEFAULT 0,
    [IsEncrypted] bit NOT NULL DEFAULT 0,
    [Boolean] bit NULL,
    [Number] int NULL,
    [FloatNumber] float NULL,
    [Money] money NULL,
    [Decimal] decimal(38, 9) NULL,
    [Date] datetime NULL,
    [Binary] varbinary(max) NULL,
    [String] nvarchar(450) NULL,
    [LongString] nvarchar(max) NULL,
    [Guid] uniqueidentifier NULL
)
GO

CREATE INDEX [IX_CatalogContentProperty_Object] ON [dbo].[CatalogContentProperty] ([ObjectId], [ObjectTypeId])
GO

CREATE TABLE [dbo].[CatalogContentEx] (
    [ObjectId] int NOT NULL,
    [ObjectTypeId] int NOT NULL,
    [CreatedBy] nvarchar(255) NULL,
    [Created] datetime NULL,
    [ModifiedBy] nvarchar(255) NULL,
    [Modified] datetime NULL,
    PRIMARY KEY ([ObjectId], [ObjectTypeId])
)
GO

-- The rows MetaObjectDB.CreateContentPropertyTableStructure and CreateContentExTable send, column for column.
CREATE TYPE [dbo].[udttCatalogContentProperty] AS TABLE (
    [PropertyId] bigint NULL, [ObjectId] int NOT NULL, [ObjectTypeId] int NOT NULL, [WorkId] int NULL,
    [MetaFieldId] int NOT NULL, [MetaClassId] int NOT NULL, [MetaFieldName] nvarchar(255) NOT NULL,
    [LanguageName] nvarchar(50) NULL, [CultureSpecific] bit NULL, [Boolean] bit NULL, [Number] int NULL,
    [FloatNumber] float NULL, [Money] money NULL, [Decimal] decimal(38, 9) NULL, [Date] datetime NULL,
    [Binary] varbinary(max) NULL, [String] nvarchar(450) NULL, [LongString] nvarchar(max) NULL,
    [Guid] uniqueidentifier NULL, [IsNull] bit NULL, [IsEncrypted] bit NULL
)
GO

CREATE TYPE [dbo].[udttCatalogContentEx] AS TABLE (
    [ObjectId] int NOT NULL, [ObjectTypeId] int NOT NULL, [CreatedBy] nvarchar(255) NULL, [Created] datetime NULL,
    [ModifiedBy] nvarchar(255) NULL, [Modified] datetime NULL
)
GO

-- Meta classes. Creating a class that is not abstract makes the table its objects' values are kept in
-- (TableName), keyed by ObjectId; adding a field to the class adds the field's column to it.
CREATE PROCEDURE [dbo].[mdpsp_sys_CreateMetaClass]
    @Namespace nvarchar(1024), @Name nvarchar(256), @FriendlyName nvarchar(256), @TableName nvarchar(256),
    @Description nvarchar(max), @ParentClassId int, @IsSystem bit, @IsAbstract bit, @Retval int OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[MetaClass] ([Namespace], [Name], [FriendlyName], [TableName], [Description], [ParentClassId], [IsSystem], [IsAbstract])
    VALUES (@Namespace, @Name, @FriendlyName, @TableName, @Description, ISNULL(@ParentClassId, 0), @IsSystem, @IsAbstract)
    SET @Retval = SCOPE_IDENTITY()
    IF @IsAbstract = 0 AND @TableName IS NOT NULL
    BEGIN
        DECLARE @sql nvarchar(max)
        SET @sql = N'CREATE TABLE ' + QUOTENAME(@TableName) + N' ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)'
        EXEC (@sql)
    END
END
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaClassList]
AS
    SELECT [MetaClassId], [Namespace], [Name], [FriendlyName], [IsSystem], [IsAbstract], [ParentClassId], [TableName], [Description], [FieldListChanged], [Tag]
    FROM [dbo].[MetaClass] ORDER BY [MetaClassId]
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaClassById] @MetaClassId int
AS
    SELECT [MetaClassId], [Namespace], [Name], [FriendlyName], [IsSystem], [IsAbstract], [ParentClassId], [TableName], [Description], [FieldListChanged], [Tag]
    FROM [dbo].[MetaClass] WHERE [MetaClassId] = @MetaClassId
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaClassByName] @Name nvarchar(256)
AS
    SELECT [MetaClassId], [Namespace], [Name], [FriendlyName], [IsSystem], [IsAbstract], [ParentClassId], [TableName], [Description], [FieldListChanged], [Tag]
    FROM [dbo].[MetaClass] WHERE [Name] = @Name
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadChildMetaClassList] @MetaClassId int
AS
    SELECT [MetaClassId], [Namespace], [Name], [FriendlyName], [IsSystem], [IsAbstract], [ParentClassId], [TableName], [Description], [FieldListChanged], [Tag]
    FROM [dbo].[MetaClass] WHERE [ParentClassId] = @MetaClassId ORDER BY [MetaClassId]
GO

-- Meta fields.
CREATE PROCEDURE [dbo].[mdpsp_sys_AddMetaField]
    @Namespace nvarchar(1024), @Name nvarchar(256), @FriendlyName nvarchar(256), @Description nvarchar(max), @DataTypeId int,
    @Length int, @AllowNulls bit, @MultiLanguageValue bit, @AllowSearch bit, @IsEncrypted bit, @Retval int OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[MetaField] ([Namespace], [Name], [FriendlyName], [Description], [DataTypeId], [Length], [AllowNulls], [MultiLanguageValue], [AllowSearch], [IsEncrypted])
    VALUES (@Namespace, @Name, @FriendlyName, @Description, @DataTypeId, @Length, @AllowNulls, @MultiLanguageValue, @AllowSearch, @IsEncrypted)
    SET @Retval = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaField] @MetaFieldId int
AS
    SELECT [MetaFieldId], [Namespace], [Name], [FriendlyName], [Description], [DataTypeId], [Length], [AllowNulls], [SaveHistory], [MultiLanguageValue],
        [AllowSearch], [IsEncrypted], CAST(CASE WHEN [SystemMetaClassId] <> 0 THEN 1 ELSE 0 END AS bit) AS [IsSystem], [Tag]
    FROM [dbo].[MetaField] WHERE [MetaFieldId] = @MetaFieldId
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaFieldByName] @Name nvarchar(256)
AS
    SELECT [MetaFieldId], [Namespace], [Name], [FriendlyName], [Description], [DataTypeId], [Length], [AllowNulls], [SaveHistory], [MultiLanguageValue],
        [AllowSearch], [IsEncrypted], CAST(CASE WHEN [SystemMetaClassId] <> 0 THEN 1 ELSE 0 END AS bit) AS [IsSystem], [Tag]
    FROM [dbo].[MetaField] WHERE [Name] = @Name
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaFieldListByMetaClassId] @MetaClassId int
AS
    SELECT F.[MetaFieldId], F.[Namespace], F.[Name], F.[FriendlyName], F.[Description], F.[DataTypeId], F.[Length], F.[AllowNulls], F.[SaveHistory],
        F.[MultiLanguageValue], F.[AllowSearch], F.[IsEncrypted], CAST(CASE WHEN F.[SystemMetaClassId] <> 0 THEN 1 ELSE 0 END AS bit) AS [IsSystem], F.[Tag],
        R.[Weight], R.[Enabled]
    FROM [dbo].[MetaClassMetaFieldRelation] R INNER JOIN [dbo].[MetaField] F ON F.[MetaFieldId] = R.[MetaFieldId]
    WHERE R.[MetaClassId] = @MetaClassId
    ORDER BY R.[Weight], F.[MetaFieldId]
GO

-- Adds the field to the class and the field's column to the class's table.
CREATE PROCEDURE [dbo].[mdpsp_sys_AddMetaFieldToMetaClass] @MetaClassId int, @MetaFieldId int, @Weight int
AS
BEGIN
    SET NOCOUNT ON
    IF NOT EXISTS (SELECT 1 FROM [dbo].[MetaClass] WHERE [MetaClassId] = @MetaClassId)
    BEGIN
        RAISERROR ('Wrong @MetaClassId number.', 16, 1)
        RETURN
    END
    INSERT INTO [dbo].[MetaClassMetaFieldRelation] ([MetaClassId], [MetaFieldId], [Weight], [Enabled]) VALUES (@MetaClassId, @MetaFieldId, @Weight, 1)
    DECLARE @TableName nvarchar(256), @IsAbstract bit, @FieldName nvarchar(256), @SqlName nvarchar(256), @Variable bit, @Length int, @AllowNulls bit
    SELECT @TableName = [TableName], @IsAbstract = [IsAbstract] FROM [dbo].[MetaClass] WHERE [MetaClassId] = @MetaClassId
    SELECT @FieldName = F.[Name], @SqlName = T.[SqlName], @Variable = T.[Variable], @Length = CASE WHEN F.[Length] > 0 THEN F.[Length] ELSE T.[DefaultLength] END
    FROM [dbo].[MetaField] F INNER JOIN [dbo].[MetaDataType] T ON T.[DataTypeId] = F.[DataTypeId]
    WHERE F.[MetaFieldId] = @MetaFieldId
    IF @IsAbstract = 0 AND @TableName IS NOT NULL
    BEGIN
        DECLARE @sql nvarchar(max)
        IF @Variable = 1 SET @SqlName = @SqlName + N'(' + CAST(@Length AS nvarchar(20)) + N')'
        SET @sql = N'ALTER TABLE ' + QUOTENAME(@TableName) + N' ADD ' + QUOTENAME(@FieldName) + N' ' + @SqlName + N' NULL'
        EXEC (@sql)
    END
END
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaFieldWeight] @MetaClassId int, @MetaFieldId int
AS
    SELECT [Weight], [Enabled] FROM [dbo].[MetaClassMetaFieldRelation] WHERE [MetaClassId] = @MetaClassId AND [MetaFieldId] = @MetaFieldId
GO

-- Attributes of meta fields and classes.
CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaAttributes] @AttrOwnerId int, @AttrOwnerType int
AS
    SELECT [Key], [Value] FROM [dbo].[MetaAttribute] WHERE [AttrOwnerId] = @AttrOwnerId AND [AttrOwnerType] = @AttrOwnerType
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_AddMetaAttribute] @AttrOwnerId int, @AttrOwnerType int, @Key nvarchar(256), @Value nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM [dbo].[MetaAttribute] WHERE [AttrOwnerId] = @AttrOwnerId AND [AttrOwnerType] = @AttrOwnerType AND [Key] = @Key
    INSERT INTO [dbo].[MetaAttribute] ([AttrOwnerId], [AttrOwnerType], [Key], [Value]) VALUES (@AttrOwnerId, @AttrOwnerType, @Key, @Value)
END
GO

-- Dictionaries: the items a dictionary field chooses from, and the items a multi-value field holds under a meta key.
CREATE PROCEDURE [dbo].[mdpsp_sys_AddMetaDictionaryItem]
    @MetaFieldId int, @Key nvarchar(256), @Value nvarchar(max), @Description nvarchar(max), @Tag varbinary(max), @Retval int OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[MetaDictionary] ([MetaFieldId], [Key], [Value], [Description], [Tag]) VALUES (@MetaFieldId, @Key, @Value, @Description, @Tag)
    SET @Retval = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaDictionary] @MetaFieldId int
AS
    SELECT [MetaDictionaryId], [MetaFieldId], [Key], [Value], [Description], [Tag] FROM [dbo].[MetaDictionary]
    WHERE [MetaFieldId] = @MetaFieldId ORDER BY [MetaDictionaryId]
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_GetMetaKey]
    @MetaObjectId int, @MetaClassId int, @MetaFieldId int, @Language nvarchar(20) = NULL, @Retval int OUTPUT, @WorkId int = NULL
AS
BEGIN
    SET NOCOUNT ON
    SET @Retval = NULL
    SELECT @Retval = [MetaKey] FROM [dbo].[MetaKey]
    WHERE [MetaObjectId] = @MetaObjectId AND [MetaClassId] = @MetaClassId AND [MetaFieldId] = @MetaFieldId
        AND ISNULL([Language], '') = ISNULL(@Language, '') AND ISNULL([WorkId], -1) = ISNULL(@WorkId, -1)
    IF @Retval IS NULL
    BEGIN
        INSERT INTO [dbo].[MetaKey] ([MetaObjectId], [WorkId], [MetaClassId], [MetaFieldId], [Language]) VALUES (@MetaObjectId, @WorkId, @MetaClassId, @MetaFieldId, @Language)
        SET @Retval = SCOPE_IDENTITY()
    END
END
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMultiValueDictionary] @MetaKey int
AS
    SELECT M.[MetaKey], D.[MetaDictionaryId], D.[Value] FROM [dbo].[MetaMultiValueDictionary] M
    INNER JOIN [dbo].[MetaDictionary] D ON D.[MetaDictionaryId] = M.[MetaDictionaryId]
    WHERE M.[MetaKey] = @MetaKey
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_SaveMultiValueDictionary] @MetaKey int, @DictionaryValues [dbo].[udttIdTable] READONLY
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM [dbo].[MetaMultiValueDictionary] WHERE [MetaKey] = @MetaKey
    INSERT INTO [dbo].[MetaMultiValueDictionary] ([MetaKey], [MetaDictionaryId]) SELECT DISTINCT @MetaKey, [ID] FROM @DictionaryValues
END
GO

-- Meta-object values: saved for the objects and languages of the rows, loaded for one object in one language.
CREATE PROCEDURE [dbo].[CatalogContentProperty_Save]
    @ContentProperty [dbo].[udttCatalogContentProperty] READONLY, @ObjectId int, @ObjectTypeId int, @LanguageName nvarchar(50),
    @ContentExData [dbo].[udttCatalogContentEx] READONLY, @SyncVersion bit = 1
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM [dbo].[CatalogContentProperty]
    WHERE EXISTS (SELECT 1 FROM @ContentProperty P
        WHERE P.[ObjectId] = [CatalogContentProperty].[ObjectId] AND P.[ObjectTypeId] = [CatalogContentProperty].[ObjectTypeId]
            AND P.[MetaFieldId] = [CatalogContentProperty].[MetaFieldId]
            AND (P.[CultureSpecific] = 0 OR P.[LanguageName] = [CatalogContentProperty].[LanguageName]))
    INSERT INTO [dbo].[CatalogContentProperty] ([ObjectId], [ObjectTypeId], [MetaFieldId], [MetaClassId], [MetaFieldName], [LanguageName], [CultureSpecific],
        [IsEncrypted], [Boolean], [Number], [FloatNumber], [Money], [Decimal], [Date], [Binary], [String], [LongString], [Guid])
    SELECT [ObjectId], [ObjectTypeId], [MetaFieldId], [MetaClassId], [MetaFieldName], [LanguageName], ISNULL([CultureSpecific], 0),
        ISNULL([IsEncrypted], 0), [Boolean], [Number], [FloatNumber], [Money], [Decimal], [Date], [Binary], [String], [LongString], [Guid]
    FROM @ContentProperty WHERE ISNULL([IsNull], 0) = 0
    UPDATE [dbo].[CatalogContentEx] SET [ModifiedBy] = (SELECT E.[ModifiedBy] FROM @ContentExData E WHERE E.[ObjectId] = [CatalogContentEx].[ObjectId] AND E.[ObjectTypeId] = [CatalogContentEx].[ObjectTypeId]),
        [Modified] = (SELECT E.[Modified] FROM @ContentExData E WHERE E.[ObjectId] = [CatalogContentEx].[ObjectId] AND E.[ObjectTypeId] = [CatalogContentEx].[ObjectTypeId])
    WHERE EXISTS (SELECT 1 FROM @ContentExData E WHERE E.[ObjectId] = [CatalogContentEx].[ObjectId] AND E.[ObjectTypeId] = [CatalogContentEx].[ObjectTypeId])
    INSERT INTO [dbo].[CatalogContentEx] ([ObjectId], [ObjectTypeId], [CreatedBy], [Created], [ModifiedBy], [Modified])
    SELECT E.[ObjectId], E.[ObjectTypeId], E.[CreatedBy], E.[Created], E.[ModifiedBy], E.[Modified] FROM @ContentExData E
    WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CatalogContentEx] X WHERE X.[ObjectId] = E.[ObjectId] AND X.[ObjectTypeId] = E.[ObjectTypeId])
END
GO

CREATE PROCEDURE [dbo].[CatalogContentProperty_Load] @ObjectId int, @ObjectTypeId int, @MetaClassId int, @Language nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON
    SELECT P.[ObjectId], P.[ObjectTypeId], P.[MetaFieldId], P.[MetaClassId], P.[MetaFieldName], P.[LanguageName], P.[CultureSpecific], P.[IsEncrypted],
        P.[Boolean], P.[Number], P.[FloatNumber], P.[Money], P.[Decimal], P.[Date], P.[Binary], P.[String], P.[LongString], P.[Guid]
    FROM [dbo].[CatalogContentProperty] P
    INNER JOIN [dbo].[MetaClassMetaFieldRelation] R ON R.[MetaFieldId] = P.[MetaFieldId] AND R.[MetaClassId] = @MetaClassId
    WHERE P.[ObjectId] = @ObjectId AND P.[ObjectTypeId] = @ObjectTypeId AND (P.[CultureSpecific] = 0 OR P.[LanguageName] = @Language)
    SELECT [ObjectId], [ObjectTypeId], [CreatedBy], [Created], [ModifiedBy], [Modified] FROM [dbo].[CatalogContentEx]
    WHERE [ObjectId] = @ObjectId AND [ObjectTypeId] = @ObjectTypeId
END
GO

CREATE PROCEDURE [dbo].[CatalogContentProperty_DeleteByObjectId] @ObjectId int, @ObjectTypeId int
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM [dbo].[CatalogContentProperty] WHERE [ObjectId] = @ObjectId AND [ObjectTypeId] = @ObjectTypeId
    DELETE FROM [dbo].[CatalogContentEx] WHERE [ObjectId] = @ObjectId AND [ObjectTypeId] = @ObjectTypeId
END
GO

-- The publish status a new object starts with: the values its own stored publish fields hold, if it has them.
CREATE PROCEDURE [dbo].[CatalogContent_GetDefaultIndividualPublishStatus] @ObjectId int, @ObjectTypeId int
AS
    SELECT
        (SELECT [Boolean] FROM [dbo].[CatalogContentProperty] WHERE [ObjectId] = @ObjectId AND [ObjectTypeId] = @ObjectTypeId AND [MetaFieldName] = 'Epi_IsPublished') AS [Epi_IsPublished],
        (SELECT [Date] FROM [dbo].[CatalogContentProperty] WHERE [ObjectId] = @ObjectId AND [ObjectTypeId] = @ObjectTypeId AND [MetaFieldName] = 'Epi_StartPublish') AS [Epi_StartPublish],
        (SELECT [Date] FROM [dbo].[CatalogContentProperty] WHERE [ObjectId] = @ObjectId AND [ObjectTypeId] = @ObjectTypeId AND [MetaFieldName] = 'Epi_StopPublish') AS [Epi_StopPublish]
    WHERE EXISTS (SELECT 1 FROM [dbo].[CatalogContentProperty] WHERE [ObjectId] = @ObjectId AND [ObjectTypeId] = @ObjectTypeId AND [MetaFieldName] = 'Epi_IsPublished' AND [Boolean] IS NOT NULL)
GO
