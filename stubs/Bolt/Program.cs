// Stands in for the Bolt checkout-wallet REST service (part 022's ApiService): an HTTP server on 127.0.0.1 that keeps
// accounts, their addresses and saved cards, and merchant transactions in memory, and answers each call from the
// request it gets, with the service's error body ({"result":{"success":false},"errors":[{"code","message"}]}).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

namespace Bolt
{
    public static class Program
    {
        private static readonly object Gate = new object();
        private static readonly Dictionary<string, JsonObject> Accounts = new Dictionary<string, JsonObject>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        private static readonly Dictionary<string, JsonObject> Transactions = new Dictionary<string, JsonObject>();
        private static int _lastId;

        /// <summary>Usage: Bolt [--port N] (default 5080, or BOLT_PORT).</summary>
        public static void Main(string[] args)
        {
            var i = Array.IndexOf(args, "--port");
            var port = i >= 0 ? args[i + 1] : Environment.GetEnvironmentVariable("BOLT_PORT") ?? "5080";
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Bolt stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                var context = listener.GetContext();
                System.Threading.Tasks.Task.Run(() => Serve(context));
            }
        }

        private sealed class Fault : Exception
        {
            public Fault(int status, long code, string message) : base(message) { Status = status; Code = code; }
            public int Status { get; }
            public long Code { get; }
        }

        private static void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            int status = 200;
            string body;
            try
            {
                string text;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                if (string.IsNullOrEmpty(request.Headers["X-API-Key"]) || string.IsNullOrEmpty(request.Headers["X-Publishable-Key"]))
                {
                    throw new Fault(401, 1001, "The API key and publishable key are required.");
                }
                lock (Gate)
                {
                    body = Handle(request, text);
                }
            }
            catch (Fault fault)
            {
                status = fault.Status;
                body = new JsonObject
                {
                    ["result"] = new JsonObject { ["success"] = false },
                    ["errors"] = new JsonArray(new JsonObject { ["code"] = fault.Code, ["message"] = fault.Message })
                }.ToJsonString();
            }
            catch (Exception e)
            {
                status = 400;
                body = new JsonObject
                {
                    ["result"] = new JsonObject { ["success"] = false },
                    ["errors"] = new JsonArray(new JsonObject { ["code"] = 1000, ["message"] = "Bad request: " + e.Message })
                }.ToJsonString();
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string Handle(HttpListenerRequest request, string text)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            var method = request.HttpMethod;
            var parts = path.Split('/');
            if (method == "POST" && path == "v1/oauth/token")
            {
                return Token(HttpUtility.ParseQueryString(text), request);
            }
            if (method == "GET" && path == "v1/account/exists")
            {
                var email = request.QueryString["email"];
                return new JsonObject { ["has_bolt_account"] = email != null && Accounts.ContainsKey(email) }.ToJsonString();
            }
            if (method == "POST" && path == "v1/account")
            {
                return CreateAccount(JsonNode.Parse(text).AsObject());
            }
            if (path.StartsWith("v1/account"))
            {
                var account = Authenticated(request);
                if (method == "GET" && path == "v1/account")
                {
                    return account.ToJsonString();
                }
                var list = (JsonArray)account[parts.Length > 2 && parts[2] == "addresses" ? "addresses" : "payment_methods"];
                if (parts.Length < 3 || (parts[2] != "addresses" && parts[2] != "payment_methods"))
                {
                    throw new Fault(404, 1004, "Unknown path " + path);
                }
                var id = parts.Length > 3 ? parts[3] : null;
                if (method == "POST" && id == null)
                {
                    return Add(list, JsonNode.Parse(text).AsObject(), parts[2] == "payment_methods");
                }
                var item = list.FirstOrDefault(x => (string)x["id"] == id) ?? throw new Fault(404, 1005, "No " + parts[2].TrimEnd('s').Replace('_', ' ') + " with id " + id + ".");
                if (method == "DELETE")
                {
                    list.Remove(item);
                    return string.Empty;
                }
                var edited = JsonNode.Parse(text).AsObject();
                edited["id"] = id;
                list[list.IndexOf(item)] = edited;
                return edited.ToJsonString();
            }
            if (method == "POST" && parts.Length == 4 && path.StartsWith("v1/merchant/transactions/"))
            {
                if (string.IsNullOrEmpty(request.Headers["X-Nonce"]))
                {
                    throw new Fault(400, 1002, "X-Nonce is required.");
                }
                var body = JsonNode.Parse(text).AsObject();
                switch (parts[3])
                {
                    case "authorize": return Authorize(body, request);
                    case "capture": return Capture(body);
                    case "credit": return Credit(body);
                    case "void": return Void(body);
                }
            }
            throw new Fault(404, 1004, "Unknown path " + path);
        }

