<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Catalog.Tabs.WarehouseInventoryEditTab" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<asp:UpdatePanel ID="WarehouseUpdatePanel" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Label ID="Label1" runat="server" />
<asp:DropDownList ID="WarehouseList" runat="server" />
<asp:Label ID="Label3" runat="server" />
<asp:TextBox ID="InStockQty" runat="server" />
<asp:RequiredFieldValidator ID="InStockRequired" runat="server" ControlToValidate="InStockQty" Display="Dynamic" ErrorMessage="*" />
<asp:RangeValidator ID="InStockRange" runat="server" ControlToValidate="InStockQty" Display="Dynamic" ErrorMessage="*" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
<asp:Label ID="Label2" runat="server" />
<asp:TextBox ID="ReservedQty" runat="server" />
<asp:RequiredFieldValidator ID="ReservedQtyRequired" runat="server" ControlToValidate="ReservedQty" Display="Dynamic" ErrorMessage="*" />
<asp:RangeValidator ID="ReservedQtyRange" runat="server" ControlToValidate="ReservedQty" Display="Dynamic" ErrorMessage="*" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
<asp:CompareValidator ID="ReservedQtyValidator" runat="server" ControlToValidate="ReservedQty" Display="Dynamic" ErrorMessage="*" Operator="DataTypeCheck" Type="String" />
<asp:Label ID="Label4" runat="server" />
<asp:TextBox ID="ReorderMinQty" runat="server" />
<asp:RequiredFieldValidator ID="ReorderMinQtyRequired" runat="server" ControlToValidate="ReorderMinQty" Display="Dynamic" ErrorMessage="*" />
<asp:RangeValidator ID="ReorderMinQtyRange" runat="server" ControlToValidate="ReorderMinQty" Display="Dynamic" ErrorMessage="*" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
<asp:Label ID="Label6" runat="server" />
<asp:TextBox ID="PreorderQty" runat="server" />
<asp:RequiredFieldValidator ID="PreorderQtyRequired" runat="server" ControlToValidate="PreorderQty" Display="Dynamic" ErrorMessage="*" />
<asp:RangeValidator ID="PreorderQtyRange" runat="server" ControlToValidate="PreorderQty" Display="Dynamic" ErrorMessage="*" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
<asp:Label ID="Label7" runat="server" />
<c1:CalendarDatePicker ID="PreorderAvail" runat="server" />
<asp:Label ID="Label9" runat="server" />
<asp:TextBox ID="BackorderQty" runat="server" />
<asp:RequiredFieldValidator ID="BackorderQtyRequired" runat="server" ControlToValidate="BackorderQty" Display="Dynamic" ErrorMessage="*" />
<asp:RangeValidator ID="BackorderQtyRange" runat="server" ControlToValidate="BackorderQty" Display="Dynamic" ErrorMessage="*" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
<asp:Label ID="Label11" runat="server" />
<c1:CalendarDatePicker ID="BackorderAvail" runat="server" />
<asp:Label ID="Label10" runat="server" />
<asp:DropDownList ID="InventoryStatusList" runat="server"><asp:ListItem Value="True" Text="Enabled" /><asp:ListItem Value="False" Text="Disabled" /></asp:DropDownList>
