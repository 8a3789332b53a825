-- The membership and role store of the customer membership and role providers (Customers/Profile/Providers:
-- CustomerSqlMembershipProvider and CustomerSqlRoleProvider, on the framework's SqlMembershipProvider and
-- SqlRoleProvider): users, their passwords and lock-out state, roles and the users in them, per application, and the
-- procedures those providers call, with the return codes they read (0 done; 1 not found or taken; 2 not empty or not
-- found; 3 wrong answer, already in the role or not in it; 6 and 7 user name and e-mail taken; 99 locked out).

CREATE TABLE [dbo].[aspnet_SchemaVersions] (
    [Feature] nvarchar(128) NOT NULL,
    [CompatibleSchemaVersion] nvarchar(128) NOT NULL
)
GO

INSERT INTO [dbo].[aspnet_SchemaVersions] ([Feature], [CompatibleSchemaVersion]) VALUES ('membership', '1')
GO

INSERT INTO [dbo].[aspnet_SchemaVersions] ([Feature], [CompatibleSchemaVersion]) VALUES ('role manager', '1')
GO

CREATE TABLE [dbo].[aspnet_Applications] (
    [ApplicationId] uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplicationName] nvarchar(256) NOT NULL,
    [LoweredApplicationName] nvarchar(256) NOT NULL
)
GO

CREATE TABLE [dbo].[aspnet_Users] (
    [UserId] uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplicationId] uniqueidentifier NOT NULL,
    [UserName] nvarchar(256) NOT NULL,
    [LoweredUserName] nvarchar(256) NOT NULL,
    [LastActivityDate] datetime NOT NULL
)
GO

CREATE TABLE [dbo].[aspnet_Membership] (
    [UserId] uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplicationId] uniqueidentifier NOT NULL,
    [Password] nvarchar(128) NOT NULL,
    [PasswordFormat] int NOT NULL,
    [PasswordSalt] nvarchar(128) NOT NULL,
    [Email] nvarchar(256) NULL,
    [LoweredEmail] nvarchar(256) NULL,
    [PasswordQuestion] nvarchar(256) NULL,
    [PasswordAnswer] nvarchar(128) NULL,
    [IsApproved] bit NOT NULL,
    [IsLockedOut] bit NOT NULL,
    [CreateDate] datetime NOT NULL,
    [LastLoginDate] datetime NOT NULL,
    [LastPasswordChangedDate] datetime NOT NULL,
    [LastLockoutDate] datetime NOT NULL,
    [FailedPasswordAttemptCount] int NOT NULL,
    [FailedPasswordAttemptWindowStart] datetime NOT NULL,
    [Comment] ntext NULL
)
GO

CREATE TABLE [dbo].[aspnet_Roles] (
    [RoleId] uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplicationId] uniqueidentifier NOT NULL,
    [RoleName] nvarchar(256) NOT NULL,
    [LoweredRoleName] nvarchar(256) NOT NULL
)
GO

CREATE TABLE [dbo].[aspnet_UsersInRoles] (
    [UserId] uniqueidentifier NOT NULL,
    [RoleId] uniqueidentifier NOT NULL
)
GO

CREATE PROCEDURE [dbo].[aspnet_CheckSchemaVersion] @Feature nvarchar(128), @CompatibleSchemaVersion nvarchar(128)
AS
BEGIN
    IF EXISTS (SELECT * FROM [dbo].[aspnet_SchemaVersions] WHERE [Feature] = LOWER(@Feature) AND [CompatibleSchemaVersion] = @CompatibleSchemaVersion)
        RETURN 0
    RETURN 1
END
GO

-- The application of the name, added the first time a user or role is made in it.
CREATE PROCEDURE [dbo].[aspnet_Applications_CreateApplication] @ApplicationName nvarchar(256), @ApplicationId uniqueidentifier OUTPUT
AS
BEGIN
    SELECT @ApplicationId = [ApplicationId] FROM [dbo].[aspnet_Applications] WHERE [LoweredApplicationName] = LOWER(@ApplicationName)
    IF @ApplicationId IS NULL
    BEGIN
        SET @ApplicationId = NEWID()
        INSERT INTO [dbo].[aspnet_Applications] ([ApplicationId], [ApplicationName], [LoweredApplicationName])
        VALUES (@ApplicationId, @ApplicationName, LOWER(@ApplicationName))
    END
END
GO

