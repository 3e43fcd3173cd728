// Stand-in for the SOD document server's REST API (the calls SODApiService makes): a small HTTPS server on a
// loopback address that serves invoices, states, dictionaries and attachments from a JSON data file and keeps the
// changes made by PATCH calls in memory. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SodServer
{
    /// <summary>
    /// Serves the SOD REST calls under <c>/api.php/REST/</c>: login, invoice states, the invoice list filtered by
    /// state and export flag, invoice details, attachments (Base64), accounting symbol and status updates, and the
    /// dictionaries. Every call but the login needs a token the login handed out, else it answers 403.
    /// </summary>
    public class SodServer : IDisposable
    {
        private const string Prefix = "/api.php/REST/";
        private readonly JObject _data;
        private readonly X509Certificate2 _certificate;
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly object _lock = new object();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private TcpListener _listener;

        /// <summary>The port the server listens on (on 127.0.0.1).</summary>
        public int Port { get; private set; }

        /// <summary>The server's certificate (self-signed, for localhost and 127.0.0.1).</summary>
        public X509Certificate2 Certificate => _certificate;

        public SodServer(string dataFile, string certificateFile)
        {
            _data = JObject.Parse(File.ReadAllText(dataFile));
            _certificate = new X509Certificate2(certificateFile, "", X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Adds the server's certificate to the current user's trusted root store, so clients on this machine accept
        /// it. Under Mono it also goes into the user's "new-certs" store, which Mono's TLS reads (as cert-sync --user).
        /// </summary>
        public void TrustCertificate()
        {
            var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            if (store.Certificates.Find(X509FindType.FindByThumbprint, _certificate.Thumbprint, false).Count == 0)
                store.Add(new X509Certificate2(_certificate.RawData));
            store.Close();

            if (Type.GetType("Mono.Runtime") == null)
                return;
            var monoSecurity = System.Reflection.Assembly.Load("Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            var stores = monoSecurity.GetType("Mono.Security.X509.X509StoreManager").GetProperty("NewCurrentUser").GetValue(null);
            object trusted = stores.GetType().GetProperty("TrustedRoot").GetValue(stores);
            var certificate = Activator.CreateInstance(monoSecurity.GetType("Mono.Security.X509.X509Certificate"), _certificate.RawData);
            trusted.GetType().GetMethod("Import", new[] { certificate.GetType() }).Invoke(trusted, new[] { certificate });
        }

        /// <summary>Starts listening on 127.0.0.1 at the given port (0 picks a free one).</summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        /// <summary>Stops listening and closes the open connections.</summary>
        public void Dispose()
        {
            _listener?.Stop();
            lock (_clients)
            {
                foreach (var client in _clients)
                    client.Close();
                _clients.Clear();
            }
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                lock (_clients)
                    _clients.Add(client);
                // One thread a connection: a kept-alive connection blocks its thread while it waits for the next request.
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var ssl = new SslStream(client.GetStream(), false))
            {
                try
                {
                    ssl.AuthenticateAsServer(_certificate, false, SslProtocols.Tls12, false);
                    while (true)
                    {
                        string head = ReadHead(ssl);
                        if (head == null) return;
                        var lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                        var requestLine = lines[0].Split(' ');
                        // A header name sent twice makes ToDictionary throw, and the connection
                        // closes without an answer, although HTTP allows repeated headers.
                        var headers = lines.Skip(1).Where(l => l.Contains(':'))
                            .ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim().ToLowerInvariant(), l => l.Substring(l.IndexOf(':') + 1).Trim());
                        if (headers.TryGetValue("expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                            Write(ssl, "HTTP/1.1 100 Continue\r\n\r\n");
                        // Only a Content-Length body is read. A chunked request body, which
                        // HTTP/1.1 servers accept, is not read here.
                        int length = headers.TryGetValue("content-length", out var len) ? int.Parse(len) : 0;
                        string body = Encoding.UTF8.GetString(ReadBytes(ssl, length));
                        headers.TryGetValue("authorization", out var authorization);

                        int status;
                        string answer;
                        try
                        {
                            answer = Handle(requestLine[0], requestLine[1], authorization, body, out status);
                        }
                        catch (Exception ex)
                        {
                            status = 500;
                            answer = new JObject { ["error"] = ex.Message }.ToString(Formatting.None);
                        }
                        var bytes = Encoding.UTF8.GetBytes(answer);
                        Write(ssl, $"HTTP/1.1 {status} {Reason(status)}\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {bytes.Length}\r\n\r\n");
                        ssl.Write(bytes, 0, bytes.Length);
                        ssl.Flush();
                    }
                }
                catch (Exception)
                {
                    // The client went away or the handshake failed; the connection ends.
                }
            }
        }

        /// <summary>Answers one request; returns the JSON body and sets the HTTP status.</summary>
        internal string Handle(string method, string target, string authorization, string body, out int status)
        {
            status = 200;
            var query = new Dictionary<string, string>();
            string path = target;
            int q = target.IndexOf('?');
            if (q >= 0)
            {
                path = target.Substring(0, q);
                foreach (var pair in target.Substring(q + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var kv = pair.Split(new[] { '=' }, 2);
                    query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
                }
            }
            if (!path.StartsWith(Prefix))
                return Error(404, "not found", out status);
            var route = path.Substring(Prefix.Length).Split('/');
            string route0 = string.Join("/", route);

            lock (_lock)
            {
                if (method == "POST" && route0 == "custom/login")
                {
                    var login = JObject.Parse(body);
                    bool known = _data["users"].Any(u => (string)u["username"] == (string)login["username"] && (string)u["password"] == (string)login["password"]);
                    if (!known)
                        return Error(403, "invalid credentials", out status);
                    string token = Guid.NewGuid().ToString("N");
                    _tokens.Add(token);
                    return new JObject { ["token"] = token }.ToString(Formatting.None);
                }

                string bearer = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7).Trim() : null;
                if (bearer == null || !_tokens.Contains(bearer))
                    return Error(403, "forbidden", out status);

                var invoices = (JArray)_data["invoices"];
                if (method == "GET" && route0 == "custom/documents/invoices/states")
                    return Data(_data["states"]);
                if (method == "GET" && route0 == "custom/documents/invoices/all/data")
                {
                    IEnumerable<JToken> list = invoices;
                    if (query.TryGetValue("exported", out var exported))
                        list = list.Where(i => ((bool?)i["is_exp"] ?? false) == (exported == "true"));
                    if (query.TryGetValue("state", out var state))
                    {
                        var guids = state.Split(',');
                        var stateIds = _data["states"].Where(s => guids.Contains((string)s["tpguid"])).Select(s => (int)s["tpstid"]).ToList();
                        list = list.Where(i => stateIds.Contains((int?)i["tpstid"] ?? -1));
                    }
                    return Data(new JArray(list.Select(ShortInvoice)));
                }
                if (route.Length == 5 && route0.StartsWith("custom/v2/documents/invoices/") && method == "GET")
                {
                    var invoice = Find(invoices, route[4]);
                    return invoice == null ? Error(404, "no such document", out status) : Data(Details(invoice));
                }
                if (route.Length >= 5 && route0.StartsWith("custom/documents/invoices/"))
                {
                    var invoice = Find(invoices, route[3]);
                    if (invoice == null)
                        return Error(404, "no such document", out status);
                    if (method == "GET" && route.Length == 6 && route[4] == "attachments")
                    {
                        var file = Attachments(invoice).FirstOrDefault(a => (string)a["fileid"] == route[5]);
                        if (file == null)
                            return Error(404, "no such file", out status);
                        var answer = (JObject)file.DeepClone();
                        answer.Remove("text");
                        answer.Remove("doc_id");
                        answer["content"] = Convert.ToBase64String(Encoding.UTF8.GetBytes((string)file["text"] ?? ""));
                        return Data(answer);
                    }
                    if (method == "PATCH" && route.Length == 5 && route[4] == "accountingSymbol")
                    {
                        invoice["ex_sym"] = (string)JObject.Parse(body)["symbol"];
                        return Data(new JObject { ["doc_id"] = invoice["doc_id"], ["ex_sym"] = invoice["ex_sym"] });
                    }
                    if (method == "PATCH" && route.Length == 5 && route[4] == "status")
                    {
                        invoice["is_exp"] = true;
                        return Data(new JObject { ["doc_id"] = invoice["doc_id"], ["is_exp"] = true });
                    }
                }
                if (method == "GET" && route0 == "v1/dictionaries/typesOfAccountantsDocument")
                {
                    var types = _data["typesOfAccountantsDocument"];
                    if (query.TryGetValue("_fields", out var fields))
                    {
                        var names = fields.Split(',');
                        return Data(new JArray(types.Select(t => new JObject(((JObject)t).Properties().Where(p => names.Contains(p.Name))))));
                    }
                    return Data(types);
                }
                if (method == "GET" && route0 == "custom/accounting_units")
                    return Data(_data["accounting_units"]);
                if (method == "GET" && route0 == "v1/dictionaries/vatRates")
                    return Data(_data["vatRates"]);
            }
            return Error(404, "not found", out status);
        }

        private static JToken Find(JArray invoices, string id) => invoices.FirstOrDefault(i => (string)i["doc_id"] == id);

        private IEnumerable<JToken> Attachments(JToken invoice) => _data["attachments"].Where(a => (string)a["doc_id"] == (string)invoice["doc_id"]);

        /// <summary>The list row: the invoice without its decomposition, postings and attachments.</summary>
        private static JObject ShortInvoice(JToken invoice)
        {
            var row = (JObject)invoice.DeepClone();
            foreach (var name in new[] { "fk_vat_decomposition_list", "basic_accounting", "parallel_accounting", "jpk_procedures" })
                row.Remove(name);
            return row;
        }

        /// <summary>The details: the invoice with the list of its attachments (without content).</summary>
        private JObject Details(JToken invoice)
        {
            var details = (JObject)invoice.DeepClone();
            details["attachments"] = new JArray(Attachments(invoice).Select(a => new JObject
            {
                ["fileid"] = a["fileid"],
                ["filenm"] = a["filenm"],
                ["mimetp"] = a["mimetp"],
                ["size__"] = Encoding.UTF8.GetByteCount((string)a["text"] ?? ""),
                ["iscont"] = a["iscont"]
            }));
            return details;
        }

        private static string Data(JToken data) => new JObject { ["data"] = data }.ToString(Formatting.None);

        private static string Error(int code, string message, out int status)
        {
            status = code;
            return new JObject { ["error"] = message }.ToString(Formatting.None);
        }

        private static string Reason(int status) =>
            status == 200 ? "OK" : status == 403 ? "Forbidden" : status == 404 ? "Not Found" : "Internal Server Error";

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>Reads the request line and headers up to the empty line; null when the client closed.</summary>
        private static string ReadHead(Stream stream)
        {
            var head = new List<byte>();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0) return null;
                head.Add((byte)b);
                int n = head.Count;
                if (n >= 4 && head[n - 4] == '\r' && head[n - 3] == '\n' && head[n - 2] == '\r' && head[n - 1] == '\n')
                    return Encoding.ASCII.GetString(head.ToArray(), 0, n - 4);
            }
        }

        private static byte[] ReadBytes(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) throw new IOException("connection closed");
                read += n;
            }
            return buffer;
        }

        /// <summary>
        /// Runs the server: <c>SodServer [data file] [port]</c> (defaults: sod-data.json beside the program, 8443).
        /// The settings then point at it with the domain <c>localhost:8443</c> and an empty tenant.
        /// </summary>
        public static void Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string dataFile = args.Length > 0 ? args[0] : Path.Combine(dir, "sod-data.json");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8443;
            using (var server = new SodServer(dataFile, Path.Combine(dir, "localhost.pfx")))
            {
                server.TrustCertificate();
                server.Start(port);
                Console.WriteLine($"SOD stand-in on https://localhost:{server.Port}/api.php/REST/ (Ctrl+C ends)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
