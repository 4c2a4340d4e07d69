// Stand-in for the scan manager service Retina.Service.ScanManager.exe (not in the tree), which
// RetinaConfig runs from its Scanner folder: "/install" registers the Windows service
// pelsaTroRetinaManagementSvc (stopped) with the service control manager stand-in
// (stubs/ServiceController.cs) and "/uninstall" removes it. It serves nothing.
using System;

namespace Retina.Service.ScanManager
{
    internal static class Program
    {
        private const string ServiceName = "pelsaTroRetinaManagementSvc";

        private static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "/install")
            {
                ServiceController.Install(ServiceName);
                Console.WriteLine("Service {0} installed.", ServiceName);
                return 0;
            }
            if (args.Length == 1 && args[0] == "/uninstall")
            {
                ServiceController.Uninstall(ServiceName);
                Console.WriteLine("Service {0} removed.", ServiceName);
                return 0;
            }
            Console.WriteLine("Usage: Retina.Service.ScanManager.exe /install | /uninstall");
            return 1;
        }
    }
}
