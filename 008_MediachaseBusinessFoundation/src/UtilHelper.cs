using System;
using System.Text;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Helpers for pages and controls: resource strings and JSON come from <see cref="CHelper"/> and
	/// <see cref="CommandParameters"/>.
	/// </summary>
	public static class UtilHelper
	{
		/// <summary>
		/// Resolves the first "{Class:Key}" span of the string from global resources.
		/// </summary>
		/// <param name="ResFileKey">The string with a resource key.</param>
		/// <returns></returns>
		public static string GetResFileString(string ResFileKey)
		{
			return CHelper.GetResFileString(ResFileKey);
		}

		/// <summary>
		/// Serializes the specified obj to JSON.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj">The obj.</param>
		/// <param name="converters">The converters.</param>
		/// <returns></returns>
		public static string JsonSerialize<T>(T obj, params JavaScriptConverter[] converters)
		{
			return CommandParameters.JsonSerialize(obj, converters);
		}

		/// <summary>
		/// Keeps only the characters a script function name or member path may have (letters, digits,
		/// '_', '$' and '.'), so a name taken from the request cannot carry script.
		/// </summary>
		/// <param name="name">The function name.</param>
		/// <returns></returns>
		public static string GetValidFunctionName(string name)
		{
			if (String.IsNullOrEmpty(name))
				return String.Empty;

			StringBuilder sb = new StringBuilder(name.Length);
			foreach (char c in name)
			{
				if (Char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '.')
					sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Updates the update panel with the given ID, searched for through the whole page; an unknown
		/// ID is ignored.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="updatePanelId">The update panel ID.</param>
		public static void UpdatePanelUpdate(Page page, string updatePanelId)
		{
			UpdatePanel panel = FindControl(page, updatePanelId) as UpdatePanel;
			if (panel != null)
				panel.Update();
		}

		private static Control FindControl(Control root, string id)
		{
			if (root.ID == id)
				return root;

			foreach (Control child in root.Controls)
			{
				Control found = FindControl(child, id);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
