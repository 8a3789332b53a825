/*
 * Builds absolute application URLs from the current request. Turns a server control ID into its
 * client ID, and formats byte counts with 1024-based units. Both ID lookups compare IDs without
 * regard to case. When FindControl misses, they fall back to a depth-first walk of the control
 * tree and return null if nothing matches.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Mediachase.FileUploader.Web.Util
{
	/// <summary>
	/// Common utility operations helper
	/// </summary>
	public static class CommonHelper
	{
		#region public static string GetAbsolutePath(string xsPath)
		/// <summary>
		/// Gets the absolute path of the passed parameter.
		/// </summary>
		/// <param name="xsPath">Report path.</param>
		/// <returns></returns>
		public static string GetAbsolutePath(string xsPath)
		{
			// Removes a leading "~", so "~/a/b.aspx" becomes "/a/b.aspx"; its leading slash is
			// removed further down.
			if (!String.IsNullOrEmpty(xsPath) && xsPath.StartsWith("~"))
				xsPath = xsPath.Substring(1);

			Uri currentUri = HttpContext.Current.Request.Url;
			StringBuilder result = new StringBuilder();
			result.Append(currentUri.Scheme);
			result.Append("://");
			result.Append(currentUri.Host);

			Uri refererUri = HttpContext.Current.Request.UrlReferrer;
			if ((refererUri == null ||
				refererUri.Host != currentUri.Host ||
				refererUri.Port == currentUri.Port) &&
				Regex.IsMatch(currentUri.Authority, ":[\\d]+"))
			{
				result.Append(":" + HttpContext.Current.Request.Url.Port.ToString());
			}

			result.Append(HttpContext.Current.Request.ApplicationPath);
			if (!(HttpContext.Current.Request.ApplicationPath.EndsWith("/")))
				result.Append("/");

			// An empty or null path returns the application root, which always ends with a slash.
			if (String.IsNullOrEmpty(xsPath))
				return result.ToString();

			//remove's "/"
			if (xsPath[0] == '/')
				xsPath = xsPath.Substring(1, xsPath.Length - 1);

			result.Append(xsPath);

			return result.ToString();
		}
		#endregion

		/// <summary>
		/// Tries the page's own FindControl first and accepts a hit only when its ID matches
		/// without regard to case. Otherwise it searches the whole page tree.
		/// </summary>
		internal static string GetClientIdByServerId(Page page, string serverId)
		{
			string ret = null;

            Control c1 = page.FindControl(serverId);
            if (c1 != null && string.Compare(c1.ID, serverId, true)==0)
					{
                ret = c1.ClientID;
					}
					else
					{
                ret = GetIdFromCollections(page.Controls, serverId);
					}

			return ret;
		}

		/// <summary>
		/// Searches only inside what FindControl returns. If FindControl returns null, the result
		/// is null, with no deeper search.
		/// </summary>
		internal static string GetClientIdByServerId(Control control, string serverId)
		{
			string ret = null;

            Control _control = control.FindControl(serverId);

            if (_control != null)
            {
                if (string.Compare(_control.ID, serverId, true) == 0)
                    ret = _control.ClientID;
                else
                    ret = GetIdFromCollections(_control.Controls, serverId);
            }

			return ret;
		}

		/// <summary>
		/// Searches within the control's naming container, or within its page when it has none. A
		/// null control gives null.
		/// </summary>
		internal static string GetClientIdByServerId2(Control control, string serverId)
		{
			if (control == null)
				return null;

			if (control.NamingContainer != null)
			{
				return GetClientIdByServerId(control.NamingContainer, serverId);
			}
			return GetClientIdByServerId(control.Page, serverId);
		}

        /// <summary>
        /// Depth-first: for each child, FindControl is tried inside it, then the search goes down
        /// into its children. It stops at the first match.
        /// </summary>
        private static string GetIdFromCollections(ControlCollection controls, string serverId)
        {
            string ret = null;
            foreach (Control cc in controls)
            {
                Control c1 = cc.FindControl(serverId);
                if (c1 != null && string.Compare(c1.ID, serverId, true) == 0)
                {
                    ret = c1.ClientID;
                    break;
                }
                else
                {
                    ret = GetIdFromCollections(cc.Controls, serverId);
                    if (ret != null)
                        break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Each unit is used up to 999 of that unit, so the number shown stays within three digits.
        /// For example, 999 gives "999 bytes", 1500 gives 1500/1024 = 1.46484375, shown as "1.46
        /// KB", and 1,048,576 is above 999 × 1024, so it gives "1.00 MB".
        /// </summary>
        public static string FormatBytes(long bytes)
        {
            if (bytes <= 999)
                return bytes.ToString() + " bytes";
            if (bytes <= 999 * 1024)
                return ThreeNonZeroDigits((double)bytes / 1024) + " KB";
            if (bytes <= 999 * 1024 * 1024)
                return ThreeNonZeroDigits((double)bytes / (1024 * 1024)) + " MB";
            if (bytes <= 999L * 1024 * 1024 * 1024)
                return ThreeNonZeroDigits((double)bytes / (1024 * 1024 * 1024)) + " GB";
            if (bytes <= 999L * 1024 * 1024 * 1024 * 1024)
                return ThreeNonZeroDigits((double)bytes / (1024L * 1024 * 1024 * 1024)) + " TB";
            if (bytes <= 999L * 1024 * 1024 * 1024 * 1024 * 1024)
                return ThreeNonZeroDigits((double)bytes / (1024L * 1024 * 1024 * 1024 * 1024)) + " PB";
            // These limits are worked out in double, because 999 × 1024^6 does not fit in a long.
            if (bytes <= 999d * 1024 * 1024 * 1024 * 1024 * 1024 * 1024)
                return ThreeNonZeroDigits((double)bytes / (1024L * 1024 * 1024 * 1024 * 1024 * 1024)) + " EB";
            if (bytes <= 999d * 1024 * 1024 * 1024 * 1024 * 1024 * 1024 * 1024)
                return ThreeNonZeroDigits(bytes / (1024d * 1024 * 1024 * 1024 * 1024 * 1024 * 1024)) + " ZB";
            return ThreeNonZeroDigits(bytes / (1024d * 1024 * 1024 * 1024 * 1024 * 1024 * 1024 * 1024)) + " YB";

        }
        /// <summary>
        /// Helper function to make a nice string representing a number.
        /// </summary>
        /// <param name="value">The number to format</param>
        /// <returns>A nicly formatted string</returns>
        public static string ThreeNonZeroDigits(double value)
        {
            // Values of 100 or more are cut to a whole number, so 123.9 gives "123". Values from
            // 10 to below 100 are rounded to one decimal, and smaller values to two. The decimal
            // separator follows the current culture.
            if (value >= 100)
            {
                //  3 digits
                return ((int)value).ToString();
            }
            else if (value >= 10)
            {
                // 2 digits, 1 decimal
                return value.ToString("0.0");
            }
            else
            {
                //  1 digit, 2 decimal
                return value.ToString("0.00");
            }
        }
    }
}
