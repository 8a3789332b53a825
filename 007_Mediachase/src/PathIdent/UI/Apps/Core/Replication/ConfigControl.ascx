<%@ Control Language="C#" AutoEventWireup="true" Inherits="PathIdent.UI.Apps.Core.Replication.ConfigControl" %>