CREATE PROCEDURE [dbo].[aspnet_Membership_CreateUser] @ApplicationName nvarchar(256), @UserName nvarchar(256), @Password nvarchar(128),
    @PasswordSalt nvarchar(128), @Email nvarchar(256), @PasswordQuestion nvarchar(256), @PasswordAnswer nvarchar(128), @IsApproved bit,
    @CurrentTimeUtc datetime, @CreateDate datetime, @UniqueEmail int, @PasswordFormat int, @UserId uniqueidentifier OUTPUT
AS
BEGIN
    DECLARE @ApplicationId uniqueidentifier
    EXEC [dbo].[aspnet_Applications_CreateApplication] @ApplicationName = @ApplicationName, @ApplicationId = @ApplicationId OUTPUT
    IF EXISTS (SELECT * FROM [dbo].[aspnet_Users] WHERE [ApplicationId] = @ApplicationId AND [LoweredUserName] = LOWER(@UserName))
        RETURN 6
    IF @UniqueEmail = 1 AND EXISTS (SELECT * FROM [dbo].[aspnet_Membership] WHERE [ApplicationId] = @ApplicationId AND [LoweredEmail] = LOWER(@Email))
        RETURN 7
    IF @UserId IS NULL
        SET @UserId = NEWID()
    ELSE IF EXISTS (SELECT * FROM [dbo].[aspnet_Users] WHERE [UserId] = @UserId)
        RETURN 10
    INSERT INTO [dbo].[aspnet_Users] ([UserId], [ApplicationId], [UserName], [LoweredUserName], [LastActivityDate])
    VALUES (@UserId, @ApplicationId, @UserName, LOWER(@UserName), @CreateDate)
    INSERT INTO [dbo].[aspnet_Membership] ([UserId], [ApplicationId], [Password], [PasswordFormat], [PasswordSalt], [Email], [LoweredEmail],
        [PasswordQuestion], [PasswordAnswer], [IsApproved], [IsLockedOut], [CreateDate], [LastLoginDate], [LastPasswordChangedDate],
        [LastLockoutDate], [FailedPasswordAttemptCount], [FailedPasswordAttemptWindowStart])
    VALUES (@UserId, @ApplicationId, @Password, @PasswordFormat, @PasswordSalt, @Email, LOWER(@Email), @PasswordQuestion, @PasswordAnswer,
        @IsApproved, 0, @CreateDate, @CreateDate, @CreateDate, '1754-01-01', 0, '1754-01-01')
    RETURN 0
END
GO

CREATE PROCEDURE [dbo].[aspnet_Membership_GetUserByName] @ApplicationName nvarchar(256), @UserName nvarchar(256), @CurrentTimeUtc datetime,
    @UpdateLastActivity bit
AS
BEGIN
    DECLARE @UserId uniqueidentifier
    SELECT @UserId = u.[UserId] FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName)
    IF @UserId IS NULL
        RETURN -1
    IF @UpdateLastActivity = 1
        UPDATE [dbo].[aspnet_Users] SET [LastActivityDate] = @CurrentTimeUtc WHERE [UserId] = @UserId
    SELECT m.[Email], m.[PasswordQuestion], m.[Comment], m.[IsApproved], m.[CreateDate], m.[LastLoginDate], u.[LastActivityDate],
        m.[LastPasswordChangedDate], u.[UserId], m.[IsLockedOut], m.[LastLockoutDate]
    FROM [dbo].[aspnet_Users] u JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId] WHERE u.[UserId] = @UserId
    RETURN 0
END
GO

-- The stored password with its format and salt, unless the user is locked out (99).
CREATE PROCEDURE [dbo].[aspnet_Membership_GetPasswordWithFormat] @ApplicationName nvarchar(256), @UserName nvarchar(256),
    @UpdateLastLoginActivityDate bit, @CurrentTimeUtc datetime
AS
BEGIN
    DECLARE @UserId uniqueidentifier
    DECLARE @IsLockedOut bit
    SELECT @UserId = u.[UserId], @IsLockedOut = m.[IsLockedOut] FROM [dbo].[aspnet_Applications] a
    JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId] JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName)
    IF @UserId IS NULL
        RETURN 1
    IF @IsLockedOut = 1
        RETURN 99
    SELECT m.[Password], m.[PasswordFormat], m.[PasswordSalt], m.[FailedPasswordAttemptCount], 0, m.[IsApproved], m.[LastLoginDate],
        u.[LastActivityDate]
    FROM [dbo].[aspnet_Users] u JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId] WHERE u.[UserId] = @UserId
    RETURN 0
