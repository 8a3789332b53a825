// Stands in for an Apache Solr server: an HTTP server on 127.0.0.1 that takes Solr's XML update
// requests and its select requests (q, fq with tags, sort, start, rows, fl, facet fields and facet
// queries with local params) for any core named in the path, and answers in Solr's XML response
// format. Indexing and searching are handed to Lucene.Net; each start begins with empty cores.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Solr
{
    public static class Program
    {
        private static readonly Dictionary<string, Core> Cores = new Dictionary<string, Core>(StringComparer.Ordinal);

        public static void Main(string[] args)
        {
            string port = Environment.GetEnvironmentVariable("SOLR_PORT") ?? "8983";
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--port")
                {
                    port = args[i + 1];
                }
            }

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Solr stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Task.Run(() => Handle(context));
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            int status = 200;
            string body;
            try
            {
                // The path ends in /{core}/{handler}, after any prefix such as /solr.
                string[] segments = context.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (segments.Length < 2)
                {
                    throw new SolrException(404, "No core and handler in the path.");
                }

                string handler = segments[segments.Length - 1];
                Core core = GetCore(Uri.UnescapeDataString(segments[segments.Length - 2]));
                string content;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    content = reader.ReadToEnd();
                }

                var parameters = ParseForm(context.Request.Url.Query.TrimStart('?'));
                string contentType = context.Request.ContentType ?? string.Empty;
                if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                {
                    parameters.AddRange(ParseForm(content));
                    content = string.Empty;
                }

                if (handler == "select")
                {
                    body = core.Select(parameters);
                }
                else if (handler == "update")
                {
                    body = core.Update(content, parameters);
                }
                else
                {
                    throw new SolrException(404, "Unknown handler " + handler + ".");
                }
            }
            catch (SolrException ex)
            {
                status = ex.Status;
                body = Core.ErrorResponse(ex.Status, ex.Message);
            }
            catch (Exception ex)
            {
                status = 400;
                body = Core.ErrorResponse(400, ex.Message);
            }

            try
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/xml; charset=UTF-8";
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
        }

        private static Core GetCore(string name)
        {
            lock (Cores)
            {
                Core core;
                if (!Cores.TryGetValue(name, out core))
                {
                    core = new Core();
                    Cores.Add(name, core);
                }

                return core;
            }
        }

        /// <summary>
        /// Splits a query string or form body into its parameters; a name may repeat.
        /// </summary>
        private static List<KeyValuePair<string, string>> ParseForm(string text)
        {
            var result = new List<KeyValuePair<string, string>>();
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }

                int equals = pair.IndexOf('=');
                string name = equals < 0 ? pair : pair.Substring(0, equals);
                string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
                result.Add(new KeyValuePair<string, string>(Decode(name), Decode(value)));
            }

            return result;
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }

    /// <summary>
    /// A request Solr refuses, with the HTTP status it answers with.
    /// </summary>
    public class SolrException : Exception
    {
        public SolrException(int status, string message)
            : base(message)
        {
            Status = status;
        }

        public int Status { get; }
    }
}
