// WebHost: the IIS stand-in. Serves a site folder as "/" through System.Web.Hosting, fed by an HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    [Serializable]
    public class Req
    {
        public string Verb, RawUrl, Path, Query, Protocol, Remote;
        public int RemotePort, LocalPort;
        public string[] Names, Values;
        public byte[] Body;
    }

    [Serializable]
    public class Resp
    {
        public int Status = 200;
        public string Reason = "OK";
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    public static class Program
    {
        static string site, dynamicBase;
        static Host host;
        static readonly object gate = new object();

        public static int Main(string[] args)
        {
            if (args.Length != 2) { Console.Error.WriteLine("usage: mono WebHost.exe <siteFolder> <port>"); return 2; }
            site = System.IO.Path.GetFullPath(args[0]).TrimEnd('/');
            int port = int.Parse(args[1]);
            // The site's domain loads the host type from <site>/bin.
            string me = typeof(Program).Assembly.Location, bin = System.IO.Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            File.Copy(me, System.IO.Path.Combine(bin, System.IO.Path.GetFileName(me)), true);
            ThreadPool.SetMinThreads(32, 32);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Mono's ApplicationHost.CreateApplicationHost compiles into /tmp/<user>-temp-aspnet-0 and empties it at
            // start, so hosts running side by side (the tests' beside start.sh's) would delete each other's pages: each
            // site compiles into its own App_Data/aspnet instead, emptied at start.
            dynamicBase = System.IO.Path.Combine(site, "App_Data", "aspnet");
            if (Directory.Exists(dynamicBase)) Directory.Delete(dynamicBase, true);
            GetHost(null);
            Console.WriteLine("WebHost listening on http://127.0.0.1:" + port + "/");
            Console.Out.Flush();
            while (true)
            {
                var ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        static Host GetHost(Host dead)
        {
            lock (gate)
            {
                if (host == null || host == dead) host = CreateHost();
                return host;
            }
        }

        // What ApplicationHost.CreateApplicationHost does in Mono, with the site's own compilation folder.
        static Host CreateHost()
        {
            var setup = new AppDomainSetup
            {
                ApplicationBase = site, ConfigurationFile = System.IO.Path.Combine(site, "web.config"),
                DisallowCodeDownload = true, PrivateBinPath = System.IO.Path.Combine(site, "bin"), PrivateBinPathProbe = "*",
                ApplicationName = "site", DynamicBase = dynamicBase, CachePath = dynamicBase,
            };
            Directory.CreateDirectory(setup.DynamicBase); // Mono's setup.DynamicBase is <DynamicBase>/<hash of ApplicationName>
            var domain = AppDomain.CreateDomain("WebHost-" + DateTime.UtcNow.Ticks, new System.Security.Policy.Evidence(AppDomain.CurrentDomain.Evidence), setup);
            var data = new Dictionary<string, string>
            {
                { ".appDomain", "*" }, { ".appPath", site + "/" }, { ".appVPath", "/" }, { ".appId", "site" }, { ".domainId", "site" },
                { ".hostingVirtualPath", "/" }, { ".hostingInstallDir", System.IO.Path.GetDirectoryName(typeof(object).Assembly.Location) },
                { ".:!MonoAspNetHostedApp!:.", "yes" },
            };
            foreach (var kv in data) domain.SetData(kv.Key, kv.Value);
            domain.DoCallBack(Host.Init);
            return (Host)domain.CreateInstanceAndUnwrap(typeof(Host).Assembly.FullName, typeof(Host).FullName);
        }

        static void Serve(HttpListenerContext ctx)
        {
            var rq = ctx.Request;
            var rs = ctx.Response;
            try
            {
                var body = new MemoryStream();
                if (rq.HasEntityBody) rq.InputStream.CopyTo(body);
                string raw = rq.RawUrl;
                int qm = raw.IndexOf('?');
                var q = new Req
                {
                    Verb = rq.HttpMethod, RawUrl = raw, Path = Uri.UnescapeDataString(rq.Url.AbsolutePath),
                    Query = qm < 0 ? "" : raw.Substring(qm + 1), Protocol = "HTTP/" + rq.ProtocolVersion,
                    Remote = rq.RemoteEndPoint.Address.ToString(), RemotePort = rq.RemoteEndPoint.Port,
                    LocalPort = rq.LocalEndPoint.Port, Names = rq.Headers.AllKeys,
                    Values = rq.Headers.AllKeys.Select(k => rq.Headers[k]).ToArray(), Body = body.ToArray(),
                };
                Resp r;
                Host h = GetHost(null);
                try { r = h.Process(q); }
                catch (AppDomainUnloadedException) { r = GetHost(h).Process(q); }
                catch (System.Runtime.Remoting.RemotingException) { r = GetHost(h).Process(q); }
                rs.StatusCode = r.Status;
                rs.StatusDescription = r.Reason;
                foreach (var hv in r.Headers)
                {
                    switch (hv[0].ToLowerInvariant())
                    {
                        // HttpListener writes its own length, framing, connection, Server and Date
                        // headers, so the values ASP.NET sent for these are dropped and not passed
                        // on as IIS would.
                        case "content-length": case "transfer-encoding": case "connection": case "keep-alive": case "server": case "date": break;
                        case "content-type": rs.ContentType = hv[1]; break;
                        default: rs.Headers.Add(hv[0], hv[1]); break;
                    }
                }
                rs.ContentLength64 = r.Body.Length;
                rs.OutputStream.Write(r.Body, 0, r.Body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("WebHost: " + rq.RawUrl + ": " + e);
                try
                {
                    var b = Encoding.UTF8.GetBytes(e.ToString());
                    rs.StatusCode = 500;
                    rs.ContentType = "text/plain; charset=utf-8";
                    rs.ContentLength64 = b.Length;
                    rs.OutputStream.Write(b, 0, b.Length);
                }
                catch { }
            }
            finally
            {
                try { rs.Close(); } catch { }
            }
        }
    }

    // Lives in the site's ASP.NET domain; the listener's domain hands it each request.
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public static void Init()
        {
            var domain = AppDomain.CurrentDomain;
#pragma warning disable 618
            domain.SetShadowCopyFiles();
            domain.SetShadowCopyPath(domain.SetupInformation.PrivateBinPath);
#pragma warning restore 618
            typeof(HostingEnvironment).GetProperty("IsHosted").GetSetMethod(true).Invoke(null, new object[] { true });
            typeof(HostingEnvironment).GetProperty("SiteName").GetSetMethod(true).Invoke(null, new object[] { "site" });
        }

        public Resp Process(Req q)
        {
            var w = new Worker(q);
            try { HttpRuntime.ProcessRequest(w); }
            catch (Exception e) { return new Resp { Status = 500, Reason = "Internal Server Error", Body = Encoding.UTF8.GetBytes(e.ToString()) }; }
            w.Done.WaitOne();
            w.Result.Body = w.Output.ToArray();
            return w.Result;
        }
    }

    public class Worker : HttpWorkerRequest
    {
        readonly Req q;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly string appPath = HttpRuntime.AppDomainAppPath.TrimEnd('/') + "/";
        readonly string file;
        EndOfSendNotification endSend;
        object endSendData;
        public readonly Resp Result = new Resp();
        public readonly MemoryStream Output = new MemoryStream();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public Worker(Req q)
        {
            this.q = q;
            for (int i = 0; i < q.Names.Length; i++) headers[q.Names[i]] = q.Values[i];
            // A folder's address serves its default document.
            file = q.Path.EndsWith("/") ? q.Path + "Default.aspx" : q.Path;
        }

        public override string MapPath(string virtualPath)
        {
            string p = virtualPath ?? "";
            if (p.StartsWith("~")) p = p.Substring(1);
            // As IIS does, a folder's virtual path that ends with '/' maps to a physical path that ends with a separator.
            string mapped = System.IO.Path.Combine(appPath, p.Trim('/'));
            return p.Trim('/').Length > 0 && p.EndsWith("/") ? mapped + "/" : mapped;
        }

        string Header(string name) { string v; return headers.TryGetValue(name, out v) ? v : null; }
        public override string GetUriPath() { return file; }
        public override string GetFilePath() { return file; }
        public override string GetFilePathTranslated() { return MapPath(file); }
        public override string GetAppPath() { return "/"; }
        public override string GetAppPathTranslated() { return appPath; }
        public override string GetQueryString() { return q.Query; }
        public override byte[] GetQueryStringRawBytes() { return Encoding.UTF8.GetBytes(q.Query); }
        public override string GetRawUrl() { return q.RawUrl; }
        public override string GetHttpVerbName() { return q.Verb; }
        public override string GetHttpVersion() { return q.Protocol; }
        public override string GetProtocol() { return "http"; }
        /// <summary>
        /// Requests always count as plain HTTP, since the listener takes only its http prefix on
        /// 127.0.0.1.
        /// </summary>
        public override bool IsSecure() { return false; }
        public override string GetRemoteAddress() { return q.Remote; }
        public override string GetRemoteName() { return q.Remote; }
        public override int GetRemotePort() { return q.RemotePort; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return q.LocalPort; }
        public override string GetServerName() { string h = Header("Host"); return string.IsNullOrEmpty(h) ? "127.0.0.1" : h.Split(':')[0]; }
        /// <summary>
        /// Only HTTPS and SERVER_SOFTWARE get a value here; every other server variable comes back
        /// as an empty string, whereas IIS supplies many more.
        /// </summary>
        public override string GetServerVariable(string name) { return name == "HTTPS" ? "off" : name == "SERVER_SOFTWARE" ? "WebHost" : ""; }
        public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { return Header(name); }
        public override string[][] GetUnknownRequestHeaders()
        {
            return headers.Where(h => GetKnownRequestHeaderIndex(h.Key) < 0).Select(h => new[] { h.Key, h.Value }).ToArray();
        }
        public override byte[] GetPreloadedEntityBody() { return q.Body; }
        public override int GetPreloadedEntityBodyLength() { return q.Body.Length; }
        public override int GetTotalEntityBodyLength() { return q.Body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
        public override int ReadEntityBody(byte[] buffer, int offset, int size) { return 0; }
        /// <summary>
        /// The client always counts as connected, so a page never sees a dropped connection as it
        /// can under IIS.
        /// </summary>
        public override bool IsClientConnected() { return true; }

        public override void SendStatus(int statusCode, string statusDescription) { Result.Status = statusCode; Result.Reason = statusDescription; }
        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value)
        {
            // Mono names the charset only when the page sets Response.Charset; .NET always does for text.
            var ctx = HttpContext.Current;
            if (name == "Content-Type" && value.StartsWith("text/") && !value.Contains("charset") && ctx != null)
                value += "; charset=" + ctx.Response.ContentEncoding.WebName;
            Result.Headers.Add(new[] { name, value });
        }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var f = File.OpenRead(filename)) Send(f, offset, length);
        }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (var f = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read)) Send(f, offset, length);
        }
        void Send(Stream f, long offset, long length)
        {
            if (length < 0) length = f.Length - offset;
            f.Seek(offset, SeekOrigin.Begin);
            var buf = new byte[Math.Min(length, 81920)];
            for (int n; length > 0 && (n = f.Read(buf, 0, (int)Math.Min(buf.Length, length))) > 0; length -= n) Output.Write(buf, 0, n);
        }
        /// <summary>
        /// Flushes do nothing: the whole response stays in Output and goes to the client only after
        /// EndOfRequest, whereas IIS sends flushed output at once.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        public override void SetEndOfSendNotification(EndOfSendNotification callback, object extraData) { endSend = callback; endSendData = extraData; }
        public override void EndOfRequest()
        {
            if (endSend != null) endSend(this, endSendData);
            Done.Set();
        }
    }
}
