/*
 * Registers the service with Windows at install time: RunInstaller(true) lets the installer
 * tooling find this class, and its constructor adds a process installer plus a service installer
 * named XSP Server.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Mono.WebServer.XSP
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            ServiceProcessInstaller processInstaller = new ServiceProcessInstaller();
            ServiceInstaller serviceInstaller = new ServiceInstaller();

            serviceInstaller.DisplayName = "XSP Server";
            serviceInstaller.ServiceName = "XSP Server";
            serviceInstaller.Description = "Web server for asp.net applications";

            Installers.AddRange(new Installer[] { processInstaller, serviceInstaller });
        }

    }
}
