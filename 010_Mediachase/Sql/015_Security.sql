-- The customer security provider's roles with their permissions (RolePermissionRow) and the roles assigned to
-- contacts, globally, on a scope or for the owner only (Security_RoleAssignmentRow); the business-foundation
-- DataHelper reaches them through mc_<table>Insert/Update/Delete/Select and lists them with plain SELECTs.

CREATE TABLE [dbo].[RolePermission] (
    [RolePermissionId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [RoleName] nvarchar(256) NOT NULL,
    [Permission] nvarchar(256) NOT NULL
)
GO

CREATE TABLE [dbo].[Security_RoleAssignment] (
    [SecurityRoleAssignmentId] uniqueidentifier NOT NULL PRIMARY KEY,
    [RoleParticipant] uniqueidentifier NOT NULL,
    [Role] nvarchar(255) NOT NULL,
    [Scope] ntext NULL,
    [CheckMode] int NULL,
    [IsOnlyForOwner] bit NOT NULL DEFAULT 0
)
GO

CREATE PROCEDURE [dbo].[mc_RolePermissionInsert] @RolePermissionId int OUTPUT, @RoleName nvarchar(256), @Permission nvarchar(256)
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[RolePermission] ([RoleName], [Permission]) VALUES (@RoleName, @Permission)
    SET @RolePermissionId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_RolePermissionUpdate] @RolePermissionId int, @RoleName nvarchar(256), @Permission nvarchar(256)
AS
    UPDATE [dbo].[RolePermission] SET [RoleName] = @RoleName, [Permission] = @Permission WHERE [RolePermissionId] = @RolePermissionId
GO

CREATE PROCEDURE [dbo].[mc_RolePermissionDelete] @RolePermissionId int
AS
    DELETE FROM [dbo].[RolePermission] WHERE [RolePermissionId] = @RolePermissionId
GO

CREATE PROCEDURE [dbo].[mc_RolePermissionSelect] @RolePermissionId int
AS
    SELECT [RolePermissionId], [RoleName], [Permission] FROM [dbo].[RolePermission] WHERE [RolePermissionId] = @RolePermissionId
GO

CREATE PROCEDURE [dbo].[mc_Security_RoleAssignmentInsert] @SecurityRoleAssignmentId uniqueidentifier, @RoleParticipant uniqueidentifier,
    @Role nvarchar(255), @Scope ntext, @CheckMode int, @IsOnlyForOwner bit
AS
    INSERT INTO [dbo].[Security_RoleAssignment] ([SecurityRoleAssignmentId], [RoleParticipant], [Role], [Scope], [CheckMode], [IsOnlyForOwner])
    VALUES (@SecurityRoleAssignmentId, @RoleParticipant, @Role, @Scope, @CheckMode, @IsOnlyForOwner)
GO

CREATE PROCEDURE [dbo].[mc_Security_RoleAssignmentUpdate] @SecurityRoleAssignmentId uniqueidentifier, @RoleParticipant uniqueidentifier,
    @Role nvarchar(255), @Scope ntext, @CheckMode int, @IsOnlyForOwner bit
AS
    UPDATE [dbo].[Security_RoleAssignment] SET [RoleParticipant] = @RoleParticipant, [Role] = @Role, [Scope] = @Scope, [CheckMode] = @CheckMode,
        [IsOnlyForOwner] = @IsOnlyForOwner WHERE [SecurityRoleAssignmentId] = @SecurityRoleAssignmentId
GO

CREATE PROCEDURE [dbo].[mc_Security_RoleAssignmentDelete] @SecurityRoleAssignmentId uniqueidentifier
AS
    DELETE FROM [dbo].[Security_RoleAssignment] WHERE [SecurityRoleAssignmentId] = @SecurityRoleAssignmentId
GO

CREATE PROCEDURE [dbo].[mc_Security_RoleAssignmentSelect] @SecurityRoleAssignmentId uniqueidentifier
AS
    SELECT [SecurityRoleAssignmentId], [RoleParticipant], [Role], [Scope], [CheckMode], [IsOnlyForOwner] FROM [dbo].[Security_RoleAssignment]
    WHERE [SecurityRoleAssignmentId] = @SecurityRoleAssignmentId
GO
