/*
 * Starts an XSP web server as a background daemon under mono-service, from a fresh temp folder and
 * on a free loopback port, so tests can query it over HTTP, check whether it is alive and stop it.
 * The constructor copies the server assemblies, writes a config whose ServerParameters come from
 * the caller's function given the chosen port, launches mono-service and waits for the log file.
 * Running and Stop both use the process id read from the lock file in that folder, so they need
 * the constructor to have run first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace XSPService.Tests
{
    /// <summary>
    /// Runs the service as start.sh does, under mono-service, from a folder of its own whose config
    /// holds the ServerParameters of the test.
    /// </summary>
    class ServiceRunner
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "xsp-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;

        public ServiceRunner(Func<int, string> serverParameters)
        {
            // The port is chosen before the config is written, because serverParameters needs it.
            Port = FreePort();

            Directory.CreateDirectory(Dir);
            foreach (var file in new[] { "Mono.WebServer.XSP.exe", "Mono.WebServer.dll", "Mono.Security.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Dir, file));
            File.WriteAllText(Path.Combine(Dir, "Mono.WebServer.XSP.exe.config"),
                "<configuration><appSettings><add key=\"ServerParameters\" value=\"" + serverParameters(Port) + "\"/></appSettings></configuration>");
            // -d sets the working folder and -l the lock file holding the daemon's process id,
            // which Running and Stop read.
            Process.Start(new ProcessStartInfo("mono-service", String.Format("-d:{0} -l:{0}/lock Mono.WebServer.XSP.exe", Dir)) { UseShellExecute = false }).WaitForExit();
            // mono-service goes to the background at once; the service has started once it logs.
            for (int i = 0; i < 200 && !File.Exists(Path.Combine(Dir, "XSPService.log")); i++)
                Thread.Sleep(100);
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public string Log
        {
            get { return File.ReadAllText(Path.Combine(Dir, "XSPService.log")); }
        }

        /// <summary>
        /// Whether the service process is still there after up to the given seconds.
        /// </summary>
        public bool Running(int seconds = 0)
        {
            for (int i = 0; ; i++)
            {
                bool running = File.Exists(Path.Combine(Dir, "lock"))
                    && IsAlive(int.Parse(File.ReadAllText(Path.Combine(Dir, "lock")).Trim()));
                // With seconds = 0 this checks once; with seconds = 3 it polls up to 31 times at
                // 100 ms, returning false as soon as the process is gone.
                if (!running || i >= seconds * 10)
                    return running;
                Thread.Sleep(100);
            }
        }

        private static bool IsAlive(int pid)
        {
            // GetProcessById throws ArgumentException when no process has that id, which counts as
            // not alive.
            try { return !Process.GetProcessById(pid).HasExited; }
            catch (ArgumentException) { return false; }
        }

        public void Stop()
        {
            // Returns once kill exits, not once the service has stopped; Running(seconds) can wait
            // for that.
            Process.Start("kill", "-TERM " + File.ReadAllText(Path.Combine(Dir, "lock")).Trim()).WaitForExit();
        }

        /// <summary>
        /// GET with the given cookies, retried while the server is still starting.
        /// </summary>
        public string Get(string path, CookieContainer cookies)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(String.Format("http://127.0.0.1:{0}{1}", Port, path));
                    request.CookieContainer = cookies;
                    request.Timeout = 60000;
                    using (var response = request.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        return reader.ReadToEnd().Trim();
                }
                catch (WebException) when (attempt < 100)
                {
                    // After 100 failed attempts the filter no longer matches and the WebException
                    // reaches the caller.
                    Thread.Sleep(200);
                }
            }
        }
    }
}
