<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Order.Tabs.TaxExportTab" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="c2" Namespace="Mediachase.Commerce.Manager.Apps.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<asp:Literal ID="Literal1" runat="server" />
<asp:Literal ID="Literal2" runat="server" />
<asp:UpdatePanel ID="MainPanel" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
<asp:Label ID="lblFilesListHeader" runat="server" />
<asp:UpdatePanel ID="FilesPanel" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<c1:FileListControl ID="FilesControl" runat="server" />
<c2:ProgressControl ID="ProgressControl1" runat="server" />
