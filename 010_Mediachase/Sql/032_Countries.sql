-- Countries and their states or provinces (Mediachase.Commerce.Orders.Managers.CountryManager), read into CountryDto's
-- tables Country and StateProvince in that order; a country that is not visible is read only when asked for.
CREATE TABLE [dbo].[Country] (
    [CountryId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(3) NOT NULL UNIQUE,
    [Name] nvarchar(100) NOT NULL,
    [Ordering] int NOT NULL DEFAULT 0,
    [Visible] bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE [dbo].[StateProvince] (
    [StateProvinceId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CountryId] int NOT NULL REFERENCES [Country]([CountryId]) ON DELETE CASCADE,
    [Name] nvarchar(100) NOT NULL,
    [Ordering] int NOT NULL DEFAULT 0,
    [Visible] bit NOT NULL DEFAULT 1
)
GO

CREATE PROCEDURE [dbo].[calretec_Country] @ReturnInactive bit
AS
BEGIN
    SELECT * FROM [dbo].[Country] WHERE [Visible] = 1 OR @ReturnInactive = 1 ORDER BY [Ordering], [Name]
    SELECT s.* FROM [dbo].[StateProvince] s INNER JOIN [dbo].[Country] c ON c.[CountryId] = s.[CountryId]
        WHERE (c.[Visible] = 1 AND s.[Visible] = 1) OR @ReturnInactive = 1 ORDER BY s.[Ordering], s.[Name]
END
GO

CREATE PROCEDURE [dbo].[calretec_Country_Code] @Code nvarchar(3), @ReturnInactive bit
AS
BEGIN
    SELECT * FROM [dbo].[Country] WHERE [Code] = @Code AND ([Visible] = 1 OR @ReturnInactive = 1)
    SELECT s.* FROM [dbo].[StateProvince] s INNER JOIN [dbo].[Country] c ON c.[CountryId] = s.[CountryId]
        WHERE c.[Code] = @Code AND ((c.[Visible] = 1 AND s.[Visible] = 1) OR @ReturnInactive = 1) ORDER BY s.[Ordering], s.[Name]
END
GO
