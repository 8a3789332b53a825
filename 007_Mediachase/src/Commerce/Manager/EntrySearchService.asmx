<%@ WebService Language="C#" Class="Mediachase.Commerce.Manager.EntrySearchService" %>
