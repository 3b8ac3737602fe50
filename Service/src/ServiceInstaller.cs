/*
 * Registers the service on install through RunInstaller(true), running it as LocalSystem with
 * automatic start.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Service
{
    [RunInstaller(true)]
    public class ServiceInstaller : Installer
    {
        // Private Declarations //
        private ServiceProcessInstaller objProcessInstaller;
        private System.ServiceProcess.ServiceInstaller objServiceInstaller;

        //  Constructor - Mixed Service Installion Class
        public ServiceInstaller()
        {
            objProcessInstaller = new ServiceProcessInstaller();
            objServiceInstaller = new System.ServiceProcess.ServiceInstaller();

            //# Service Account Information
            objProcessInstaller.Account = ServiceAccount.LocalSystem;

            //# Service Information
            objServiceInstaller.DisplayName = "XBMC Media Move";
            objServiceInstaller.Description = "Scans specified folders to dispacth files upon arrival.";
            // ServiceName is the key under which the service control manager registers the
            // service.
            objServiceInstaller.ServiceName = "XBMC Media Move Service";
            objServiceInstaller.StartType = ServiceStartMode.Automatic;

            // Ignored for the LocalSystem account chosen above; no credentials are stored.
            objProcessInstaller.Password = null;
            objProcessInstaller.Username = null;

            //# Adding both Installers
            Installers.AddRange(new Installer[] { objProcessInstaller, objServiceInstaller });
        }
    }
}
