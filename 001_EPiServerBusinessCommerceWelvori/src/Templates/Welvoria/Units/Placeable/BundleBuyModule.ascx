<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="BundleBuyModule.aspx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.BundleBuyModule" %>
<div class="enoBuyModule" data-code="<%# Code %>"></div>
