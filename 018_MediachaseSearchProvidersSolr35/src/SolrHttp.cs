/*
 * Sends GET and POST requests to a Solr server and returns the decoded body, with an optional
 * conditional-request cache. When a ResponseCache is given, a stored Response for the same key has
 * its ETag sent as If-None-Match. A 304 reply then returns that stored Response object itself, so
 * a ProcessedObject the caller attached earlier comes back with it. New responses are stored only
 * when the server sends both a Cache-Control header without "no-cache" and an ETag. ResponseCache
 * keeps entries in the ASP.NET runtime cache under a per-instance key prefix.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Caching;

namespace Mediachase.Search.Providers.Solr35
{
    static class SolrHttp
    {
        /// <summary>
        /// Passing a null cache turns off both the conditional header and storing; the body is then
        /// fetched and returned every time.
        /// </summary>
        public static Response Get(string url, SolrHttp.ResponseCache cache)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            request.Method = "GET";
            request.KeepAlive = true;
            // The stream that GetContent reads is already decompressed, so callers always get
            // plain text.
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            Response cachedResponse = null;

            if (cache != null)
            {
                cachedResponse = cache[url];
                if (cachedResponse != null)
                {
                    // Get and Post store entries only when the ETag is non-null, so this header
                    // always carries a real tag.
                    request.Headers.Add(HttpRequestHeader.IfNoneMatch, cachedResponse.ETag);
                }
            }

            Response response = null;

            try
            {
                // HttpWebRequest throws a WebException for a 304 as well as for errors, which is
                // why the cache hit is resolved in the catch block.
                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
                {
                    string eTag = null;

                    if (cache != null)
                    {
                        string cacheControl = webResponse.Headers[HttpResponseHeader.CacheControl];

                        // For example, "Cache-Control: max-age=60" with an ETag is cached, while a
                        // missing header or "no-cache, must-revalidate" leaves eTag null, and the
                        // body is returned without being stored.
                        if (cacheControl == null || cacheControl.Contains("no-cache"))
                        {
                            eTag = null;
                        }
                        else
                        {
                            eTag = webResponse.Headers[HttpResponseHeader.ETag];
                        }
                    }

                    // The body must be read here, before the using block disposes the response.
                    response = new Response(eTag, GetContent(webResponse));

                    if (cache != null && eTag != null)
                    {
                        cache[url] = response;
                    }
                }
            }
            catch (WebException wex)
            {
                HttpWebResponse httpWebResponse = wex.Response as HttpWebResponse;

                // A 304 is only usable when there is a cached body to return; any other failure,
                // a connection failure with no HTTP response too, is rethrown.
                if (httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.NotModified && cachedResponse != null)
                {
                    response = cachedResponse;
                }
                else
                {
                    throw;
                }
            }

            return response;
        }

        /// <summary>
        /// Follows the same cache flow as Get, but sends the content as a UTF-8 body and turns a
        /// failed Solr reply into an exception whose message is Solr's error body.
        /// </summary>
        public static Response Post(string url, string content, string contentType, SolrHttp.ResponseCache cache)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            request.Method = "POST";
            request.KeepAlive = true;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.ContentType = contentType;
            request.ProtocolVersion = HttpVersion.Version11;

            byte[] data = Encoding.UTF8.GetBytes(content);

            // ContentLength is the byte count, not the character count; "é" is one character but
            // two UTF-8 bytes.
            request.ContentLength = data.Length;

            Response cachedResponse = null;

            if (cache != null)
            {
                // Keyed by the URL with the body, as for the same query sent by Get, since the
                // body holds the query.
                cachedResponse = cache[url + "?" + content];
                if (cachedResponse != null)
                {
                    request.Headers.Add(HttpRequestHeader.IfNoneMatch, cachedResponse.ETag);
                }
            }

            Response response = null;

            try
            {
                // Writing the body sits inside the try so that a WebException raised while sending
                // reaches the same 304 and error handling.
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
                {
                    string eTag = null;

                    if (cache != null)
                    {
                        string cacheControl = webResponse.Headers[HttpResponseHeader.CacheControl];

                        if (cacheControl == null || cacheControl.Contains("no-cache"))
                        {
                            eTag = null;
                        }
                        else
                        {
                            eTag = webResponse.Headers[HttpResponseHeader.ETag];
                        }
                    }

                    response = new Response(eTag, GetContent(webResponse));

                    if (cache != null && eTag != null)
                    {
                        cache[url + "?" + content] = response;
                    }
                }
            }
            catch (WebException wex)
            {
                HttpWebResponse httpWebResponse = wex.Response as HttpWebResponse;

                if (httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.NotModified && cachedResponse != null)
                {
                    response = cachedResponse;
                }
                else
                {
                    // try and parse the exception from Solr

                    Exception convertedSolrException = null;

                    try
                    {
                        // If the exception carries no response, GetContent throws, the empty catch
                        // swallows that, and the original WebException is rethrown below.
                        convertedSolrException = new Exception(GetContent(wex.Response), wex);
                    }
                    catch
                    {
                        // give up with trying to parse the underlying exception
                    }

                    if (convertedSolrException != null)
                    {
                        throw convertedSolrException;
                    }
                    else
                    {
                        // A bare throw keeps the original stack trace of the WebException.
                        throw;
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Decodes with the charset named in the response headers and falls back to UTF-8. An
        /// unknown name, or a null or empty CharacterSet, makes GetEncoding throw an
        /// ArgumentException, which the empty catch absorbs.
        /// </summary>
        private static string GetContent(WebResponse response)
        {
            string content;
            Encoding encoding = Encoding.UTF8;

            try
            {
                HttpWebResponse httpResponse = response as HttpWebResponse;

                if (httpResponse != null)
                {
                    encoding = Encoding.GetEncoding(httpResponse.CharacterSet);
                }
            }
            catch (ArgumentException)
            {
            }

            using (Stream stream = response.GetResponseStream())
            {
                using (StreamReader streamReader = new StreamReader(stream, encoding))
                {
                    content = streamReader.ReadToEnd();
                }
            }

            return content;
        }

        #region Nested Classes

        /// <summary>
        /// Holds a reply's ETag and body. Callers can set ProcessedObject to keep a parsed form
        /// next to the cached body, so a 304 returns both.
        /// </summary>
        internal class Response
        {
            public string ETag { get; private set; }
            public string Content { get; private set; }
            public object ProcessedObject { get; set; }

            public Response(string eTag, string content)
            {
                this.ETag = eTag;
                this.Content = content;
            }
        }

        /// <summary>
        /// The prefix holds a new Guid for each instance, so two caches never read each other's
        /// entries in the shared runtime cache.
        /// </summary>
        internal class ResponseCache
        {
            private const string CacheKeyPrefixFormat = "solr{0}"; // unlikely that anyone has a custom cache keyed in this form. hopefully.

            /// <summary>
            /// Sliding expiry: an entry is dropped after ten minutes without being read or written.
            /// </summary>
            private static readonly TimeSpan SlidingExpiration = new TimeSpan(0, 10, 0);
            private readonly string cacheKeyPrefix;

            public ResponseCache()
            {
                this.cacheKeyPrefix = string.Format(CacheKeyPrefixFormat, Guid.NewGuid());
            }

            public Response this[string url]
            {
                get
                {
                    string cacheKey = GetCacheKey(url);

                    // Returns null when the key was never stored, has expired, or holds an object
                    // that is not a Response.
                    return HttpRuntime.Cache[cacheKey] as Response;
                }
                set
                {
                    string cacheKey = GetCacheKey(url);

                    // Insert replaces any entry already stored under the same key, and resets its
                    // expiry.
                    HttpRuntime.Cache.Insert(cacheKey, value, null, Cache.NoAbsoluteExpiration, SlidingExpiration);
                }
            }

            private string GetCacheKey(string url)
            {
                return this.cacheKeyPrefix + url;
            }
        }

        #endregion
    }
}
