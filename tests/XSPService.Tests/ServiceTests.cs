/*
 * Runs the web server service through ServiceRunner, which takes a function from the chosen port
 * to the command line, then checks its answers and its log. The tests expect Running to give false
 * and the log to show OnStop once the service has stopped, whether through Stop or on its own
 * after a bad start.
 */
using System.IO;
using System.Net;
using Xunit;

namespace XSPService.Tests
{
    public class ServiceTests
    {
        private static readonly string site = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "site");

        [Fact]
        public void Service_ServesAnAspNetPageWithItsSessionAndStops()
        {
            // Each run gets its own fresh folder, so the page and the bin files the service writes
            // stay apart from other runs.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            File.Copy(Path.Combine(site, "Hello.aspx"), Path.Combine(root, "Hello.aspx"));
            // A relative root, as in the shipped config: it resolves against the service's folder.
            var service = new ServiceRunner(port => string.Format("--root ../{0} --applications /:. --address 127.0.0.1 --port {1}", Path.GetFileName(root), port));
            try
            {
                var cookies = new CookieContainer();
                // The page counts requests per session: reusing the cookie container keeps the
                // session, so the second call shows 1, while a new container starts again at 0.
                Assert.Equal("Hello Anna 0", service.Get("/Hello.aspx?name=Anna", cookies));
                Assert.Equal("Hello Anna 1", service.Get("/Hello.aspx?name=Anna", cookies));
                Assert.Equal("Hello Anna 0", service.Get("/Hello.aspx?name=Anna", new CookieContainer()));
                // The service prepared the application's bin folder with the server's files.
                Assert.True(File.Exists(Path.Combine(root, "bin", "Mono.WebServer.dll")));
            }
            finally
            {
                service.Stop();
            }
            Assert.False(service.Running(20));
            Assert.Contains("OnStop", service.Log);
        }

        [Fact]
        public void Service_StopsWhenTheApplicationsParameterIsWrong()
        {
            // Five colon-separated parts are rejected, and the service is expected to stop on its
            // own.
            var service = new ServiceRunner(port => string.Format("--applications /:a:b:c:d --port {0}", port));
            Assert.False(service.Running(20));
            Assert.Contains("--applications", service.Log);
            Assert.Contains("OnStop", service.Log);
        }

        [Fact]
        public void Service_StopsSoonWhenItsPortIsTaken()
        {
            // A listener holds the port, so the service cannot listen there.
            var taken = new System.Net.Sockets.TcpListener(IPAddress.Loopback, ServiceRunner.FreePort());
            taken.Start();
            try
            {
                // The worker thread stops the service; it must not wait for itself.
                var service = new ServiceRunner(port => string.Format("--applications /:{0} --address 127.0.0.1 --port {1}", site, ((IPEndPoint)taken.LocalEndpoint).Port));
                Assert.False(service.Running(6));
                Assert.Contains("RealMain return error", service.Log);
            }
            finally
            {
                // The listener is freed in finally, so a failed assertion still releases the port.
                taken.Stop();
            }
        }
    }
}
