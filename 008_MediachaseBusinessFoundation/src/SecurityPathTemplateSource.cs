/*
 * Supplies path template values; the base GetValue returns an empty string for every key, and
 * interface calls are routed through it.
 */
using System;
using Mediachase.BusinessFoundation;

namespace Mediachase.BusinessFoundation
{
	[Obsolete("Do not use this", true)]
	public class SecurityPathTemplateSource : IPathTemplateSource
	{
		public SecurityPathTemplateSource()
		{
		}

		#region IPathTemplateSource Members
		[Obsolete("Do not use this", true)]
		public virtual object GetValue(string key)
		{
			// The named keys and the fallthrough return the same empty string.
			switch (key)
			{
				case "CurrentUser":
				case "CurrentUserId":
					return String.Empty;
			}

			return String.Empty;
		}
		#endregion

		#region IPathTemplateSource Members


		/// <summary>
		/// Calls through the interface go to the virtual method, so a subclass override also
		/// applies here.
		/// </summary>
		object IPathTemplateSource.GetValue(string key)
		{
			return GetValue(key);
		}

		#endregion
	}
}
