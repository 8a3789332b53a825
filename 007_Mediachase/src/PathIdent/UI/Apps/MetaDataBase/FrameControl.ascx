<%@ Control Language="C#" AutoEventWireup="true" Inherits="PathIdent.UI.Apps.MetaDataBase.FrameControl" %>
