-- The abstract meta class of the order forms' payments (their table OrderFormPayment), the parent of the payment
-- classes of 010_Orders.sql: the back office's payment edit dialog offers its child classes as the payment types.
INSERT INTO [dbo].[MetaClass] ([Namespace], [Name], [FriendlyName], [IsSystem], [IsAbstract], [ParentClassId], [TableName]) VALUES
    ('Mediachase.Commerce.Orders.System', 'OrderFormPayment', 'Order Form Payment', 0, 1, 0, 'OrderFormPayment')
GO
UPDATE [dbo].[MetaClass] SET [ParentClassId] = (SELECT [MetaClassId] FROM [dbo].[MetaClass] WHERE [Name] = 'OrderFormPayment')
WHERE [Namespace] = 'Mediachase.Commerce.Orders.System' AND [Name] IN ('OtherPayment', 'CreditCardPayment', 'InvoicePayment', 'ExchangePayment')
GO
