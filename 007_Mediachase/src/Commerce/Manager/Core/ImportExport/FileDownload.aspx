<%@ Page Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Core.ImportExport.FileDownload" %>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
	<form id="Form1" runat="server"><asp:Literal ID="Literal1" runat="server" /></form>
</body>
</html>
