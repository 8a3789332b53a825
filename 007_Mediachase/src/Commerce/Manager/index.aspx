<%@ Page Language="C#" %>
<%-- The back office's start page (also where Mono's forms authentication sends a log-in without a return URL): the shell. --%>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		Response.Redirect("~/Apps/Shell/Pages/episerverdefault.aspx");
	}
</script>
