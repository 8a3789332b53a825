-- The storefront's default market (MarketId.Default), which a visitor's profile starts in: US dollars, English.
INSERT INTO [dbo].[Market] ([MarketId], [IsEnabled], [MarketName], [MarketDescription], [DefaultCurrencyCode], [DefaultLanguageCode], [PricesIncludeTax])
VALUES ('DEFAULT', 1, 'Default Market', 'The default market', 'USD', 'en', 0)
GO
INSERT INTO [dbo].[MarketCurrencies] ([MarketId], [CurrencyCode]) VALUES ('DEFAULT', 'USD')
GO
INSERT INTO [dbo].[MarketLanguages] ([MarketId], [LanguageCode]) VALUES ('DEFAULT', 'en')
GO
