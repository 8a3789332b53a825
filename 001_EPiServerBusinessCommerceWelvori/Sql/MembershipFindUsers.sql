-- The members whose e-mail or user name matches a pattern (LIKE, without regard to case), as the membership provider's
-- FindUsersByEmail and FindUsersByName read them: the user name, then the columns of aspnet_Membership_GetUserByName.
-- The storefront's Facebook connect asks for all of them in one page; the number found is the return value.
CREATE PROCEDURE [dbo].[aspnet_Membership_FindUsersByEmail] @ApplicationName nvarchar(256), @EmailToMatch nvarchar(256),
    @PageIndex int, @PageSize int
AS
BEGIN
    DECLARE @TotalRecords int
    SELECT @TotalRecords = COUNT(*) FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND m.[LoweredEmail] LIKE LOWER(@EmailToMatch)
    SELECT u.[UserName], m.[Email], m.[PasswordQuestion], m.[Comment], m.[IsApproved], m.[CreateDate], m.[LastLoginDate], u.[LastActivityDate],
        m.[LastPasswordChangedDate], u.[UserId], m.[IsLockedOut], m.[LastLockoutDate]
    FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND m.[LoweredEmail] LIKE LOWER(@EmailToMatch)
    ORDER BY u.[UserName]
    RETURN @TotalRecords
END
GO

CREATE PROCEDURE [dbo].[aspnet_Membership_FindUsersByName] @ApplicationName nvarchar(256), @UserNameToMatch nvarchar(256),
    @PageIndex int, @PageSize int
AS
BEGIN
    DECLARE @TotalRecords int
    SELECT @TotalRecords = COUNT(*) FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] LIKE LOWER(@UserNameToMatch)
    SELECT u.[UserName], m.[Email], m.[PasswordQuestion], m.[Comment], m.[IsApproved], m.[CreateDate], m.[LastLoginDate], u.[LastActivityDate],
        m.[LastPasswordChangedDate], u.[UserId], m.[IsLockedOut], m.[LastLockoutDate]
    FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Users] u ON u.[ApplicationId] = a.[ApplicationId]
    JOIN [dbo].[aspnet_Membership] m ON m.[UserId] = u.[UserId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName) AND u.[LoweredUserName] LIKE LOWER(@UserNameToMatch)
    ORDER BY u.[UserName]
    RETURN @TotalRecords
END
GO
