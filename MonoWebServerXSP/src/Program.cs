/*
 * Runs the process as a Windows service and hands XSPService the path XSPServer.log in the base
 * directory, a file separate from Logger's.
 */
using System;
using System.IO;
using System.ServiceProcess;

namespace Mono.WebServer.XSP
{
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new XSPService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XSPServer.log")));
        }
    }
}