        private static string NextId(string prefix) => prefix + (++_lastId).ToString("D6");

        /// <summary>The stand-in's authorization codes are the e-mail addresses of its accounts.</summary>
        private static string Token(System.Collections.Specialized.NameValueCollection form, HttpListenerRequest request)
        {
            if (form["grant_type"] != "authorization_code" || form["client_id"] != request.Headers["X-Publishable-Key"] || form["client_secret"] != request.Headers["X-API-Key"])
            {
                throw new Fault(401, 1006, "Invalid client credentials.");
            }
            if (string.IsNullOrEmpty(form["code"]) || !Accounts.ContainsKey(form["code"]))
            {
                throw new Fault(400, 1007, "Invalid authorization code.");
            }
            var token = NextId("token");
            Tokens[token] = form["code"];
            return new JsonObject { ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = 3600, ["scope"] = form["scope"] }.ToJsonString();
        }

        private static JsonObject Authenticated(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"] ?? string.Empty;
            if (!header.StartsWith("Bearer ") || !Tokens.TryGetValue(header.Substring(7), out var email))
            {
                throw new Fault(401, 1003, "A valid bearer token is required.");
            }
            return Accounts[email];
        }

        private static string CreateAccount(JsonObject body)
        {
            var email = (string)body["profile"]?["email"];
            if (string.IsNullOrEmpty(email))
            {
                throw new Fault(422, 1008, "The profile e-mail is required.");
            }
            if (Accounts.ContainsKey(email))
            {
                throw new Fault(422, 1009, "An account with e-mail " + email + " already exists.");
            }
            var account = new JsonObject { ["has_bolt_account"] = true, ["profile"] = body["profile"].DeepClone(), ["addresses"] = new JsonArray(), ["payment_methods"] = new JsonArray() };
            foreach (var address in (JsonArray)body["addresses"] ?? new JsonArray())
            {
                Add((JsonArray)account["addresses"], address.DeepClone().AsObject(), false);
            }
            foreach (var card in (JsonArray)body["payment_methods"] ?? new JsonArray())
            {
                Add((JsonArray)account["payment_methods"], card.DeepClone().AsObject(), true);
            }
            Accounts[email] = account;
            return account.ToJsonString();
        }

        /// <summary>A saved card keeps only what may be shown: its id, last digits and network.</summary>
        private static string Add(JsonArray list, JsonObject item, bool card)
        {
            if (card)
            {
                if (string.IsNullOrEmpty((string)item["token"]))
                {
                    throw new Fault(422, 1010, "The card token is required.");
                }
                item = new JsonObject { ["last4"] = item["last4"]?.DeepClone(), ["network"] = item["network"]?.DeepClone() };
            }
            item["id"] = NextId(card ? "card" : "addr");
            list.Add(item);
            return item.ToJsonString();
        }

        private static JsonObject Amount(long amount, string currency) => new JsonObject { ["amount"] = amount, ["currency"] = currency };

