-- The back office's administrator, who logs in on EpiServerLogin.aspx through the commerce membership and roles that
-- web.config names (part 010's CustomerSqlMembershipProvider and CustomerSqlRoleProvider, application ECApplication,
-- tables of 010_Mediachase/Sql/033_Membership.sql): the user admin, password "store" in the clear format (0) that
-- web.config sets, in the roles Admins (the commerce administrator role) and CmsEditors (part 002's gadgets and store);
-- and the roles Registered and Everyone that a contact's new login is given.
INSERT INTO [dbo].[aspnet_Applications] ([ApplicationId], [ApplicationName], [LoweredApplicationName])
VALUES ('6B1C3A0E-5F2D-4E8A-9C71-0D4B2F6A8E13', 'ECApplication', 'ecapplication')
GO

INSERT INTO [dbo].[aspnet_Users] ([UserId], [ApplicationId], [UserName], [LoweredUserName], [LastActivityDate])
VALUES ('A1D3F6C2-0B4E-4C7A-9E21-5F8B3D6A0C11', '6B1C3A0E-5F2D-4E8A-9C71-0D4B2F6A8E13', 'admin', 'admin', '2026-01-01')
GO

INSERT INTO [dbo].[aspnet_Membership] ([UserId], [ApplicationId], [Password], [PasswordFormat], [PasswordSalt], [Email], [LoweredEmail],
    [PasswordQuestion], [PasswordAnswer], [IsApproved], [IsLockedOut], [CreateDate], [LastLoginDate], [LastPasswordChangedDate],
    [LastLockoutDate], [FailedPasswordAttemptCount], [FailedPasswordAttemptWindowStart], [Comment])
VALUES ('A1D3F6C2-0B4E-4C7A-9E21-5F8B3D6A0C11', '6B1C3A0E-5F2D-4E8A-9C71-0D4B2F6A8E13', 'store', 0, '', 'admin@example.com', 'admin@example.com',
    NULL, NULL, 1, 0, '2026-01-01', '2026-01-01', '2026-01-01', '1754-01-01', 0, '1754-01-01', NULL)
GO

INSERT INTO [dbo].[aspnet_Roles] ([RoleId], [ApplicationId], [RoleName], [LoweredRoleName])
VALUES ('3C0E7A51-6D2B-4F98-8A14-B2E5C7D90F01', '6B1C3A0E-5F2D-4E8A-9C71-0D4B2F6A8E13', 'Admins', 'admins')
GO

INSERT INTO [dbo].[aspnet_Roles] ([RoleId], [ApplicationId], [RoleName], [LoweredRoleName])
VALUES ('3C0E7A51-6D2B-4F98-8A14-B2E5C7D90F02', '6B1C3A0E-5F2D-4E8A-9C71-0D4B2F6A8E13', 'CmsEditors', 'cmseditors')
GO

INSERT INTO [dbo].[aspnet_Roles] ([RoleId], [ApplicationId], [RoleName], [LoweredRoleName])
VALUES ('3C0E7A51-6D2B-4F98-8A14-B2E5C7D90F03', '6B1C3A0E-5F2D-4E8A-9C71-0D4B2F6A8E13', 'Registered', 'registered')
GO

INSERT INTO [dbo].[aspnet_Roles] ([RoleId], [ApplicationId], [RoleName], [LoweredRoleName])
VALUES ('3C0E7A51-6D2B-4F98-8A14-B2E5C7D90F04', '6B1C3A0E-5F2D-4E8A-9C71-0D4B2F6A8E13', 'Everyone', 'everyone')
GO

INSERT INTO [dbo].[aspnet_UsersInRoles] ([UserId], [RoleId]) VALUES ('A1D3F6C2-0B4E-4C7A-9E21-5F8B3D6A0C11', '3C0E7A51-6D2B-4F98-8A14-B2E5C7D90F01')
GO

INSERT INTO [dbo].[aspnet_UsersInRoles] ([UserId], [RoleId]) VALUES ('A1D3F6C2-0B4E-4C7A-9E21-5F8B3D6A0C11', '3C0E7A51-6D2B-4F98-8A14-B2E5C7D90F02')
GO
