// Stand-in for the MKService web service: the part of its host that runs inside the ASP.NET
// application's domain (loaded from site/bin, like the service class) and passes one request at a
// time through HttpRuntime.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace MKServiceStub
{
    /// <summary>
    /// Runs one HTTP request through HttpRuntime in the application's domain and hands back its
    /// status, headers and body as a serializable AspNetResult. Process wraps the raw request parts
    /// in a WorkerRequest and passes it to HttpRuntime.ProcessRequest. It then waits up to five
    /// minutes for the Done event, which EndOfRequest sets, and returns whatever has been captured
    /// by then. Headers travel both ways as a flat name, value array, and Configure copies the
    /// settings into Store in this domain.
    /// </summary>
    [Serializable]
    public class AspNetResult
    {
        public int Status = 200;
        public string[] Headers = new string[0];
        public byte[] Body = new byte[0];
    }

    /// <summary>
    /// Lives in the ASP.NET application's domain and runs one request at a time through HttpRuntime.
    /// </summary>
    public class AspNetHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Configure(string dataDir, string codesFile, string pricesFile, string clientVersion)
        {
            Store.Configure(dataDir, codesFile, pricesFile, clientVersion);
        }

        public AspNetResult Process(string verb, string path, string query, string[] headers, byte[] body, string remoteAddress, int localPort)
        {
            WorkerRequest wr = new WorkerRequest(verb, path, query, headers, body, remoteAddress, localPort);
            HttpRuntime.ProcessRequest(wr);
            wr.Done.WaitOne(TimeSpan.FromMinutes(5));
            return wr.Result();
        }
    }

    class WorkerRequest : SimpleWorkerRequest
    {
        readonly string verb, path, query, remoteAddress;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly byte[] body;
        readonly int localPort;
        readonly MemoryStream output = new MemoryStream();
        readonly List<string> responseHeaders = new List<string>();
        int status = 200;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public WorkerRequest(string verb, string path, string query, string[] headerPairs, byte[] body, string remoteAddress, int localPort)
            : base(path.TrimStart('/'), query, TextWriter.Null)
        {
            this.verb = verb;
            this.path = path;
            this.query = query;
            this.body = body;
            this.remoteAddress = remoteAddress;
            this.localPort = localPort;
            for (int i = 0; i + 1 < headerPairs.Length; i += 2)
                headers[headerPairs[i]] = headerPairs[i + 1];
        }

        public AspNetResult Result()
        {
            return new AspNetResult { Status = status, Headers = responseHeaders.ToArray(), Body = output.ToArray() };
        }

        public override string GetHttpVerbName() { return verb; }
        public override string GetUriPath() { return path; }
        public override string GetQueryString() { return query; }
        public override string GetRawUrl() { return string.IsNullOrEmpty(query) ? path : path + "?" + query; }
        public override string GetRemoteAddress() { return remoteAddress; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return localPort; }
        public override string GetServerName() { return "127.0.0.1"; }

        public override string GetKnownRequestHeader(int index)
        {
            string value;
            return headers.TryGetValue(GetKnownRequestHeaderName(index), out value) ? value : null;
        }

        public override string GetUnknownRequestHeader(string name)
        {
            string value;
            return headers.TryGetValue(name, out value) ? value : null;
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> list = new List<string[]>();
            foreach (KeyValuePair<string, string> h in headers)
                if (GetKnownRequestHeaderIndex(h.Key) < 0)
                    list.Add(new[] { h.Key, h.Value });
            return list.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return body; }
        public override int GetPreloadedEntityBodyLength() { return body.Length; }
        public override int GetTotalEntityBodyLength() { return body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription) { status = statusCode; }

        public override void SendKnownResponseHeader(int index, string value)
        {
            responseHeaders.Add(GetKnownResponseHeaderName(index));
            responseHeaders.Add(value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            responseHeaders.Add(name);
            responseHeaders.Add(value);
        }

        public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Done.Set(); }
    }
}
