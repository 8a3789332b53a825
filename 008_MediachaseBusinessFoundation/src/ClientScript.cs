using System;
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Registers client script through the page's script manager when it has one (so partial
	/// updates get it too), else through the page.
	/// </summary>
	public static class ClientScript
	{
		public static void RegisterStartupScript(Page page, Type type, string key, string script, bool addScriptTags)
		{
			if (ScriptManager.GetCurrent(page) != null)
				ScriptManager.RegisterStartupScript(page, type, key, script, addScriptTags);
			else
				page.ClientScript.RegisterStartupScript(type, key, script, addScriptTags);
		}
	}
}
