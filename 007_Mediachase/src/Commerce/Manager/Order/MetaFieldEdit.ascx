<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Order.MetaFieldEdit" %>
<%@ Register TagPrefix="uc" TagName="MetaFieldEditControl" Src="~/Core/MetaData/Admin/MetaFieldEditControl.ascx" %>
<uc:MetaFieldEditControl ID="MetaFieldEditControl1" runat="server" />
