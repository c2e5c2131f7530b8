using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using XSPService.Tests;

namespace WebMonitor.Tests
{
    /// <summary>
    /// A copy of the site with the given settings, served by the project's own service.
    /// </summary>
    public class Site : IDisposable
    {
        private readonly ServiceRunner service;
        public readonly string Root = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"));

        public Site(string platform, bool withoutDllMode)
        {
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site"), Root);
            Directory.CreateDirectory(Path.Combine(Root, "bin"));
            foreach (var dll in new[] { "WebMonitor.dll", "XMLInterface.dll", "log4net.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(Root, "bin", dll));
            string config = Path.Combine(Root, "Web.config");
            File.WriteAllText(config, File.ReadAllText(config)
                .Replace("<value>RK7</value>", "<value>" + platform + "</value>")
                .Replace("<value>True</value>", "<value>" + withoutDllMode + "</value>"));
            service = new ServiceRunner(port => string.Format("--applications /:{0} --address 127.0.0.1 --port {1}", Root, port));
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var dir in Directory.GetDirectories(from))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        public string Get(string path, CookieContainer cookies = null)
        {
            return service.Get("/Pages/" + path, cookies ?? new CookieContainer());
        }

        /// <summary>
        /// The text of an HTML report: cells end with '|', tags and blank space are dropped.
        /// </summary>
        public string Table(string path, CookieContainer cookies)
        {
            string html = Get(path, cookies).Replace("</td>", "|").Replace("</th>", "|");
            return Regex.Replace(Regex.Replace(html, "<[^>]+>", ""), @"\s*\n\s*", "\n");
        }

        public void Dispose()
        {
            service.Stop();
        }
    }
}