END
GO

-- After a password check: a wrong password counts within the attempt window and locks the user at the maximum; a
-- right one clears the count.
CREATE PROCEDURE [dbo].[aspnet_Membership_UpdateUserInfo] @ApplicationName nvarchar(256), @UserName nvarchar(256), @IsPasswordCorrect bit,
    @UpdateLastLoginActivityDate bit, @MaxInvalidPasswordAttempts int, @PasswordAttemptWindow int, @CurrentTimeUtc datetime,
    @LastLoginDate datetime, @LastActivityDate datetime
AS
BEGIN
    DECLARE @UserId uniqueidentifier
    DECLARE @IsLockedOut bit
    DECLARE @FailedCount int
    DECLARE @WindowStart datetime
    SELECT @UserId = u.[UserId], @IsLockedOut = m.[IsLockedOut], @FailedCount = m.[FailedPasswordAttemptCount],
        @WindowStart = m.[FailedPasswordAttemptWindowStart]
    FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName)
    IF @UserId IS NULL
        RETURN 1
    IF @IsLockedOut = 1
        RETURN 2
    IF @IsPasswordCorrect = 0
    BEGIN
        IF @CurrentTimeUtc > DATEADD(minute, @PasswordAttemptWindow, @WindowStart)
        BEGIN
            SET @FailedCount = 1
            SET @WindowStart = @CurrentTimeUtc
        END
        ELSE
            SET @FailedCount = @FailedCount + 1
        IF @FailedCount >= @MaxInvalidPasswordAttempts
            UPDATE [dbo].[aspnet_Membership] SET [IsLockedOut] = 1, [LastLockoutDate] = @CurrentTimeUtc,
                [FailedPasswordAttemptCount] = @FailedCount, [FailedPasswordAttemptWindowStart] = @WindowStart WHERE [UserId] = @UserId
        ELSE
            UPDATE [dbo].[aspnet_Membership] SET [FailedPasswordAttemptCount] = @FailedCount,
                [FailedPasswordAttemptWindowStart] = @WindowStart WHERE [UserId] = @UserId
        RETURN 0
    END
    UPDATE [dbo].[aspnet_Membership] SET [FailedPasswordAttemptCount] = 0, [FailedPasswordAttemptWindowStart] = '1754-01-01' WHERE [UserId] = @UserId
    IF @UpdateLastLoginActivityDate = 1
    BEGIN
        UPDATE [dbo].[aspnet_Membership] SET [LastLoginDate] = @CurrentTimeUtc WHERE [UserId] = @UserId
        UPDATE [dbo].[aspnet_Users] SET [LastActivityDate] = @CurrentTimeUtc WHERE [UserId] = @UserId
    END
    RETURN 0
END
GO

CREATE PROCEDURE [dbo].[aspnet_Membership_SetPassword] @ApplicationName nvarchar(256), @UserName nvarchar(256), @NewPassword nvarchar(128),
    @PasswordSalt nvarchar(128), @CurrentTimeUtc datetime, @PasswordFormat int
AS
BEGIN
    DECLARE @UserId uniqueidentifier
    SELECT @UserId = u.[UserId] FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName)
    IF @UserId IS NULL
        RETURN 1
    UPDATE [dbo].[aspnet_Membership] SET [Password] = @NewPassword, [PasswordFormat] = @PasswordFormat, [PasswordSalt] = @PasswordSalt,
        [LastPasswordChangedDate] = @CurrentTimeUtc WHERE [UserId] = @UserId
    RETURN 0
END
GO

CREATE PROCEDURE [dbo].[aspnet_Membership_ResetPassword] @ApplicationName nvarchar(256), @UserName nvarchar(256), @NewPassword nvarchar(128),
    @MaxInvalidPasswordAttempts int, @PasswordAttemptWindow int, @PasswordSalt nvarchar(128), @CurrentTimeUtc datetime, @PasswordFormat int,
    @PasswordAnswer nvarchar(128)
