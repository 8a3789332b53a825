// Stands in for the outside data platform's REST API (part 023's export job and schema helpers): an HTTP server on
// 127.0.0.1 that keeps, per access key (x-api-key), the fields of the customers and products objects, the identifiers
// and the events it is sent, and answers the field reads from them. A new key starts with the objects' standard
// fields. The root answers without a key, as the job's reachability probe expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ODP
{
    public static class Program
    {
        private static readonly object Gate = new object();
        private static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

        private sealed class Account
        {
            public readonly Dictionary<string, JsonArray> Objects = new Dictionary<string, JsonArray>
            {
                ["customers"] = Fields("first_name", "last_name", "name", "email", "city", "country", "state", "street1", "street2", "zip"),
                ["products"] = Fields("product_id", "category", "name", "sku", "price", "parent_product_id", "image_url"),
                ["orders"] = Fields("order_id", "total", "currency")
            };
            public readonly JsonArray Identifiers = new JsonArray(new JsonObject { ["name"] = "email", ["merge_confidence"] = "high" });
            public readonly JsonArray Events = new JsonArray();
        }

        private static JsonArray Fields(params string[] names) =>
            new JsonArray(names.Select(n => (JsonNode)new JsonObject { ["name"] = n, ["display_name"] = n, ["type"] = "string" }).ToArray());

        /// <summary>Usage: ODP [--port N] (default 5090, or ODP_PORT).</summary>
        public static void Main(string[] args)
        {
            var i = Array.IndexOf(args, "--port");
            var port = i >= 0 ? args[i + 1] : Environment.GetEnvironmentVariable("ODP_PORT") ?? "5090";
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Data-platform stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                var context = listener.GetContext();
                System.Threading.Tasks.Task.Run(() => Serve(context));
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            int status;
            string body;
            try
            {
                string text;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                lock (Gate)
                {
                    (status, body) = Handle(context.Request, text);
                }
            }
            catch (Exception e)
            {
                (status, body) = Error(400, "Bad request: " + e.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static (int, string) Error(int status, string message) =>
            (status, new JsonObject { ["title"] = ((HttpStatusCode)status).ToString(), ["status"] = status, ["detail"] = message }.ToJsonString());

        private static bool ValidName(string name) => name != null && Regex.IsMatch(name, "^[a-z][a-z0-9_]{0,63}$");

        private static (int, string) Handle(HttpListenerRequest request, string text)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            if (path.Length == 0)
            {
                return (200, new JsonObject { ["status"] = "ok" }.ToJsonString());
            }
            var key = request.Headers["x-api-key"];
            if (string.IsNullOrEmpty(key))
            {
                return Error(401, "The x-api-key header is required.");
            }
            if (!Accounts.TryGetValue(key, out var account))
            {
                Accounts[key] = account = new Account();
            }

            var parts = path.Split('/');
            if (parts.Length == 5 && parts[0] == "v3" && parts[1] == "schema" && parts[2] == "objects" && parts[4] == "fields")
            {
                if (!account.Objects.TryGetValue(parts[3], out var fields))
                {
                    return Error(404, "No object " + parts[3] + ".");
                }
                if (request.HttpMethod == "GET")
                {
                    return (200, fields.ToJsonString());
                }
                if (request.HttpMethod == "POST")
                {
                    var field = JsonNode.Parse(text).AsObject();
                    var name = (string)field["name"];
                    if (!ValidName(name))
                    {
                        return Error(400, "Invalid field name '" + name + "'.");
                    }
                    if (fields.Any(f => (string)f["name"] == name))
                    {
                        return Error(409, "Field " + name + " already exists on " + parts[3] + ".");
                    }
                    fields.Add(field.DeepClone());
                    return (201, field.ToJsonString());
                }
            }
            if (path == "v3/schema/identifiers" && request.HttpMethod == "POST")
            {
                var identifier = JsonNode.Parse(text).AsObject();
                var name = (string)identifier["name"];
                var confidence = (string)identifier["merge_confidence"];
                if (!ValidName(name) || (confidence != "high" && confidence != "low"))
                {
                    return Error(400, "An identifier needs a valid name and a merge confidence of high or low.");
                }
                if (account.Identifiers.Any(x => (string)x["name"] == name))
                {
                    return Error(409, "Identifier " + name + " already exists.");
                }
                account.Identifiers.Add(identifier.DeepClone());
                // An identifier is kept on customer profiles, so it becomes a field of the customers object.
                account.Objects["customers"].Add(new JsonObject { ["name"] = name, ["display_name"] = identifier["display_name"]?.DeepClone(), ["type"] = "string" });
                return (201, identifier.ToJsonString());
            }
            if (path == "v3/events" && request.HttpMethod == "POST")
            {
                var events = JsonNode.Parse(text) as JsonArray ?? throw new FormatException("Events are sent as a JSON array.");
                foreach (var item in events)
                {
                    var identifiers = item?["identifiers"] as JsonObject;
                    if (string.IsNullOrEmpty((string)item?["type"]) || identifiers == null || !identifiers.Any(p => account.Identifiers.Any(x => (string)x["name"] == p.Key)))
                    {
                        return Error(400, "Each event needs a type and a known identifier.");
                    }
                }
                foreach (var item in events)
                {
                    account.Events.Add(item.DeepClone());
                }
                return (202, new JsonObject { ["title"] = "Accepted", ["count"] = events.Count }.ToJsonString());
            }
            return Error(404, "Unknown path " + path);
        }
    }
}
