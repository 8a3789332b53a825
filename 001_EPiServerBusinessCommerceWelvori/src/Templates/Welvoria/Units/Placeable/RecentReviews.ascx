<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="RecentReviews.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.RecentReviews" %>
<asp:Repeater ID="RecentReviewItems" runat="server">
    <ItemTemplate><div class="enoRecentReview"><h4><%# HttpUtility.HtmlEncode(Eval("Header")) %></h4><p><%# HttpUtility.HtmlEncode(Eval("Body")) %></p></div></ItemTemplate>
</asp:Repeater>