AS
BEGIN
    DECLARE @UserId uniqueidentifier
    DECLARE @IsLockedOut bit
    DECLARE @Answer nvarchar(128)
    SELECT @UserId = u.[UserId], @IsLockedOut = m.[IsLockedOut], @Answer = m.[PasswordAnswer] FROM [dbo].[aspnet_Applications] a
    JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId] JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName)
    IF @UserId IS NULL
        RETURN 1
    IF @IsLockedOut = 1
        RETURN 99
    IF @PasswordAnswer IS NOT NULL AND (@Answer IS NULL OR @Answer <> @PasswordAnswer)
        RETURN 3
    UPDATE [dbo].[aspnet_Membership] SET [Password] = @NewPassword, [PasswordFormat] = @PasswordFormat, [PasswordSalt] = @PasswordSalt,
        [LastPasswordChangedDate] = @CurrentTimeUtc WHERE [UserId] = @UserId
    RETURN 0
END
GO

CREATE PROCEDURE [dbo].[aspnet_Membership_UnlockUser] @ApplicationName nvarchar(256), @UserName nvarchar(256)
AS
BEGIN
    DECLARE @UserId uniqueidentifier
    SELECT @UserId = u.[UserId] FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName)
    IF @UserId IS NULL
        RETURN 1
    UPDATE [dbo].[aspnet_Membership] SET [IsLockedOut] = 0, [FailedPasswordAttemptCount] = 0, [FailedPasswordAttemptWindowStart] = '1754-01-01',
        [LastLockoutDate] = '1754-01-01' WHERE [UserId] = @UserId
    RETURN 0
END
GO

CREATE PROCEDURE [dbo].[aspnet_Membership_UpdateUser] @ApplicationName nvarchar(256), @UserName nvarchar(256), @Email nvarchar(256),
    @Comment ntext, @IsApproved bit, @LastLoginDate datetime, @LastActivityDate datetime, @UniqueEmail int, @CurrentTimeUtc datetime
AS
BEGIN
    DECLARE @UserId uniqueidentifier
    DECLARE @ApplicationId uniqueidentifier
    SELECT @UserId = u.[UserId], @ApplicationId = a.[ApplicationId] FROM [dbo].[aspnet_Applications] a
    JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName)
    IF @UserId IS NULL
        RETURN 1
    IF @UniqueEmail = 1 AND EXISTS (SELECT * FROM [dbo].[aspnet_Membership] WHERE [ApplicationId] = @ApplicationId AND [UserId] <> @UserId
        AND [LoweredEmail] = LOWER(@Email))
        RETURN 7
    UPDATE [dbo].[aspnet_Users] SET [LastActivityDate] = @LastActivityDate WHERE [UserId] = @UserId
    UPDATE [dbo].[aspnet_Membership] SET [Email] = @Email, [LoweredEmail] = LOWER(@Email), [Comment] = @Comment, [IsApproved] = @IsApproved,
        [LastLoginDate] = @LastLoginDate WHERE [UserId] = @UserId
    RETURN 0
END
GO

CREATE PROCEDURE [dbo].[aspnet_Roles_CreateRole] @ApplicationName nvarchar(256), @RoleName nvarchar(256)
AS
BEGIN
    DECLARE @ApplicationId uniqueidentifier
    EXEC [dbo].[aspnet_Applications_CreateApplication] @ApplicationName = @ApplicationName, @ApplicationId = @ApplicationId OUTPUT
    IF EXISTS (SELECT * FROM [dbo].[aspnet_Roles] WHERE [ApplicationId] = @ApplicationId AND [LoweredRoleName] = LOWER(@RoleName))
        RETURN 1
    INSERT INTO [dbo].[aspnet_Roles] ([RoleId], [ApplicationId], [RoleName], [LoweredRoleName]) VALUES (NEWID(), @ApplicationId, @RoleName, LOWER(@RoleName))
    RETURN 0
END
GO

CREATE PROCEDURE [dbo].[aspnet_Roles_DeleteRole] @ApplicationName nvarchar(256), @RoleName nvarchar(256), @DeleteOnlyIfRoleIsEmpty bit
AS
BEGIN
    DECLARE @RoleId uniqueidentifier
    SELECT @RoleId = r.[RoleId] FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Roles] r ON r.[ApplicationId] = a.[ApplicationId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND r.[LoweredRoleName] = LOWER(@RoleName)
    IF @RoleId IS NULL
        RETURN 1
    IF @DeleteOnlyIfRoleIsEmpty = 1 AND EXISTS (SELECT * FROM [dbo].[aspnet_UsersInRoles] WHERE [RoleId] = @RoleId)
        RETURN 2
    DELETE FROM [dbo].[aspnet_UsersInRoles] WHERE [RoleId] = @RoleId
    DELETE FROM [dbo].[aspnet_Roles] WHERE [RoleId] = @RoleId
    RETURN 0
END
GO

CREATE PROCEDURE [dbo].[aspnet_Roles_RoleExists] @ApplicationName nvarchar(256), @RoleName nvarchar(256)
AS
BEGIN
    IF EXISTS (SELECT * FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Roles] r ON r.[ApplicationId] = a.[ApplicationId]
        WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND r.[LoweredRoleName] = LOWER(@RoleName))
        RETURN 1
    RETURN 0
