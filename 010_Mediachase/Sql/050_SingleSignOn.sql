-- The tickets of the single sign-on service (SingleSignOnService): a ticket is kept hashed with the shared secret, for
-- one user and application until it expires. A check answers whether the ticket of the user is unexpired, with its
-- application, and uses the ticket up; the tickets that have expired go with it.

CREATE TABLE [dbo].[SsoTicket] (
    [SsoTicket] nvarchar(128) NOT NULL PRIMARY KEY,
    [UserName] nvarchar(256) NOT NULL,
    [ApplicationName] nvarchar(256) NULL,
    [ExpirationUtc] datetime NOT NULL
)
GO

CREATE PROCEDURE [dbo].[mc_Security_SsoTicketCreate] @SsoTicket nvarchar(128), @UserName nvarchar(256), @ApplicationName nvarchar(256),
    @ExpirationUtc datetime
AS
    INSERT INTO [dbo].[SsoTicket] ([SsoTicket], [UserName], [ApplicationName], [ExpirationUtc])
    VALUES (@SsoTicket, @UserName, @ApplicationName, @ExpirationUtc)
GO

CREATE PROCEDURE [dbo].[mc_Security_SsoTicketCheck] @UserName nvarchar(256), @SsoTicket nvarchar(128), @UtcNow datetime
AS
BEGIN
    SET NOCOUNT ON
    SELECT CAST(CASE WHEN [ExpirationUtc] > @UtcNow THEN 1 ELSE 0 END AS bit) AS [Valid], [ApplicationName]
    FROM [dbo].[SsoTicket] WHERE [SsoTicket] = @SsoTicket AND [UserName] = @UserName
    DELETE FROM [dbo].[SsoTicket] WHERE ([SsoTicket] = @SsoTicket AND [UserName] = @UserName) OR [ExpirationUtc] <= @UtcNow
END
GO
