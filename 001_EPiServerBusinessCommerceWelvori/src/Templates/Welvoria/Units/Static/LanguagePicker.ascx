<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.LanguagePicker" %>
<asp:DropDownList ID="LanguageList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="LanguageList_SelectedIndexChanged" />
<input type="hidden" id="hashTag" runat="server" />
