// Stand-in for the key-injection server (not part of the product): a small HTTP server on
// 127.0.0.1 that answers the stages the library posts for remote key injection (discovery, token,
// init, midway, postNonce and the device's failure reports) with keys and nonces of its own, and
// refuses (<cmdStatus>E</cmdStatus> with a textResponse) a request that lacks what its stage needs.
// Start: mono stubs/KeyServer/bin/Debug/net48/KeyServer.exe [port]   (default port 7092)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace KeyServer
{
    /// <summary>
    /// The key server: "/discovery" names the token service, "/token" accepts a kiosk's
    /// credentials, any other path is the key-injection exchange, which needs an accepted token.
    /// </summary>
    public class Server
    {
        public const int PORT = 7092;
        private const int KEY_LENGTH = 16;

        private readonly int port;
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

        public Server(int port = PORT)
        {
            this.port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? Convert.ToInt32(args[0]) : PORT);
            server.Start();
            Console.WriteLine("Key server stand-in listening on http://127.0.0.1:" + server.port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Thread serve = new Thread(serveRequests);
            serve.IsBackground = true;
            serve.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void serveRequests()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body = new StreamReader(context.Request.InputStream, Encoding.ASCII).ReadToEnd();
                string path = context.Request.Url.AbsolutePath;
                string reply;
                if (path == "/discovery")
                    reply = "{\"url\":\"http://127.0.0.1:" + port + "/token\"}";
                else if (path == "/token")
                    reply = token(body);
                else
                    reply = stage(context.Request.Headers["Authorization"], body);
                byte[] bytes = Encoding.ASCII.GetBytes(reply);
                context.Response.StatusCode = 200;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// A JSON body { application, profile, token, key } registers the kiosk's token (answered in
        /// XML); a form body (grant_type=password, client_id, client_secret, scope) gets a new token,
        /// written as the text "access_token" followed by the token in angle brackets.
        /// </summary>
        private string token(string body)
        {
            bool json = body.TrimStart().StartsWith("{");
            Dictionary<string, string> fields = json
                ? Regex.Matches(body, "\"(\\w+)\"\\s*:\\s*\"([^\"]*)\"").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value)
                : body.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
            string[] needed = json ? new[] { "application", "profile", "token", "key" } : new[] { "client_id", "client_secret", "scope" };
            string missing = needed.FirstOrDefault(n => !fields.ContainsKey(n) || fields[n].Length == 0);
            if (missing != null)
                return refuse("token", "token request lacks " + missing);
            string issued = json ? fields["token"] : hex(KEY_LENGTH);
            lock (tokens)
                tokens.Add(issued);
            if (json)
                return reply("token", "<token>" + issued + "</token>");
            return "<response>access_token<" + issued + "></response>";
        }

        /// <summary>Answers one stage of the key-injection exchange.</summary>
        private string stage(string authorization, string body)
        {
            Dictionary<string, string> fields;
            try
            {
                fields = XDocument.Parse(body).Root.Elements().GroupBy(e => e.Name.LocalName.ToLower()).ToDictionary(g => g.Key, g => g.First().Value);
            }
            catch (Exception)
            {
                return refuse("", "request is not XML");
            }
            string name = fields.ContainsKey("stage") ? fields["stage"] : "";
            string presented = authorization == null ? "" : authorization.StartsWith("Basic ") ? authorization.Substring(6) : authorization;
            lock (tokens)
            {
                if (!tokens.Contains(presented))
                    return refuse(name, name + " needs a token accepted by the token service");
            }
            switch (name)
            {
                case "init":
                    if (!isHex(fields, "csk"))
                        return refuse(name, "init lacks the reader's csk");
                    return reply(name, "<cek>" + hex(2 * KEY_LENGTH) + "</cek><csk>" + hex(2 * KEY_LENGTH) + "</csk><nonceH>" + hex(KEY_LENGTH) + "</nonceH>");
                case "midway":
                    int keys;
                    if (!isHex(fields, "skt") || !isHex(fields, "nonceh") || !fields.ContainsKey("keyremain") || !int.TryParse(fields["keyremain"], out keys) || keys < 1)
                        return refuse(name, "midway lacks skt, nonceH or keyremain");
                    string skt = hex(KEY_LENGTH);
                    string eks = hex(keys * KEY_LENGTH);
                    string nonce = hex(KEY_LENGTH);
                    return reply(name, "<sign2>" + sign(skt + eks + nonce) + "</sign2><skt>" + skt + "</skt><eks>" + eks + "</eks><nonceH>" + nonce + "</nonceH><numKeys>" + keys + "</numKeys>");
                case "postNonce":
                    if (!isHex(fields, "kvs1") || !isHex(fields, "sign") || !isHex(fields, "nonceh"))
                        return refuse(name, "postNonce lacks kvs1, sign or nonceH");
                    return reply(name, "");
                case "sendCert":
                case "getNonce":
                case "keyLoad":
                case "keyVer":
                    return reply(name, "");
                default:
                    return refuse(name, "unknown stage");
            }
        }

        /// <summary>The signature the reader checks: SHA-256 over skt, eks and nonce.</summary>
        private static string sign(string hexFields)
        {
            byte[] data = Enumerable.Range(0, hexFields.Length / 2).Select(i => Convert.ToByte(hexFields.Substring(2 * i, 2), 16)).ToArray();
            using (SHA256 sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(data)).Replace("-", "");
        }

        private static bool isHex(Dictionary<string, string> fields, string name)
        {
            return fields.ContainsKey(name) && fields[name].Length > 0 && fields[name].Length % 2 == 0 && Regex.IsMatch(fields[name], "^[0-9A-Fa-f]+$");
        }

        private string hex(int count)
        {
            byte[] bytes = new byte[count];
            random.GetBytes(bytes);
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        private static string reply(string stage, string content)
        {
            return "<?xml version=\"1.0\"?><response><stage>" + stage + "</stage>" + content + "<cmdStatus>A</cmdStatus></response>";
        }

        private static string refuse(string stage, string text)
        {
            return "<?xml version=\"1.0\"?><response><stage>" + stage + "</stage><cmdStatus>E</cmdStatus><textResponse>" + text + "</textResponse></response>";
        }
    }
}
