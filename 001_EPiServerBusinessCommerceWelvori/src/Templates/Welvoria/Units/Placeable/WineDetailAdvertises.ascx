<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.WineDetailAdvertises" %>
<div class="enoAdvertises">
    <div><%= FirstAdvertise %></div>
    <div><%= SecondAdvertise %></div>
    <div><%= ThirdAdvertise %></div>
</div>
