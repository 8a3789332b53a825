/*
 * Finds the System.Web.Extensions assembly among those already loaded in the app domain, and the
 * ScriptManager type inside it. It then calls that type's static methods by reflection through
 * UntypedObject, with no compile-time reference. Each public method first runs TryInit, and the
 * register methods do nothing when the assembly is not found.
 */
using System;
using System.Reflection;
using System.Web.UI;


namespace Mediachase.FileUploader.Web.Util
{
	#region ScriptManagerDetector

	// Untyped Reflection for optional ScriptManager
	static class ScriptManagerDetector
	{
		/// <summary>
		/// Cached by TryInit under a lock and shared by all callers.
		/// </summary>
		static Assembly webExtensionsAsm;
		static Type scriptManagerType;

		static ScriptManagerDetector()
		{
		}

		/// <summary>
		/// Uses a double-checked lock. While the type is unknown, the assembly search runs again on
		/// each call, so it can succeed once the assembly has loaded. Any exception is swallowed.
		/// The return value says only whether the assembly was found, not whether the type was.
		/// </summary>
		static bool TryInit()
		{
			if (scriptManagerType == null)
			{
				lock (typeof(ScriptManagerDetector))
				{
					if (scriptManagerType == null)
					{
						try
						{
							foreach (Assembly assm in AppDomain.CurrentDomain.GetAssemblies())
							{
								// 2.0 "System.Web.Extensions, Version=1.0.61025.0"
								// 3.5 "System.Web.Extensions, Version=3.5.0.0"
								if (assm.GetName().Name == "System.Web.Extensions")
								{
									webExtensionsAsm = assm;
									break;
								}
							}

							if (webExtensionsAsm != null)
							{
								scriptManagerType = webExtensionsAsm.GetType("System.Web.UI.ScriptManager");
							}
						}
						catch (Exception) { }
					}
				}
			}
			return webExtensionsAsm != null;
		}

		public static bool IsInstalled(Page page)
		{
			// True only when the assembly is loaded and ScriptManager.GetCurrent returns a manager
			// for this page.
			return TryInit() &&
				UntypedObject.CallStaticMethod(scriptManagerType,
					"GetCurrent", page) != null;
		}

		public static void RegisterClientScriptInclude(
			Page page,
			Type type,
			string key, string url)
		{
			if (TryInit())
			{
				UntypedObject.CallStaticMethod(scriptManagerType,
					"RegisterClientScriptInclude", page, type, key, url);
			}
		}

		public static void RegisterStartupScript(
			Page page,
			Type type,
			string key, string script, bool addTags)
		{
			if (TryInit())
			{
				UntypedObject.CallStaticMethod(scriptManagerType,
					"RegisterStartupScript", page, type, key, script, addTags);
			}
		}

		public static void RegisterOnSubmitStatement(
			Page page,
			Type type,
			string key, string script)
		{
			if (TryInit())
			{
				UntypedObject.CallStaticMethod(scriptManagerType,
					"RegisterOnSubmitStatement", page, type, key, script);
			}
		}
	}

	#endregion
}
