-- A contact's role assignments in the back office (Apps/Customer: the role assignment dialog and the delete command of
-- the contact's role list) take the contact's user out of a role through the commerce role provider (part 010's
-- CustomerSqlRoleProvider, tables of 010_Mediachase/Sql/033_Membership.sql), which other users of the role keep.

-- Each user of the comma-separated @UserNames out of each role of @RoleNames: 1 when a user is not found, 2 when a role
-- is not found, 3 when a user is not in one of the roles (nothing is removed then).
CREATE PROCEDURE [dbo].[aspnet_UsersInRoles_RemoveUsersFromRoles] @ApplicationName nvarchar(256), @UserNames nvarchar(4000), @RoleNames nvarchar(4000)
AS
BEGIN
    DECLARE @ApplicationId uniqueidentifier
    DECLARE @Users nvarchar(4000)
    DECLARE @Roles nvarchar(4000)
    DECLARE @UserName nvarchar(256)
    DECLARE @RoleName nvarchar(256)
    DECLARE @UserId uniqueidentifier
    DECLARE @RoleId uniqueidentifier
    DECLARE @Pass int
    DECLARE @At int
    SELECT @ApplicationId = [ApplicationId] FROM [dbo].[aspnet_Applications] WHERE [LoweredApplicationName] = LOWER(@ApplicationName)
    IF @ApplicationId IS NULL
        RETURN 1
    SET @Pass = 0
    -- The first pass checks every pair, the second removes them.
    WHILE @Pass < 2
    BEGIN
        SET @Users = @UserNames + ','
        WHILE LEN(@Users) > 0
        BEGIN
            SET @At = CHARINDEX(',', @Users)
            SET @UserName = SUBSTRING(@Users, 1, @At - 1)
            SET @Users = SUBSTRING(@Users, @At + 1, 4000)
            SET @UserId = NULL
            SELECT @UserId = [UserId] FROM [dbo].[aspnet_Users] WHERE [ApplicationId] = @ApplicationId AND [LoweredUserName] = LOWER(@UserName)
            IF @UserId IS NULL
                RETURN 1
            SET @Roles = @RoleNames + ','
            WHILE LEN(@Roles) > 0
            BEGIN
                SET @At = CHARINDEX(',', @Roles)
                SET @RoleName = SUBSTRING(@Roles, 1, @At - 1)
                SET @Roles = SUBSTRING(@Roles, @At + 1, 4000)
                SET @RoleId = NULL
                SELECT @RoleId = [RoleId] FROM [dbo].[aspnet_Roles] WHERE [ApplicationId] = @ApplicationId AND [LoweredRoleName] = LOWER(@RoleName)
                IF @RoleId IS NULL
                    RETURN 2
                IF @Pass = 0 AND NOT EXISTS (SELECT * FROM [dbo].[aspnet_UsersInRoles] WHERE [UserId] = @UserId AND [RoleId] = @RoleId)
                    RETURN 3
                IF @Pass = 1
                    DELETE FROM [dbo].[aspnet_UsersInRoles] WHERE [UserId] = @UserId AND [RoleId] = @RoleId
            END
        END
        SET @Pass = @Pass + 1
    END
    RETURN 0
END
GO
