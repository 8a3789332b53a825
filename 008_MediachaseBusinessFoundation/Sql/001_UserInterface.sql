-- The business-foundation UI's stored rows (Core/Database/mcweb_*Row.cs): form documents, list-view profiles, saved
-- filter sets and meta-view preferences, with the mc_<table>Insert/Update/Select/Delete procedures DataHelper calls.

CREATE TABLE [dbo].[mcweb_FormDocument] (
    [FormDocumentId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MetaClassName] nvarchar(50) NOT NULL,
    [FormDocumentName] nvarchar(50) NOT NULL,
    [MetaUITypeId] nvarchar(50) NULL,
    [FormDocumentXml] ntext NULL,
    UNIQUE ([MetaClassName], [FormDocumentName])
)
GO

CREATE PROCEDURE [dbo].[mc_mcweb_FormDocumentInsert]
    @FormDocumentId int OUTPUT, @MetaClassName nvarchar(50), @FormDocumentName nvarchar(50), @MetaUITypeId nvarchar(50), @FormDocumentXml ntext
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcweb_FormDocument] ([MetaClassName], [FormDocumentName], [MetaUITypeId], [FormDocumentXml])
    VALUES (@MetaClassName, @FormDocumentName, @MetaUITypeId, @FormDocumentXml)
    SET @FormDocumentId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcweb_FormDocumentUpdate]
    @FormDocumentId int, @MetaClassName nvarchar(50), @FormDocumentName nvarchar(50), @MetaUITypeId nvarchar(50), @FormDocumentXml ntext
AS
    UPDATE [dbo].[mcweb_FormDocument] SET [MetaClassName] = @MetaClassName, [FormDocumentName] = @FormDocumentName,
        [MetaUITypeId] = @MetaUITypeId, [FormDocumentXml] = @FormDocumentXml
    WHERE [FormDocumentId] = @FormDocumentId
GO

CREATE PROCEDURE [dbo].[mc_mcweb_FormDocumentSelect] @FormDocumentId int
AS
    SELECT [FormDocumentId], [MetaClassName], [FormDocumentName], [MetaUITypeId], [FormDocumentXml] FROM [dbo].[mcweb_FormDocument]
    WHERE [FormDocumentId] = @FormDocumentId
GO

CREATE PROCEDURE [dbo].[mc_mcweb_FormDocumentDelete] @FormDocumentId int
AS
    DELETE FROM [dbo].[mcweb_FormDocument] WHERE [FormDocumentId] = @FormDocumentId
GO

CREATE TABLE [dbo].[mcweb_ListViewProfile] (
    [ListViewProfileId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [MetaClassName] nvarchar(50) NOT NULL,
    [ViewName] nvarchar(50) NOT NULL,
    [PlaceName] nvarchar(50) NULL,
    [IsSystem] bit NOT NULL DEFAULT 0,
    [IsPublic] bit NOT NULL DEFAULT 0,
    [XSListViewProfile] ntext NULL,
    [UserUid] uniqueidentifier NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcweb_ListViewProfileInsert]
    @ListViewProfileId int OUTPUT, @UserId int, @MetaClassName nvarchar(50), @ViewName nvarchar(50), @PlaceName nvarchar(50),
    @IsSystem bit, @IsPublic bit, @XSListViewProfile ntext, @UserUid uniqueidentifier
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcweb_ListViewProfile] ([UserId], [MetaClassName], [ViewName], [PlaceName], [IsSystem], [IsPublic], [XSListViewProfile], [UserUid])
    VALUES (@UserId, @MetaClassName, @ViewName, @PlaceName, ISNULL(@IsSystem, 0), ISNULL(@IsPublic, 0), @XSListViewProfile, @UserUid)
    SET @ListViewProfileId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcweb_ListViewProfileUpdate]
    @ListViewProfileId int, @UserId int, @MetaClassName nvarchar(50), @ViewName nvarchar(50), @PlaceName nvarchar(50),
    @IsSystem bit, @IsPublic bit, @XSListViewProfile ntext, @UserUid uniqueidentifier
AS
    UPDATE [dbo].[mcweb_ListViewProfile] SET [UserId] = @UserId, [MetaClassName] = @MetaClassName, [ViewName] = @ViewName, [PlaceName] = @PlaceName,
        [IsSystem] = ISNULL(@IsSystem, 0), [IsPublic] = ISNULL(@IsPublic, 0), [XSListViewProfile] = @XSListViewProfile, [UserUid] = @UserUid
    WHERE [ListViewProfileId] = @ListViewProfileId
