// Stand-in for the XSP web server: the application host that runs inside each application's domain
// and the request and answer that cross into it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;

namespace Mono.WebServer.XSP
{
    [Serializable]
    public class RequestData
    {
        public string Verb, Path, Query, RawUrl, RemoteAddress, LocalAddress;
        public int RemotePort, LocalPort;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    [Serializable]
    public class ResponseData
    {
        public int Status = 200;
        public string StatusDescription;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>
    /// Made by ApplicationHost.CreateApplicationHost in the application's domain; it runs each request
    /// through HttpRuntime and waits for its end.
    /// </summary>
    public class XSPApplicationHost : MarshalByRefObject
    {
        public ResponseData Process(RequestData request)
        {
            var worker = new XSPWorkerRequest(request);
            HttpRuntime.ProcessRequest(worker);
            worker.Ended.WaitOne();
            return worker.Answer();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Carries the request's method, path, query, headers and body into ASP.NET and collects the
    /// status, headers and body it writes.
    /// </summary>
    public class XSPWorkerRequest : HttpWorkerRequest
    {
        private readonly RequestData request;
        private readonly ResponseData response = new ResponseData();
        private readonly MemoryStream body = new MemoryStream();
        public readonly ManualResetEvent Ended = new ManualResetEvent(false);

        public XSPWorkerRequest(RequestData _request)
        {
            request = _request;
        }

        public ResponseData Answer()
        {
            response.Body = body.ToArray();
            return response;
        }

        #region Request

        public override string GetUriPath() { return request.Path; }
        public override string GetQueryString() { return request.Query; }
        public override string GetRawUrl() { return request.RawUrl; }
        public override string GetHttpVerbName() { return request.Verb; }
        /// <summary>
        /// HTTP/1.1 is fixed in this stub whatever the request was; the real XSP worker request
        /// reports the version the client sent.
        /// </summary>
        public override string GetHttpVersion() { return "HTTP/1.1"; }
        public override string GetRemoteAddress() { return request.RemoteAddress; }
        public override int GetRemotePort() { return request.RemotePort; }
        public override string GetLocalAddress() { return request.LocalAddress; }
        public override int GetLocalPort() { return request.LocalPort; }
        public override string GetAppPath() { return HttpRuntime.AppDomainAppVirtualPath; }
        public override string GetAppPathTranslated() { return HttpRuntime.AppDomainAppPath; }
        public override string GetFilePath() { return request.Path; }
        public override string GetFilePathTranslated() { return MapPath(request.Path); }
        /// <summary>
        /// Path info is always empty here, so the whole path counts as the file path; the real XSP
        /// worker request splits path info off the path.
        /// </summary>
        public override string GetPathInfo() { return String.Empty; }

        /// <summary>
        /// Maps a virtual path of this application to its file.
        /// </summary>
        public override string MapPath(string virtualPath)
        {
            string appPath = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/');
            string relative = virtualPath.Length > appPath.Length ? virtualPath.Substring(appPath.Length).TrimStart('/') : "";
            return Path.Combine(HttpRuntime.AppDomainAppPath, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index)
        {
            return GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            foreach (string[] header in request.Headers)
                if (String.Equals(header[0], name, StringComparison.OrdinalIgnoreCase))
                    return header[1];
            return null;
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            var unknown = new List<string[]>();
            foreach (string[] header in request.Headers)
                if (GetKnownRequestHeaderIndex(header[0]) < 0)
                    unknown.Add(header);
            return unknown.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return request.Body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        /// <summary>
        /// The whole body arrives preloaded, so nothing is ever read here; the real XSP worker
        /// request reads the rest of the body from the connection.
        /// </summary>
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        #endregion

        #region Response

        public override void SendStatus(int statusCode, string statusDescription)
        {
            response.Status = statusCode;
            response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            response.Headers.Add(new[] { name, value });
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            body.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                var buffer = new byte[length < 0 ? file.Length - offset : length];
                int read = file.Read(buffer, 0, buffer.Length);
                body.Write(buffer, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        public override void FlushResponse(bool finalFlush) { }

        public override void EndOfRequest()
        {
            Ended.Set();
        }

        #endregion
    }
}
