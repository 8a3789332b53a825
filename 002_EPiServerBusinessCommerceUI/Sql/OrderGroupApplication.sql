-- The application of each order group, which the sales gadget's report (OrderGadgetController) filters on.
-- This version's orders keep no application of their own: every order group belongs to the one application of
-- the database (010's Sql/031_Application.sql).
ALTER TABLE [dbo].[OrderGroup] ADD [ApplicationId] uniqueidentifier NOT NULL DEFAULT '6B1C3A0E-5F2D-4E8A-9C71-0D4B2F6A8E13'
GO
