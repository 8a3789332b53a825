/*
 * Extracts the multipart boundary from a request's Content-Type header. It returns the boundary as
 * ASCII bytes prefixed with '--', the form that McHttpMultipartContentDynamicParser compares
 * against lines of the body.
 */
using System;
using System.Text;
using System.Web;

namespace Mediachase.FileUploader.Web
{
	internal class McHttpRequestHelper
	{
		/// <summary>
		/// Gets the multipart boundary.
		/// </summary>
		/// <param name="request">The request.</param>
		internal static byte[] GetMultipartBoundary(HttpRequest request)
		{
			string contentType = request.ContentType;
			if (contentType == null)
				return null;

			// The result is null unless the type starts with multipart/form-data; (case-sensitive)
			// and contains boundary=. For multipart/form-data; boundary=xyz, the result is the
			// bytes of --xyz.
			if (!contentType.StartsWith("multipart/form-data;"))
				return null;

			string boundary = GetAttributeFromHeader(contentType, "boundary");

			if (contentType.IndexOf("boundary=") < 0)
				return null;

			boundary = "--" + boundary;

			return Encoding.ASCII.GetBytes(boundary.ToCharArray());
		}

		/// <summary>
		/// Searches case-insensitively, from index 1, for the attribute preceded by ';' or
		/// whitespace and followed by '=' or whitespace. A quoted value ends at the next quote and
		/// an unquoted one at the next space; missing or empty values give null.
		/// </summary>
		private static string GetAttributeFromHeader(string headerValue, string attrName)
		{
			if (headerValue == null)
				return null;

			int l = headerValue.Length;
			int alen = attrName.Length;
			int k;
			int i;

			// find
			for (k = 1; k < l; )
			{
				k = System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(headerValue, attrName, k, System.Globalization.CompareOptions.IgnoreCase);

				if (k < 0 || k + alen >= l)
					return null;

				char ch1 = headerValue[k - 1];
				char ch2 = headerValue[k + alen];

				if ((ch1 == ';' || Char.IsWhiteSpace(ch1)) && (ch2 == '=' || Char.IsWhiteSpace(ch2)))
					break;

				k += alen;
			}

			if (k < 0 || k >= l)
				return null;

			// skip to '='

			k += alen;
			while (k < l && Char.IsWhiteSpace(headerValue, k))
			{
				k++;
			}

			if (k >= l || headerValue[k] != '=')
				return null;

			k++;

			// skip spaces

			while (k < l && Char.IsWhiteSpace(headerValue, k))
			{
				k++;
			}

			if (k >= l)
				return null;

			// parse the value

			string attrValue = null;

			if (k < l && headerValue[k] == '"')
			{
				// quoted string

				if (k == l - 1)
					return null;

				int j = headerValue.IndexOf('"', k + 1);

				if (j < 0 || j == k + 1)
					return null;

				attrValue = headerValue.Substring(k + 1, j - k - 1).Trim();
			}
			else
			{
				// value up to next space

				for (i = k; i < l && (headerValue[i] != ' '); i++)
				{
				}

				if (i == k)
					return null;

				attrValue = headerValue.Substring(k, i - k).Trim();
			}

			return attrValue;
		}
	}
}
