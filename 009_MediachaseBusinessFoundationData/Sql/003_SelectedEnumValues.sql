-- The values chosen for a multi-value enum field (mcmd_SelectedEnumValueRow): the field's column holds a key, and each
-- chosen enum item id is a row under that key, written and read by DefaultMetaObjectPropertyBinder.

CREATE TABLE [dbo].[mcmd_SelectedEnumValue] (
    [SelectedEnumValueId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Key] uniqueidentifier NOT NULL,
    [TypeName] nvarchar(50) NULL,
    [Id] int NOT NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_SelectedEnumValueInsert] @SelectedEnumValueId int OUTPUT, @Key uniqueidentifier, @TypeName nvarchar(50), @Id int
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_SelectedEnumValue] ([Key], [TypeName], [Id]) VALUES (@Key, @TypeName, @Id)
    SET @SelectedEnumValueId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_SelectedEnumValueUpdate] @SelectedEnumValueId int, @Key uniqueidentifier, @TypeName nvarchar(50), @Id int
AS
    UPDATE [dbo].[mcmd_SelectedEnumValue] SET [Key] = @Key, [TypeName] = @TypeName, [Id] = @Id WHERE [SelectedEnumValueId] = @SelectedEnumValueId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_SelectedEnumValueSelect] @SelectedEnumValueId int
AS
    SELECT [SelectedEnumValueId], [Key], [TypeName], [Id] FROM [dbo].[mcmd_SelectedEnumValue] WHERE [SelectedEnumValueId] = @SelectedEnumValueId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_SelectedEnumValueDelete] @SelectedEnumValueId int
AS
    DELETE FROM [dbo].[mcmd_SelectedEnumValue] WHERE [SelectedEnumValueId] = @SelectedEnumValueId
GO
