// A stand-in for the file-hosting site that sb_manager talks to, which can't be reached here.
// The program reaches it as its HTTP proxy, so it answers by path whatever the host in the request:
// log in, the account page, the upload form and its post, the links of the latest upload, the
// download page, the file itself (with Range) and delete. Files are kept in memory under an id each.
// Usage: mono filehost.exe PORT name:password:free|premium [...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace filehost
{
    public class FileHost
    {
        class StoredFile { public string owner, name; public byte[] data; }

        static readonly Encoding latin1 = Encoding.GetEncoding(28591);
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string[]> accounts = new Dictionary<string, string[]>();   // name -> password, free|premium
        readonly Dictionary<int, StoredFile> files = new Dictionary<int, StoredFile>();
        readonly Dictionary<string, int> latest = new Dictionary<string, int>();              // user -> id of the latest upload
        int next_id = 1;

        public FileHost(int port, IEnumerable<string> accs)
        {
            foreach (string acc in accs)
            {
                string[] a = acc.Split(':');
                accounts[a[0]] = new[] { a[1], a[2] };
            }
            listener.Prefixes.Add("http://*:" + port + "/");
        }

        public static void Main(string[] args)
        {
            FileHost host = new FileHost(int.Parse(args[0]), args.Skip(1));
            host.Start();
            Console.WriteLine("file host stand-in on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve(HttpListenerContext ctx)
        {
            try { Handle(ctx.Request, ctx.Response); }
            catch (Exception) { }          // the client went away mid-answer
            try { ctx.Response.Close(); } catch (Exception) { }
        }

        static void Page(HttpListenerResponse rsp, string body)
        {
            byte[] b = Encoding.UTF8.GetBytes("<html><body>" + body + "</body></html>");
            rsp.ContentType = "text/html";
            rsp.ContentLength64 = b.Length;
            rsp.OutputStream.Write(b, 0, b.Length);
        }

        void Handle(HttpListenerRequest req, HttpListenerResponse rsp)
        {
            string site = "http://" + req.Url.Host;
            string user = req.Cookies["yab_user"] != null ? req.Cookies["yab_user"].Value : null;
            if (user != null && !accounts.ContainsKey(user)) user = null;
            byte[] body = new byte[0];
            if (req.HttpMethod == "POST")
            {
                MemoryStream ms = new MemoryStream();
                req.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            var form = HttpUtility.ParseQueryString(req.HttpMethod == "POST" ? latin1.GetString(body) : "");
            int id;
            int.TryParse(req.QueryString["id"] ?? form["id"], out id);

            switch (req.Url.AbsolutePath)
            {
            case "/login.php":
                string[] acc;
                bool ok = accounts.TryGetValue(form["user"] ?? "", out acc) && acc[0] == form["pass"];
                rsp.Headers.Add("Set-Cookie", "yab_logined=" + (ok ? "1" : "0"));
                if (ok) rsp.Headers.Add("Set-Cookie", "yab_user=" + form["user"]);
                Page(rsp, ok ? "Welcome" : "Wrong user name or password");
                break;
            case "/":
                if (user == null) Page(rsp, "Please log in");
                else Page(rsp, "Account " + user + (accounts[user][1] == "free" ? ": free, max 300.00 MB a file" : ": premium"));
                break;
            case "/index.php":
                Page(rsp, "<form name=\"uploadform\" method=\"post\" enctype=\"multipart/form-data\" action=\"" + site + "/upload.php\">"
                    + "<input type=\"hidden\" name=\"MAX_FILE_SIZE\" value=\"314572800\"><input type=\"file\" name=\"uploadfile_0\"></form>");
                break;
            case "/upload.php":
                if (user == null) { Page(rsp, "Please log in"); break; }
                string text = latin1.GetString(body);
                string boundary = "--" + req.ContentType.Substring(req.ContentType.IndexOf("boundary=") + 9);
                int part = text.IndexOf("name=\"uploadfile_0\"; filename=\"");
                if (part < 0) { Page(rsp, "No file"); break; }
                int name_start = part + 31;
                string name = Encoding.UTF8.GetString(latin1.GetBytes(text.Substring(name_start, text.IndexOf('"', name_start) - name_start)));
                int start = text.IndexOf("\r\n\r\n", part) + 4;
                int end = text.IndexOf("\r\n" + boundary, start);
                lock (files)
                {
                    id = next_id++;
                    files[id] = new StoredFile { owner = user, name = name, data = latin1.GetBytes(text.Substring(start, end - start)) };
                    latest[user] = id;
                }
                Page(rsp, "Upload finished");
                break;
            case "/members.php":
                lock (files)
                {
                    if (user == null || !latest.ContainsKey(user) || !files.ContainsKey(latest[user])) { Page(rsp, "No uploads"); break; }
                    id = latest[user];
                }
                Page(rsp, "Your Download-Link: <a href=\"" + site + "/download.php?id=" + id + "\">download</a><br>"
                    + "Your Delete-Link: <a href=\"" + site + "/delete.php?id=" + id + "\">delete</a>");
                break;
            case "/download.php":
            case "/get.php":
                StoredFile f;
                lock (files) files.TryGetValue(id, out f);
                if (f == null) Page(rsp, "Your requested file is not found");
                else if (req.Url.AbsolutePath == "/download.php")
                    Page(rsp, "<div id=\"downloadfile\"><a href=\"" + site + "/get.php?id=" + id + "&name=" + f.name + "\">" + f.name + "</a></div>");
                else
                {
                    long from = 0;
                    string range = req.Headers["Range"];
                    if (range != null && range.StartsWith("bytes=")) from = long.Parse(range.Substring(6).TrimEnd('-'));
                    if (from > 0) rsp.StatusCode = 206;
                    rsp.ContentType = "application/octet-stream";
                    rsp.ContentLength64 = f.data.Length - from;
                    rsp.OutputStream.Write(f.data, (int)from, (int)(f.data.Length - from));
                }
                break;
            case "/delete.php":
                bool removed;
                lock (files) removed = files.Remove(id);
                Page(rsp, removed ? "File has been removed.." : "No such file");
                break;
            default:
                rsp.StatusCode = 404;
                Page(rsp, "Not found");
                break;
            }
        }
    }
}
