// Stand-in for the MKService web service: the small host. An HttpListener on 127.0.0.1 hands the
// SOAP requests to an ASP.NET application (System.Web.Hosting.ApplicationHost) that runs
// site/MKService.asmx; it serves the clips under /video/ and the test hooks under /stub/ itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Hosting;

namespace MKServiceStub
{
    public static class Program
    {
        static AspNetHost aspNet;
        static Action startAspNet;
        static string videoDir;

        public static int Main(string[] args)
        {
            int port = 8780;
            string version = "1.0.0.0";
            string exeDir = AppDomain.CurrentDomain.BaseDirectory;
            string siteDir = Path.GetFullPath(Path.Combine(exeDir, ".."));
            string stubDir = Path.GetFullPath(Path.Combine(siteDir, ".."));
            string dataDir = Environment.GetEnvironmentVariable("MKSERVICE_DATA");
            if (string.IsNullOrEmpty(dataDir))
                dataDir = "/tmp/mkservice-data";

            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--client-version": version = args[i + 1]; break;
                    case "--data": dataDir = args[i + 1]; break;
                    default: Console.Error.WriteLine("usage: MKServiceHost.exe [--port N] [--client-version V] [--data DIR]"); return 2;
                }
            }

            dataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(dataDir);
            videoDir = Path.Combine(stubDir, "video");
            Store.Configure(dataDir, Path.Combine(stubDir, "codes.txt"), Path.Combine(stubDir, "prices.txt"), version);

            startAspNet = () =>
            {
                aspNet = (AspNetHost)ApplicationHost.CreateApplicationHost(typeof(AspNetHost), "/", siteDir);
                aspNet.Configure(dataDir, Path.Combine(stubDir, "codes.txt"), Path.Combine(stubDir, "prices.txt"), version);
            };
            startAspNet();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("MKService stand-in on http://127.0.0.1:{0}/MKService.asmx, data {1}, client version {2}", port, dataDir, version);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(Handle, context);
            }
        }

        static void Handle(object state)
        {
            HttpListenerContext context = (HttpListenerContext)state;
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path.StartsWith("/video/", StringComparison.Ordinal))
                    ServeClip(context, path.Substring("/video/".Length));
                else if (path.StartsWith("/stub/", StringComparison.Ordinal))
                    ServeHook(context, path.Substring("/stub/".Length));
                else
                    ServeAspNet(context);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try { Reply(response, 500, "text/plain", ex.Message); } catch { }
            }
            finally
            {
                try { response.Close(); } catch { }
            }
        }

        static void Reply(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        static void ServeClip(HttpListenerContext context, string name)
        {
            string file = Path.Combine(videoDir, Path.GetFileName(Uri.UnescapeDataString(name)));
            if (name.Length == 0 || !File.Exists(file))
            {
                Reply(context.Response, 404, "text/plain", "no such clip");
                return;
            }
            byte[] body = File.ReadAllBytes(file);
            context.Response.ContentType = "video/x-ms-wmv";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        /// <summary>
        /// Test hooks: markpaid (the only way a priced interview becomes paid), failchunks (the next
        /// N chunks of an interview are answered InvalidBufferHash, as if damaged on the way) and
        /// pay (the page GetPaymentUrl points at; it takes no payment).
        /// </summary>
        static void ServeHook(HttpListenerContext context, string hook)
        {
            var query = context.Request.QueryString;
            long interviewCode;
            long.TryParse(query["interviewCode"], out interviewCode);
            switch (hook)
            {
                case "markpaid":
                    if (!Store.MarkPaid(interviewCode))
                        Reply(context.Response, 404, "text/plain", "no such interview");
                    else
                        Reply(context.Response, 200, "text/plain", "paid " + interviewCode);
                    break;
                case "failchunks":
                    int count;
                    int.TryParse(query["count"], out count);
                    if (!Store.FailChunks(interviewCode, count))
                        Reply(context.Response, 404, "text/plain", "no such interview");
                    else
                        Reply(context.Response, 200, "text/plain", "failing " + count);
                    break;
                case "pay":
                    Reply(context.Response, 200, "text/html",
                        "<html><body><h1>Fizetés (stand-in)</h1><p>Interjú: " + WebUtility.HtmlEncode(query["interviewCode"]) +
                        ", fizetési kód: " + WebUtility.HtmlEncode(query["paymentCode"]) + ", mód: " + WebUtility.HtmlEncode(query["paymentType"]) +
                        "</p><p>A stand-in nem fogad fizetést.</p></body></html>");
                    break;
                default:
                    Reply(context.Response, 404, "text/plain", "unknown hook");
                    break;
            }
        }

        static void ServeAspNet(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            List<string> headers = new List<string>();
            foreach (string key in request.Headers.AllKeys)
            {
                headers.Add(key);
                headers.Add(request.Headers[key]);
            }

            AspNetResult result;
            try
            {
                result = aspNet.Process(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query.TrimStart('?'),
                    headers.ToArray(), body, request.RemoteEndPoint.Address.ToString(), request.LocalEndPoint.Port);
            }
            catch (AppDomainUnloadedException)
            {
                // ASP.NET unloads the site's domain when its bin changes: a new one serves again.
                lock (startAspNet) startAspNet();
                result = aspNet.Process(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query.TrimStart('?'),
                    headers.ToArray(), body, request.RemoteEndPoint.Address.ToString(), request.LocalEndPoint.Port);
            }

            HttpListenerResponse response = context.Response;
            response.StatusCode = result.Status;
            for (int i = 0; i + 1 < result.Headers.Length; i += 2)
            {
                string name = result.Headers[i];
                if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(name, "Connection", StringComparison.OrdinalIgnoreCase))
                    continue;
                if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    response.ContentType = result.Headers[i + 1];
                else
                    response.AddHeader(name, result.Headers[i + 1]);
            }
            response.ContentLength64 = result.Body.Length;
            response.OutputStream.Write(result.Body, 0, result.Body.Length);
        }
    }
}
