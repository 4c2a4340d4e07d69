/*
 * Installer class marked RunInstaller(true) so install tools find it; its designer part registers
 * the service to run as LocalSystem.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Retina.Service.CoreManager
{
    [RunInstaller(true)]
    public partial class CoreManagementServiceInstaller : Installer
    {
        public CoreManagementServiceInstaller()
        {
            InitializeComponent();
        }
    }
}
