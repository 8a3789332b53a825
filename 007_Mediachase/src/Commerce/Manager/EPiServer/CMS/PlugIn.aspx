<%@ Page Language="C#" %>
<%@ Import Namespace="EPiServer.DynamicContent" %>
<%@ Import Namespace="EPiServer.PlugIn" %>
<%-- Stands in for the CMS host's edit and admin UI where it shows a plug-in's user control, which the host's UI files
     hold and the tree does not. ?plugin= names the plug-in's class (assembly-qualified): an admin plug-in (GuiPlugIn)
     shows the control of its Url; dynamic content (DynamicContentPlugIn) shows the settings control of its Url for the
     content whose State ?state= gives, and OK has the control write its values into the content (PrepareForSave) and
     shows the content's State as the editor's text keeps it. --%>
<script runat="server">
    private IDynamicContentControl _content;
    private DynamicContentEditControl _settings;

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        Type type = Type.GetType(Request.QueryString["plugin"] ?? string.Empty, false);
        GuiPlugInAttribute gui = type == null ? null : (GuiPlugInAttribute)Attribute.GetCustomAttribute(type, typeof(GuiPlugInAttribute));
        DynamicContentPlugInAttribute dynamicContent = type == null ? null : (DynamicContentPlugInAttribute)Attribute.GetCustomAttribute(type, typeof(DynamicContentPlugInAttribute));
        if (gui == null && dynamicContent == null)
        {
            throw new HttpException(404, "No plug-in " + Request.QueryString["plugin"]);
        }
        Control control = LoadControl(gui != null ? gui.Url : dynamicContent.Url);
        if (gui == null)
        {
            _content = (IDynamicContentControl)Activator.CreateInstance(type);
            _content.State = Request.QueryString["state"] ?? string.Empty;
            _settings = (DynamicContentEditControl)control;
            _settings.DynamicContent = _content;
        }
        OkButton.Visible = _settings != null;
        PlugInPlace.Controls.Add(control);
    }

    protected void OkButton_Click(object sender, EventArgs e)
    {
        if (!IsValid)
        {
            return;
        }
        _settings.PrepareForSave();
        SavedState.Text = HttpUtility.HtmlEncode(_content.State);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Plug-in</title></head>
<body>
    <form id="PlugInForm" runat="server">
        <asp:ScriptManager ID="ScriptManager" runat="server" />
        <asp:PlaceHolder ID="PlugInPlace" runat="server" />
        <asp:Button ID="OkButton" runat="server" Text="OK" OnClick="OkButton_Click" />
        <asp:Label ID="SavedState" runat="server" />
    </form>
</body>
</html>