END
GO

CREATE PROCEDURE [dbo].[aspnet_UsersInRoles_IsUserInRole] @ApplicationName nvarchar(256), @UserName nvarchar(256), @RoleName nvarchar(256)
AS
BEGIN
    IF EXISTS (SELECT * FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
        JOIN [dbo].[aspnet_UsersInRoles] ur ON ur.[UserId] = u.[UserId] JOIN [dbo].[aspnet_Roles] r ON r.[RoleId] = ur.[RoleId]
        WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName) AND r.[LoweredRoleName] = LOWER(@RoleName))
        RETURN 1
    RETURN 0
END
GO

-- Each user of the comma-separated @UserNames into each role of @RoleNames: 2 when a user or role is not found, 3 when a
-- user is already in one of the roles (nothing is added then).
CREATE PROCEDURE [dbo].[aspnet_UsersInRoles_AddUsersToRoles] @ApplicationName nvarchar(256), @RoleNames nvarchar(4000), @UserNames nvarchar(4000),
    @CurrentTimeUtc datetime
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
        RETURN 2
    SET @Pass = 0
    -- The first pass checks every pair, the second adds them.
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
                RETURN 2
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
                IF @Pass = 0 AND EXISTS (SELECT * FROM [dbo].[aspnet_UsersInRoles] WHERE [UserId] = @UserId AND [RoleId] = @RoleId)
                    RETURN 3
                IF @Pass = 1
                    INSERT INTO [dbo].[aspnet_UsersInRoles] ([UserId], [RoleId]) VALUES (@UserId, @RoleId)
            END
        END
        SET @Pass = @Pass + 1
    END
    RETURN 0
END
GO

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

-- The user's rows of the tables the mask names (1 membership, 2 roles), and the user once no membership row is left.
CREATE PROCEDURE [dbo].[aspnet_Users_DeleteUser] @ApplicationName nvarchar(256), @UserName nvarchar(256), @TablesToDeleteFrom int,
    @NumTablesDeletedFrom int OUTPUT
AS
BEGIN
    DECLARE @UserId uniqueidentifier
    SET @NumTablesDeletedFrom = 0
    SELECT @UserId = u.[UserId] FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName)
    IF @UserId IS NULL
        RETURN 1
    IF (@TablesToDeleteFrom & 1) <> 0
    BEGIN
        DELETE FROM [dbo].[aspnet_Membership] WHERE [UserId] = @UserId
        SET @NumTablesDeletedFrom = @NumTablesDeletedFrom + 1
    END
    IF (@TablesToDeleteFrom & 2) <> 0
    BEGIN
        DELETE FROM [dbo].[aspnet_UsersInRoles] WHERE [UserId] = @UserId
        SET @NumTablesDeletedFrom = @NumTablesDeletedFrom + 1
    END
    IF NOT EXISTS (SELECT * FROM [dbo].[aspnet_Membership] WHERE [UserId] = @UserId)
        DELETE FROM [dbo].[aspnet_Users] WHERE [UserId] = @UserId
    RETURN 0
END
GO

-- The names of the user's roles (the role provider's GetRolesForUser, which a signed-in user's role principal asks).
CREATE PROCEDURE [dbo].[aspnet_UsersInRoles_GetRolesForUser] @ApplicationName nvarchar(256), @UserName nvarchar(256)
AS
BEGIN
    SELECT r.[RoleName] FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    JOIN [dbo].[aspnet_UsersInRoles] ur ON ur.[UserId] = u.[UserId] JOIN [dbo].[aspnet_Roles] r ON r.[RoleId] = ur.[RoleId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] = LOWER(@UserName)
    ORDER BY r.[RoleName]
    RETURN 0
END
GO
