/*
 * Entry point of a command-line configuration utility. It refuses to run unless a .NET Framework
 * 3.5 setup registry key exists, prints usage when given no arguments, and otherwise hands the
 * arguments to ScanManagerConfiguration for validation before running the selected command. The
 * exit code is 1 for a missing framework or rejected options, 0 after printing usage, and whatever
 * ProcessCommands returns otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Reflection;

namespace Retina.Config
{
    class Program
    {
        /// <summary>
        /// ProcessCommands takes no arguments, so it is only called after CheckCommandLineOptions
        /// has accepted args.
        /// </summary>
        static int Main(string[] args)
        {
            if (!IsDotNet35Installed)
            {
                Console.WriteLine("Microsoft .NET Framework 3.5 is required to run this utility and the service.");
                Console.WriteLine("Please download and install it from Microsoft's web site and run the utility again.");
                return 1;
            }

            // An empty command line is treated as a help request, not an error, so the exit code
            // is 0.
            if (args.Length == 0)
            {
                PrintUsage();
                return 0;
            }

            if (!ScanManagerConfiguration.CheckCommandLineOptions(args))
            {
                return 1;
            }

            return ScanManagerConfiguration.ProcessCommands();
        }

        /// <summary>
        /// Only the presence of the v3.5 key under HKLM is tested; no values inside it, such as an
        /// install flag or service pack level, are read.
        /// </summary>
        private static bool IsDotNet35Installed
        {
            get
            {
                // OpenSubKey returns null when the key is missing; when the key exists, the using
                // block disposes it.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5"))
                {
                    if (key == null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        private static void PrintUsage()
        {
            // Builds the displayed program name from the calling assembly's file name with .exe
            // appended, so a renamed executable shows its own name in the usage and example lines.
            string exename = Path.GetFileNameWithoutExtension(Assembly.GetCallingAssembly().Location) + ".exe";

            Console.WriteLine("Usage {0} [enableservice | disableservice | setpermissions | exportcert] [switches]", exename);
            Console.WriteLine();
            Console.WriteLine("Options:");
            Console.WriteLine("    enableservice                      Enable the Retina management service");
            Console.WriteLine("       /authtype (windows|certificate)    Select the client authentication type");
            Console.WriteLine("                                          Default: Windows.");
            // The port default is printed here as a literal rather than read from configuration
            // code.
            Console.WriteLine("       /port Port                         Port to listen on. Default: {0}", 8980);
            Console.WriteLine("       /certificatename CertificateName   Name of certificate to use for SSL");
            Console.WriteLine("                                          Server bindings");
            Console.WriteLine("                                          Default: \"{0}\"", ScanManagerConfiguration.DefaultCertificateName);
            Console.WriteLine();
            Console.WriteLine("    disableservice                     Disable the Retina management service");
            Console.WriteLine();
            Console.WriteLine("    setpermissions                     Set Windows users and groups that are");
            Console.WriteLine("                                       allowed to connect.  These permissions");
            Console.WriteLine("                                       are only used if the authentication type");
            Console.WriteLine("                                       is set to Windows.");
            Console.WriteLine("       /allowgroups group1,group2,...     List of Windows user groups allowed");
            Console.WriteLine("                                          to connect.  Separated by commas (,)");
            Console.WriteLine("       /allowusers user1,user2,...        List of Windows users allowed to");
            Console.WriteLine("                                          connect.  Separated by commas (,)");
            Console.WriteLine("    exportcert FilePath Password       Export the certificate to a file for");
            Console.WriteLine("                                       the client to use. This certificate is");
            Console.WriteLine("                                       only needed if the authentication type");
            Console.WriteLine("                                       is set to Certificate.");
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine("Example: {0} enableservice", exename);
            Console.WriteLine();
        }
    }
}
