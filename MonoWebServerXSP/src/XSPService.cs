/*
 * Runs the XSP web server as a Windows service on a worker thread. OnStart takes arguments from
 * the start parameters or the ServerParameters app setting and finds each application's real path.
 * It copies the server executable and two libraries into each application's bin folder, then
 * starts the thread that calls Server.RealMain. The arguments, the quiet flag and ExitCode are
 * shared between the service callbacks and that thread. OnStop waits up to ten seconds each for a
 * named mutex and for the thread, then ends the process.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Configuration;

using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Mono.WebServer.XSP
{
    class XSPService : ServiceBase
    {
        private Thread serviceThread;
        private bool quiet;

        private string[] _args = new string[] { };
        /// <summary>
        /// Named with a fresh GUID per instance and created unowned; only the name reaches
        /// RealMain, and OnStop waits to own the mutex before exiting.
        /// </summary>
        private Mutex stoppedMutex;
        private string mutexName;
        string logPath;
        public XSPService(string _logPath)
        {
            logPath = _logPath;
            serviceThread = new Thread(new ThreadStart(ThreadWork));
            mutexName = Guid.NewGuid().ToString();
            stoppedMutex = new Mutex(false, mutexName);
        }

        void ThreadWork()
        {
            try
            {
                Logger.Debug("Thread started");
                Server serv = new Server();
                // RealMain gets the parsed arguments and the mutex name; a positive return counts
                // as failure, while any other value lets the thread end with the service left
                // running.
                int ret = serv.RealMain(_args, true, null, quiet,logPath,mutexName);
                if (ret > 0)
                {
                    Logger.Error(@"RealMain return error");
                    ExitCode = 1;
                    Stop();
                }
            }
            catch (ThreadAbortException ex)
            {
                Logger.Error("ThreadAbortException:", ex);
                // ResetAbort cancels the pending abort, so the thread returns normally from this
                // handler instead of the exception being rethrown at the end of the catch.
                Thread.ResetAbort();
                quiet = true;
            }
            catch (Exception ex)
            {
                Logger.Error("ERROR:", ex);
                ExitCode = 1;
                Stop();
            }
        }
        protected override void OnStart(string[] args)
        {
            Logger.Debug(@"OnStart");
            quiet = false;
            try
            {
                string serverParams = string.Empty;
                // Start parameters win; the config value is read only when none are given, and if
                // it is empty too, _args stays the empty array.
                if (args.Length == 0)
                {
                    serverParams = ConfigurationManager.AppSettings["ServerParameters"];
                    if (!String.IsNullOrEmpty(serverParams))
                    {
                        _args = serverParams.Trim().Split(' ');
                    }
                }
                else
                    _args = args;

                // GetApplicationsPaths returns null on any parse failure; reading Length then
                // throws, and the catch below sets exit code 1 and stops the service.
                string[] applicationsPath = GetApplicationsPaths(_args);
                string[] applicationsBinPath = new string[applicationsPath.Length];
                for (int i = 0; i < applicationsPath.Length; i++)
                {
                    applicationsBinPath[i] = Path.Combine(applicationsPath[i], "bin");
                    if (!Directory.Exists(applicationsBinPath[i]))
                        Directory.CreateDirectory(applicationsBinPath[i]);
                }
        
                foreach (string app in applicationsBinPath)
                {
                    string xpath = Path.Combine(app,"Mono.WebServer.XSP.exe");
                    // The executable acts as the marker: all three files are copied when it is
                    // missing or its ProductVersion differs from the running assembly's, and left
                    // alone when the versions match.
                    if (!File.Exists(xpath))
                    {
                        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Mono.WebServer.XSP.exe"), xpath, true);
                        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,@"Mono.Security.dll"), Path.Combine(app,"Mono.Security.dll"), true);
                        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Mono.WebServer.dll"), Path.Combine(app,"Mono.WebServer.dll"), true);
                    }
                    else
                    {
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        FileVersionInfo exec_ver = FileVersionInfo.GetVersionInfo(assembly.Location);
                        FileVersionInfo inst_ver = FileVersionInfo.GetVersionInfo(xpath);

                        if (exec_ver.ProductVersion != inst_ver.ProductVersion)
                        {
                            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Mono.WebServer.XSP.exe"), xpath, true);
                            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Mono.Security.dll"), Path.Combine(app, "Mono.Security.dll"), true);
                            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Mono.WebServer.dll"), Path.Combine(app, "Mono.WebServer.dll"), true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                ExitCode = 1;
                Stop();
                return;
            }

            // Reached only when preparation succeeded; the server runs on its own thread, so
            // OnStart returns without waiting for it.
            serviceThread.Start();
        }
        protected override void OnStop()
        {
            Logger.Debug("OnStop");
            Console.WriteLine("Server stopped");

            // If the ten-second wait times out, owned is false and the mutex is not released
            // below, because only the owning thread may release it.
            bool owned = stoppedMutex.WaitOne(10000);


            // A failed start stops the service before the worker thread is started, or from the
            // worker thread itself, which can't wait for its own end.
            if (serviceThread.IsAlive && serviceThread != Thread.CurrentThread)
                serviceThread.Join(10000);
            if (owned)
                stoppedMutex.ReleaseMutex();
            Thread.Sleep(1000);
            // Exits the whole process after stopping, so any thread still running past the
            // ten-second join is ended here; the exit code is 1 only when a failure stopped it.
            Environment.Exit(ExitCode);
        }
        /// <summary>
        /// Takes the values that follow the --applications and --root flags, matched
        /// case-insensitively after trimming, and returns the full real path of each
        /// comma-separated application; any failure yields null.
        /// </summary>
        private string[] GetApplicationsPaths(string[] args)
        {
            List<string> www_roots = new List<string>();

            try
            {
                int r = 0, w = 0;
                foreach (string arg in args)
                {
                    if (arg.ToLower().Trim() == @"--applications")
                        w = Array.IndexOf<string>(args, arg) + 1;

                    if (arg.ToLower().Trim() == @"--root")
                        r = Array.IndexOf<string>(args, arg) + 1;
                }

                // An index past the end, such as a trailing --applications with no value, throws,
                // and the outer catch returns null.
                string applications = args[w];
                string root = r > 0 ? args[r] : null;

                if (!string.IsNullOrEmpty(root))
                {
                    try
                    {
                        Environment.CurrentDirectory = root;
                        //service directory was changed
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error: {0}", ex.Message);
                        Logger.Error("Error:", ex);
                        return null;
                    }
                }

                foreach (string app in applications.Split(','))
                {
                    string[] pair = app.Split(':');
                    // A real path with a drive letter (C:\site) keeps its colon.
                    if (pair.Length >= 3 && pair[pair.Length - 2].Length == 1 && Char.IsLetter(pair[pair.Length - 2][0])
                        && (pair[pair.Length - 1].StartsWith(@"\") || pair[pair.Length - 1].StartsWith("/")))
                    {
                        // For "80:/app:C:\site" the split gives [80, /app, C, \site]; the last two
                        // are joined into C:\site and the array shrinks to three parts.
                        pair[pair.Length - 2] += ":" + pair[pair.Length - 1];
                        Array.Resize(ref pair, pair.Length - 1);
                    }
                    if (pair.Length < 2 || pair.Length > 4)
                    {
                        Logger.Error(@"--applications ыhould be something like [[hostname:]port:]VPath:realpath");
                        return null;
                    }

                    // Leading parts are skipped, so vpath and rpath are always the last two; with
                    // four parts, a non-numeric second part makes Convert.ToUInt16 throw, which
                    // returns null.
                    int id = 0;
                    if (pair.Length >= 3) { string hostname = pair[id++]; }
                    if (pair.Length >= 4) { ushort port = Convert.ToUInt16(pair[id++]); }
                    string vpath = pair[id++];
                    string rpath = pair[id++];

                    // Make sure that the virtual path ends with /
                    if (!vpath.EndsWith("/"))
                        vpath += "/";

                    // GetFullPath resolves a relative real path against the current directory,
                    // which is the --root value when one was given, so that change has to come
                    // first.
                    string fullPath = Path.GetFullPath(rpath);
                    www_roots.Add(fullPath);
                }
            }
            catch
            {
                return null;
            }
            return www_roots.ToArray();
        }
    }
}
