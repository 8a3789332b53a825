<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Carousel.aspx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.Carousel" %>
<div id="HomeSlide" runat="server" class="enoHomeSlide"></div>
