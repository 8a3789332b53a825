-- Every role of the application, by name: the role list of the storefront's RoleHelper (Roles.GetAllRoles, through the
-- customer role provider), which assigns a new member the roles that exist.
CREATE PROCEDURE [dbo].[aspnet_Roles_GetAllRoles] @ApplicationName nvarchar(256)
AS
BEGIN
    SELECT r.[RoleName] FROM [dbo].[aspnet_Applications] a JOIN [dbo].[aspnet_Roles] r ON r.[ApplicationId] = a.[ApplicationId]
    WHERE a.[LoweredApplicationName] = LOWER(@ApplicationName)
    ORDER BY r.[RoleName]
END
GO