GO

CREATE PROCEDURE [dbo].[mc_mcweb_ListViewProfileSelect] @ListViewProfileId int
AS
    SELECT [ListViewProfileId], [UserId], [MetaClassName], [ViewName], [PlaceName], [IsSystem], [IsPublic], [XSListViewProfile], [UserUid]
    FROM [dbo].[mcweb_ListViewProfile] WHERE [ListViewProfileId] = @ListViewProfileId
GO

CREATE PROCEDURE [dbo].[mc_mcweb_ListViewProfileDelete] @ListViewProfileId int
AS
    DELETE FROM [dbo].[mcweb_ListViewProfile] WHERE [ListViewProfileId] = @ListViewProfileId
GO

CREATE TABLE [dbo].[mcweb_FilterSet] (
    [FilterSetId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NOT NULL,
    [MetaClassName] nvarchar(50) NOT NULL,
    [Id] nvarchar(50) NOT NULL,
    [Name] nvarchar(250) NOT NULL,
    [XSFilters] ntext NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcweb_FilterSetInsert]
    @FilterSetId int OUTPUT, @UserId int, @MetaClassName nvarchar(50), @Id nvarchar(50), @Name nvarchar(250), @XSFilters ntext
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcweb_FilterSet] ([UserId], [MetaClassName], [Id], [Name], [XSFilters]) VALUES (@UserId, @MetaClassName, @Id, @Name, @XSFilters)
    SET @FilterSetId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcweb_FilterSetUpdate]
    @FilterSetId int, @UserId int, @MetaClassName nvarchar(50), @Id nvarchar(50), @Name nvarchar(250), @XSFilters ntext
AS
    UPDATE [dbo].[mcweb_FilterSet] SET [UserId] = @UserId, [MetaClassName] = @MetaClassName, [Id] = @Id, [Name] = @Name, [XSFilters] = @XSFilters
    WHERE [FilterSetId] = @FilterSetId
GO

CREATE PROCEDURE [dbo].[mc_mcweb_FilterSetSelect] @FilterSetId int
AS
    SELECT [FilterSetId], [UserId], [MetaClassName], [Id], [Name], [XSFilters] FROM [dbo].[mcweb_FilterSet] WHERE [FilterSetId] = @FilterSetId
GO

CREATE PROCEDURE [dbo].[mc_mcweb_FilterSetDelete] @FilterSetId int
AS
    DELETE FROM [dbo].[mcweb_FilterSet] WHERE [FilterSetId] = @FilterSetId
GO

CREATE TABLE [dbo].[mcweb_MetaViewPreference] (
    [MetaViewPreferenceId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MetaViewName] nvarchar(50) NOT NULL,
    [PrincipalId] int NULL,
    [XSMetaViewPreference] ntext NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcweb_MetaViewPreferenceInsert]
    @MetaViewPreferenceId int OUTPUT, @MetaViewName nvarchar(50), @PrincipalId int, @XSMetaViewPreference ntext
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcweb_MetaViewPreference] ([MetaViewName], [PrincipalId], [XSMetaViewPreference]) VALUES (@MetaViewName, @PrincipalId, @XSMetaViewPreference)
    SET @MetaViewPreferenceId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcweb_MetaViewPreferenceUpdate]
    @MetaViewPreferenceId int, @MetaViewName nvarchar(50), @PrincipalId int, @XSMetaViewPreference ntext
AS
    UPDATE [dbo].[mcweb_MetaViewPreference] SET [MetaViewName] = @MetaViewName, [PrincipalId] = @PrincipalId, [XSMetaViewPreference] = @XSMetaViewPreference
    WHERE [MetaViewPreferenceId] = @MetaViewPreferenceId
GO

CREATE PROCEDURE [dbo].[mc_mcweb_MetaViewPreferenceSelect] @MetaViewPreferenceId int
AS
    SELECT [MetaViewPreferenceId], [MetaViewName], [PrincipalId], [XSMetaViewPreference] FROM [dbo].[mcweb_MetaViewPreference]
    WHERE [MetaViewPreferenceId] = @MetaViewPreferenceId
GO

CREATE PROCEDURE [dbo].[mc_mcweb_MetaViewPreferenceDelete] @MetaViewPreferenceId int
AS
    DELETE FROM [dbo].[mcweb_MetaViewPreference] WHERE [MetaViewPreferenceId] = @MetaViewPreferenceId
GO