        private static string Authorize(JsonObject body, HttpListenerRequest request)
        {
            var cart = body["cart"] as JsonObject ?? throw new Fault(422, 1011, "The cart is required.");
            var total = (long?)cart["total_amount"] ?? 0;
            if (total <= 0)
            {
                throw new Fault(422, 1012, "The cart total must be above zero.");
            }
            var cardId = (string)body["credit_card_id"];
            JsonNode card;
            if (cardId != null)
            {
                card = ((JsonArray)Authenticated(request)["payment_methods"]).FirstOrDefault(x => (string)x["id"] == cardId)
                    ?? throw new Fault(422, 1013, "No saved card with id " + cardId + ".");
            }
            else
            {
                card = body["credit_card"] ?? throw new Fault(422, 1014, "A card is required.");
                if (string.IsNullOrEmpty((string)card["token"]))
                {
                    throw new Fault(422, 1010, "The card token is required.");
                }
            }
            var reference = NextId("REF");
            var transaction = new JsonObject
            {
                ["id"] = NextId("tx"),
                ["reference"] = reference,
                ["type"] = "cc_payment",
                ["status"] = "authorized",
                ["amount"] = Amount(total, (string)cart["currency"]),
                ["authorization"] = new JsonObject { ["status"] = "succeeded" },
                ["from_credit_card"] = new JsonObject { ["id"] = cardId, ["last4"] = card["last4"]?.DeepClone(), ["network"] = card["network"]?.DeepClone() },
                ["captures"] = new JsonArray(),
                ["total_refund_amount"] = Amount(0, (string)cart["currency"])
            };
            Transactions[reference] = transaction;
            return new JsonObject { ["order_number"] = cart["order_reference"]?.DeepClone(), ["transaction"] = transaction.DeepClone() }.ToJsonString();
        }

        private static JsonObject Find(JsonObject body)
        {
            var reference = (string)body["transaction_reference"];
            return reference != null && Transactions.TryGetValue(reference, out var transaction)
                ? transaction : throw new Fault(404, 1015, "No transaction with reference " + reference + ".");
        }

        private static long Captured(JsonObject transaction) => ((JsonArray)transaction["captures"]).Sum(x => (long)x["amount"]["amount"]);

        private static string Capture(JsonObject body)
        {
            var transaction = Find(body);
            var amount = (long?)body["amount"] ?? 0;
            var authorized = (long)transaction["amount"]["amount"];
            if ((string)transaction["status"] == "cancelled")
            {
                throw new Fault(422, 1016, "The transaction is voided.");
            }
            if (amount <= 0 || Captured(transaction) + amount > authorized)
            {
                throw new Fault(422, 1017, "The capture amount " + amount + " is more than the " + (authorized - Captured(transaction)) + " left to capture.");
            }
            ((JsonArray)transaction["captures"]).Add(new JsonObject { ["id"] = NextId("cap"), ["status"] = "succeeded", ["amount"] = Amount(amount, (string)transaction["amount"]["currency"]) });
            transaction["status"] = Captured(transaction) == authorized ? "completed" : "authorized";
            return transaction.ToJsonString();
        }

        private static string Credit(JsonObject body)
        {
            var transaction = Find(body);
            var amount = (long?)body["amount"] ?? 0;
            var refunded = (long)transaction["total_refund_amount"]["amount"];
            if (amount <= 0 || refunded + amount > Captured(transaction))
            {
                throw new Fault(422, 1018, "The refund amount " + amount + " is more than the " + (Captured(transaction) - refunded) + " captured and not refunded.");
            }
            var currency = (string)transaction["amount"]["currency"];
            transaction["total_refund_amount"] = Amount(refunded + amount, currency);
            var credit = new JsonObject
            {
                ["id"] = NextId("tx"),
                ["reference"] = NextId("REF"),
                ["type"] = "cc_credit",
                ["status"] = "completed",
                ["amount"] = Amount(amount, currency),
                ["total_refund_amount"] = transaction["total_refund_amount"].DeepClone()
            };
            Transactions[(string)credit["reference"]] = credit;
            return credit.ToJsonString();
        }

        private static string Void(JsonObject body)
        {
            var transaction = Find(body);
            if (Captured(transaction) > 0)
            {
                throw new Fault(422, 1019, "A captured transaction cannot be voided.");
            }
            transaction["status"] = "cancelled";
            return transaction.ToJsonString();
        }
    }
}
