<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customization.GridTemplates.LeftMenuItemActionsTemplate" %>
