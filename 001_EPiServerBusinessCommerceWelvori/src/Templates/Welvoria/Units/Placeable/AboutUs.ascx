<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="AboutUs.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.AboutUs" %>
<div class="enoAboutUs"></div>
