<%@ WebHandler Language="C#" Class="Mediachase.Commerce.Manager.Apps.Core.Uploader.DnDUploadHandler" %>
