// Stand-in for the update server that Updater talks to (the real server cannot be had).
// It listens on http://127.0.0.1:<port>/ and answers the five requests of Updater.cs:
//   GET  /              connection probe
//   POST /update        UpdateData JSON -> {enabled, updatable, file}; an enabled login opens a session (cookie)
//   GET  /installer     the installer file, for a session
//   GET  /md5?debug=... the installer's MD5 (lower-case hex), for a session
//   POST /discard       ends the session
// A host points the updater at it with
//   new ServerInfo("http://127.0.0.1:<port>/", "update", "installer", "discard", "md5?debug=").
// Run by hand: UpdateServer.exe <port> <member> <password> <program name> <version> <installer file>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UpdateServer
{
    public class UpdateServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<String> sessions = new HashSet<String>();
        private readonly String member, password, name, installer;
        private readonly Version version;

        public UpdateServer(int port, String member, String password, String name, String version, String installer)
        {
            this.member = member;
            this.password = password;
            this.name = name;
            this.version = new Version(version);
            this.installer = installer;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    Answer(context.Request, context.Response);
                    context.Response.Close();
                }
                catch (Exception) { context.Response.Abort(); }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            String body = new StreamReader(request.InputStream).ReadToEnd();
            Cookie cookie = request.Cookies["session"];
            Boolean session;
            lock (sessions) session = cookie != null && sessions.Contains(cookie.Value);
            switch (request.Url.AbsolutePath)
            {
                case "/":
                    Write(response, "update server");
                    break;
                case "/update":
                    JObject data = JObject.Parse(body);
                    Boolean enabled = (String)data["member"] == member && (String)data["password"] == password;
                    Boolean updatable = enabled && data["versions"] is JArray versions && versions.Any(v =>
                        (String)v["name"] == name && Version.TryParse((String)v["version"], out Version posted) && posted < version);
                    if (enabled)
                    {
                        String id = Guid.NewGuid().ToString("N");
                        lock (sessions) sessions.Add(id);
                        response.AppendHeader("Set-Cookie", "session=" + id + "; Path=/");
                    }
                    Write(response, JsonConvert.SerializeObject(new { enabled, updatable, file = Path.GetFileName(installer) }));
                    break;
                case "/installer" when session:
                    byte[] file = File.ReadAllBytes(installer);
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = file.Length;
                    response.OutputStream.Write(file, 0, file.Length);
                    break;
                case "/md5" when session:
                    using (MD5 md5 = MD5.Create())
                        Write(response, BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(installer))).Replace("-", "").ToLower());
                    break;
                case "/discard" when session:
                    lock (sessions) sessions.Remove(cookie.Value);
                    Write(response, "discarded");
                    break;
                case "/installer":
                case "/md5":
                case "/discard":
                    response.StatusCode = 403; //no session: not logged in, or discarded
                    break;
                default:
                    response.StatusCode = 404;
                    break;
            }
        }

        private static void Write(HttpListenerResponse response, String text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public static void Main(String[] args)
        {
            UpdateServer server = new UpdateServer(int.Parse(args[0]), args[1], args[2], args[3], args[4], args[5]);
            server.Start();
            Console.WriteLine("Update server on http://127.0.0.1:" + args[0] + "/ - press Enter to stop");
            Console.ReadLine();
            server.Stop();
        }
    }
}
