using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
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

        /// <summary>
        /// prepare gets the site's folder before the service starts.
        /// </summary>
        public Site(string platform, bool withoutDllMode, Action<string> prepare = null)
        {
            var siteRoot = typeof(Site).Assembly.GetCustomAttributes(typeof(AssemblyMetadataAttribute), false)
                .Cast<AssemblyMetadataAttribute>().Single(a => a.Key == "SiteRoot").Value;
            Copy(siteRoot, Root);
            string config = Path.Combine(Root, "Web.config");
            File.WriteAllText(config, File.ReadAllText(config)
                .Replace("<value>RK7</value>", "<value>" + platform + "</value>")
                .Replace("<value>True</value>", "<value>" + withoutDllMode + "</value>"));
            if (prepare != null)
                prepare(Root);
            service = new ServiceRunner(port => string.Format("--applications /:{0} --address 127.0.0.1 --port {1}", Root, port));
        }

        /// <summary>
        /// The site without its code and without what a run of it left.
        /// </summary>
        private static void Copy(string from, string to, bool top = true)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from).Where(f => !f.EndsWith(".cs")))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var dir in Directory.GetDirectories(from).Where(d => !top || !new[] { "Logs", "HallPlans" }.Contains(Path.GetFileName(d))))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)), false);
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

        public virtual void Dispose()
        {
            service.Stop();
        }
    }
}
