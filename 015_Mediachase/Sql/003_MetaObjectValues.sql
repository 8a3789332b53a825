-- The values of meta fields that are kept under a meta key (Configurator/MetaDataTypes.cs: files, string dictionaries
-- and meta objects, whose key the field's property row holds), and the batch save and all-language load of meta
-- objects (Configurator/MetaObjectDB.cs) that the catalog import's meta-data reader calls.

CREATE TABLE [dbo].[MetaFileValue] (
    [MetaKey] int NOT NULL PRIMARY KEY REFERENCES [MetaKey]([MetaKey]) ON DELETE CASCADE,
    [FileName] nvarchar(256) NULL,
    [ContentType] nvarchar(256) NULL,
    [Size] int NOT NULL DEFAULT 0,
    [Data] varbinary(max) NULL,
    [CreationTime] datetime NULL,
    [LastReadTime] datetime NULL,
    [LastWriteTime] datetime NULL
)
GO

CREATE TABLE [dbo].[MetaStringDictionaryValue] (
    [MetaKey] int NOT NULL REFERENCES [MetaKey]([MetaKey]) ON DELETE CASCADE,
    [Key] nvarchar(256) NOT NULL,
    [Value] nvarchar(max) NULL,
    PRIMARY KEY ([MetaKey], [Key])
)
GO

CREATE TABLE [dbo].[MetaObjectValue] (
    [MetaKey] int NOT NULL PRIMARY KEY REFERENCES [MetaKey]([MetaKey]) ON DELETE CASCADE,
    [MetaClassId] int NOT NULL,
    [MetaObjectId] int NOT NULL
)
GO

CREATE TYPE [dbo].[udttKeyValue] AS TABLE ([Key] nvarchar(256) NOT NULL, [Value] nvarchar(max) NULL)
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaFile] @MetaKey int
AS
    SELECT [MetaKey], [FileName], [ContentType], [Size], [Data], [CreationTime], [LastReadTime], [LastWriteTime]
    FROM [dbo].[MetaFileValue] WHERE [MetaKey] = @MetaKey
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_UpdateMetaFile]
    @MetaKey int, @FileName nvarchar(256), @ContentType nvarchar(256), @Size int, @Data varbinary(max),
    @CreationTime datetime, @LastReadTime datetime, @LastWriteTime datetime
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM [dbo].[MetaFileValue] WHERE [MetaKey] = @MetaKey
    INSERT INTO [dbo].[MetaFileValue] ([MetaKey], [FileName], [ContentType], [Size], [Data], [CreationTime], [LastReadTime], [LastWriteTime])
    VALUES (@MetaKey, @FileName, @ContentType, @Size, @Data, @CreationTime, @LastReadTime, @LastWriteTime)
END
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_DeleteMetaFile] @MetaKey int
AS
    DELETE FROM [dbo].[MetaFileValue] WHERE [MetaKey] = @MetaKey
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaStringDictionary] @MetaKey int
AS
    SELECT [Key], [Value] FROM [dbo].[MetaStringDictionaryValue] WHERE [MetaKey] = @MetaKey ORDER BY [Key]
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_SaveMetaStringDictionary] @MetaKey int, @DictionaryValues [dbo].[udttKeyValue] READONLY
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM [dbo].[MetaStringDictionaryValue] WHERE [MetaKey] = @MetaKey
    INSERT INTO [dbo].[MetaStringDictionaryValue] ([MetaKey], [Key], [Value]) SELECT @MetaKey, [Key], [Value] FROM @DictionaryValues
END
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaObjectValue] @MetaKey int
AS
    SELECT [MetaKey], [MetaClassId], [MetaObjectId] FROM [dbo].[MetaObjectValue] WHERE [MetaKey] = @MetaKey
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_UpdateMetaObjectValue] @MetaKey int, @MetaClassId int, @MetaObjectId int
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM [dbo].[MetaObjectValue] WHERE [MetaKey] = @MetaKey
    INSERT INTO [dbo].[MetaObjectValue] ([MetaKey], [MetaClassId], [MetaObjectId]) VALUES (@MetaKey, @MetaClassId, @MetaObjectId)
END
GO

CREATE PROCEDURE [dbo].[mdpsp_sys_DeleteMetaObjectValue] @MetaKey int
AS
    DELETE FROM [dbo].[MetaObjectValue] WHERE [MetaKey] = @MetaKey
GO

-- The rows of several objects and languages saved at once, as CatalogContentProperty_Save saves one object's (its
-- rows and content rows say which objects and languages they are).
CREATE PROCEDURE [dbo].[CatalogContentProperty_SaveBatch]
    @ContentProperty [dbo].[udttCatalogContentProperty] READONLY, @Data [dbo].[udttCatalogContentEx] READONLY, @SyncVersion bit = 1
AS
BEGIN
    SET NOCOUNT ON
    EXEC [dbo].[CatalogContentProperty_Save] @ContentProperty, 0, 0, NULL, @Data, @SyncVersion
END
GO

-- One object's values in every language (the shared ones with CultureSpecific 0), then who made and changed it when.
CREATE PROCEDURE [dbo].[CatalogContentProperty_LoadAllLanguages] @ObjectId int, @ObjectTypeId int, @MetaClassId int
AS
BEGIN
    SET NOCOUNT ON
    SELECT P.[ObjectId], P.[ObjectTypeId], P.[MetaFieldId], P.[MetaClassId], P.[MetaFieldName], P.[LanguageName], P.[CultureSpecific], P.[IsEncrypted],
        P.[Boolean], P.[Number], P.[FloatNumber], P.[Money], P.[Decimal], P.[Date], P.[Binary], P.[String], P.[LongString], P.[Guid]
    FROM [dbo].[CatalogContentProperty] P
    INNER JOIN [dbo].[MetaClassMetaFieldRelation] R ON R.[MetaFieldId] = P.[MetaFieldId] AND R.[MetaClassId] = @MetaClassId
    WHERE P.[ObjectId] = @ObjectId AND P.[ObjectTypeId] = @ObjectTypeId
    SELECT [ObjectId], [ObjectTypeId], [CreatedBy], [Created], [ModifiedBy], [Modified] FROM [dbo].[CatalogContentEx]
    WHERE [ObjectId] = @ObjectId AND [ObjectTypeId] = @ObjectTypeId
END
GO
