<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="Advertises.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.Advertises" %>
<div class="enoAdvertises"></div>
