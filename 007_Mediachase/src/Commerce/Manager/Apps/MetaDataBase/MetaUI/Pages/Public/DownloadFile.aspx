<%@ Page Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.MetaDataBase.MetaUI.Pages.Public.DownloadFile" %>
