/*
 * Configures a Windows service from the command line by editing the service executable's own
 * config file, the service registration and the HTTP.sys SSL bindings. CheckCommandLineOptions
 * must run first: it loads the current certificate name and port from that config, then parses the
 * arguments into the static fields. ProcessCommands then acts on the chosen mode. Enable saves the
 * port, certificate name and optional binding choice, installs the service, ensures a certificate
 * exists, binds it to the port and restarts the service. Disable stops, uninstalls and unbinds the
 * service; ExportCert writes the certificate to a PFX file; SetPermissions rewrites the authorized
 * groups and users.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Configuration;
using System.ServiceProcess;

namespace Retina.Config
{
    internal partial class ScanManagerConfiguration
    {
        #region Constants

        /// <summary>
        /// Used as the starting value of _port, and by GetConfiguredPort when the config lists no
        /// base address.
        /// </summary>
        public const int DefaultPort = 8980;

        #endregion

        #region Class Variables

        /// <summary>
        /// Both stay null unless /allowgroups or /allowusers is given; null tells ProcessCommands
        /// to leave that app setting untouched.
        /// </summary>
        private static string _allowGroups;
        private static string _allowUsers;
        /// <summary>
        /// None means Enable leaves the endpoint's binding configuration as it already is in the
        /// config.
        /// </summary>
        private static AuthenticationType _authType = AuthenticationType.None;
        /// <summary>
        /// Read from the config's serviceCertificate find value before the arguments are parsed, so
        /// /certificatename overrides it and otherwise the configured name is kept.
        /// </summary>
        private static string _certificateName;
        private static string _certificatePassword;
        private static string _certificatePath;
        /// <summary>
        /// Replaced by CheckCommandLineOptions whenever the first argument is recognised; any other
        /// first argument makes it return false.
        /// </summary>
        private static CommandLineMode _mode = CommandLineMode.Enable;
        /// <summary>
        /// _previousPort is the port read from the config; _port starts equal to it and differs
        /// only after /port, which is how EnableService knows to drop the old SSL binding.
        /// </summary>
        private static ushort _port = DefaultPort;
        private static ushort _previousPort;

        #endregion

        #region Paths

        /// <summary>
        /// The service is expected in a Scanner folder next to this assembly; its .exe.config is
        /// the file every read and write below goes through.
        /// </summary>
        private static string ServiceExePath
        {
            get
            {
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Scanner\Retina.Service.ScanManager.exe");
            }
        }

        #endregion

        #region Control

        /// <summary>
        /// Returns the process exit code: 0 on success, 1 for ApplicationException (missing config
        /// sections, certificate not found), 3 for InvalidOperationException, 4 when a service
        /// status wait times out, 5 for config file errors. Any other exception type is not caught
        /// here.
        /// </summary>
        internal static int ProcessCommands()
        {
            try
            {
                // Loaded before the switch for every mode, although Disable and ExportCert make no
                // changes to it.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ServiceExePath);

                switch (_mode)
                {
                    case CommandLineMode.Enable:
                        // The port and certificate name are always written; with no /port or
                        // /certificatename they hold the values just read, so the file keeps the
                        // same settings. Save runs before EnableService so the installed and
                        // restarted service reads the new values.
                        SetConfiguredPort(config, _port);
                        SetConfiguredCertificateName(config, _certificateName);
                        if (_authType != AuthenticationType.None)
                        {
                            SetConfiguredAuthenticationType(config, _authType);
                        }
                        config.Save();
                        EnableService();
                        break;
                    case CommandLineMode.Disable:
                        DisableService();
                        break;
                    case CommandLineMode.ExportCert:
                        ExportCert();
                        break;
                    case CommandLineMode.SetPermissions:
                        if (_allowGroups != null)
                        {
                            // Each value given replaces the whole existing setting string rather
                            // than being appended to it.
                            config.AppSettings.Settings["AuthorizedGroups"].Value = _allowGroups;
                        }
                        if (_allowUsers != null)
                        {
                            config.AppSettings.Settings["AuthorizedUsers"].Value = _allowUsers;
                        }
                        config.Save();

                        // If the service is running, ask the user if they would like the service restarted.
                        if (ServiceStatus() == ServiceControllerStatus.Running)
                        {
                            Console.WriteLine("The service must be restarted to accept the new permissions.");
                            Console.WriteLine("Would you like to restart now? (y/n)");
                            // Any key other than y or Y declines; the permissions stay saved and
                            // apply at the service's next restart.
                            ConsoleKeyInfo input = Console.ReadKey();
                            if (input.KeyChar == 'y' || input.KeyChar == 'Y')
                            {
                                Console.WriteLine("Restarting Retina management service...");
                                RestartScanManagerService();
                            }
                        }
                        break;
                }
            }
            catch (ApplicationException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            } catch (InvalidOperationException e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine("Please retry the command.  If the problem persists, contact support");
                return 3;
            }
            catch (System.ServiceProcess.TimeoutException e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine("Please retry the command.  If the problem persists, contact support");
                return 4;
            }
            catch (ConfigurationErrorsException configurationErrorsException)
            {
                Console.WriteLine("An error occured with the configuration file {0}.  {1}",
                                  configurationErrorsException.Filename, configurationErrorsException.BareMessage);
                return 5;
            }
            return 0;
        }

        /// <summary>
        /// Finds the service entry by its full name and returns its host base addresses; a missing
        /// section or entry throws ApplicationException, which ProcessCommands maps to exit code 1
        /// and CheckCommandLineOptions turns into false.
        /// </summary>
        private static BaseAddressElementCollection ConfiguredBaseAddresses(Configuration config)
        {
            var services = config.GetSection("system.serviceModel/services") as ServicesSection;
            if (services == null)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "No system.serviceModel/services section found in {0}.  Please reinstall the product.", config.FilePath));
            }

            var service = services.Services["Retina.Service.ScanManager.ScanManagementService"];
            if (service == null)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "No Retina.Service.ScanManager.ScanManagementService section found in {0}.  Please reinstall the product.", config.FilePath));
            }
            return service.Host.BaseAddresses;
        }

        private static ushort GetConfiguredPort(Configuration config)
        {
            ushort port;
            BaseAddressElementCollection baseAddresses = ConfiguredBaseAddresses(config);
            if (baseAddresses != null && baseAddresses.Count > 0)
            {
                var address = baseAddresses[0].BaseAddress;
                var uri = new Uri(address);
                port = (ushort)uri.Port;
            }
            else
            {
                port = DefaultPort;
            }
            return port;
        }

        private static void SetConfiguredPort(Configuration config, ushort port)
        {
            var baseAddresses = ConfiguredBaseAddresses(config);
            if (baseAddresses != null && baseAddresses.Count > 0)
            {
                var address = baseAddresses[0].BaseAddress;
                var uriBuilder = new UriBuilder(address) {Port = port};
                baseAddresses[0].BaseAddress = uriBuilder.Uri.ToString();
            }
        }

        /// <summary>
        /// The serviceCertificate find value is the certificate subject name that Enable later
        /// searches the machine store for.
        /// </summary>
        private static string GetConfiguredCertificateName(Configuration config)
        {
            var credentials = ConfiguredServiceCredentials(config);
            if (credentials == null)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "No credentials section found in behavior section in {0}.  Please reinstall the product.", config.FilePath));
            }
            return credentials.ServiceCertificate.FindValue;
        }

        private static void SetConfiguredCertificateName(Configuration config, string certificateName)
        {
            var credentials = ConfiguredServiceCredentials(config);
            if (credentials == null)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "No credentials section found in behavior section in {0}.  Please reinstall the product.", config.FilePath));
            }
            credentials.ServiceCertificate.FindValue = certificateName;
        }

        /// <summary>
        /// Indexing the behavior by element type returns its serviceCredentials element, or null
        /// when the behavior has none; both callers turn null into an ApplicationException.
        /// </summary>
        private static ServiceCredentialsElement ConfiguredServiceCredentials(Configuration config)
        {
            var behaviors = config.GetSection("system.serviceModel/behaviors") as BehaviorsSection;
            if (behaviors == null)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "No system.serviceModel/behaviors section found in {0}.  Please reinstall the product.", config.FilePath));
            }

            var behavior = behaviors.ServiceBehaviors["ScanManagementServiceBehavior"];
            if (behavior == null)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "No ScanManagementServiceBehavior behavior section found in {0}.  Please reinstall the product.", config.FilePath));
            }

            var credentials = behavior[typeof(ServiceCredentialsElement)] as ServiceCredentialsElement;
            return credentials;
        }

        /// <summary>
        /// Unlike the port code, this takes the first service in the section and its first endpoint
        /// rather than looking one up by name. The binding configuration names set here must match
        /// bindings defined in the same config file.
        /// </summary>
        private static void SetConfiguredAuthenticationType(Configuration config, AuthenticationType authType)
        {
            var serviceModel = config.GetSectionGroup("system.serviceModel") as ServiceModelSectionGroup;
            if (serviceModel == null)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "No system.serviceModel section found in {0}.  Please reinstall the product.", config.FilePath));
            }

            var service = serviceModel.Services.Services[0];
            if (service == null)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "No system.serviceModel/services/service section found in {0}.  Please reinstall the product.", config.FilePath));
            }

            var endpoint = service.Endpoints[0];

            if (authType == AuthenticationType.Windows)
            {
                endpoint.BindingConfiguration = "WindowsAuthenticationBinding";
            }
            else if (authType == AuthenticationType.Certificate)
            {
                endpoint.BindingConfiguration = "CertificateBinding";
            }
        }

        #endregion

        #region Args parsing

        /// <summary>
        /// Must precede ProcessCommands, because all its results live in static fields. The first
        /// argument picks the mode, case-insensitively. The rest are switch and value pairs,
        /// checked against that mode. Any ApplicationException is printed and turned into false.
        /// </summary>
        internal static bool CheckCommandLineOptions(string[] args)
        {
            try
            {

                Configuration config = ConfigurationManager.OpenExeConfiguration(ServiceExePath);
                // On a first call the field is null, so the configured name is loaded here; a
                // later /certificatename in the loop replaces it.
                if (string.IsNullOrEmpty(_certificateName))
                {
                    _certificateName = GetConfiguredCertificateName(config);
                }
                // Reset on every call so a port from an earlier parse cannot leak into this one.
                _previousPort = GetConfiguredPort(config);
                _port = _previousPort;
                switch (args[0].ToUpper(CultureInfo.CurrentUICulture))
                {
                    case "ENABLESERVICE":
                        _mode = CommandLineMode.Enable;
                        break;
                    case "DISABLESERVICE":
                        _mode = CommandLineMode.Disable;
                        break;
                    case "SETPERMISSIONS":
                        _mode = CommandLineMode.SetPermissions;
                        break;
                    case "EXPORTCERT":
                        _mode = CommandLineMode.ExportCert;
                        // exportcert needs exactly the mode word, a file path and a password, so
                        // exactly three arguments.
                        if (args.Count() != 3)
                        {
                            throw new ApplicationException("Missing required certificate options for file path and password.");
                        }
                        break;
                    default:
                        throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "Unknown argument: {0}", args[0]));
                }

                // Each switch consumes its value by advancing i once more. For "enableservice
                // /port 9000 /authtype windows": i=1 reads /port and 9000, moves to 3, reads
                // /authtype and windows, moves to 5 and stops.
                for (var i = 1; i < args.Count(); i++)
                {
                    var arg = args[i];
                    string nextArg = null;
                    // nextArg stays null for the last argument, which CheckForInvalidArg reports
                    // as a missing value.
                    if (i < args.Count() - 1)
                    {
                        nextArg = args[i + 1];
                    }
                    switch (arg.ToUpper(CultureInfo.CurrentUICulture))
                    {
                        case "/AUTHTYPE":
                            CheckForInvalidArg(arg, nextArg, CommandLineMode.Enable);
                            switch (nextArg.ToUpper(CultureInfo.CurrentUICulture))
                            {
                                case "WINDOWS":
                                    _authType = AuthenticationType.Windows;
                                    break;
                                case "CERTIFICATE":
                                    _authType = AuthenticationType.Certificate;
                                    break;
                                default:
                                    throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "{0} argument requires Windows or Certificate", arg));
                            }
                            i++;
                            break;
                        case "/PORT":
                            CheckForInvalidArg(arg, nextArg, CommandLineMode.Enable);
                            // Parses straight into _port; text that is not a number, or that lies
                            // outside the ushort range, fails with the message.
                            if (!ushort.TryParse(nextArg, out _port))
                            {
                                throw new ApplicationException("/port option reqires a valid port number (1-65535)");
                            }
                            i++;
                            break;
                        case "/CERTIFICATENAME":
                            CheckForInvalidArg(arg, nextArg, CommandLineMode.Enable);
                            _certificateName = nextArg;
                            i++;
                            break;
                        case "/ALLOWGROUPS":
                            CheckForInvalidArg(arg, nextArg, CommandLineMode.SetPermissions);
                            _allowGroups = nextArg;
                            i++;
                            break;
                        case "/ALLOWUSERS":
                            CheckForInvalidArg(arg, nextArg, CommandLineMode.SetPermissions);
                            _allowUsers = nextArg;
                            i++;
                            break;
                        default:
                            // In exportcert mode the first unrecognised argument is the path and
                            // the one after it is the password. With three arguments i goes from 1
                            // to 3, and the loop's i++ ends it. Switches like /port still reach
                            // their own cases and fail there on the mode check.
                            if (_mode == CommandLineMode.ExportCert)
                            {
                                CheckForInvalidArg("exportcert", arg, CommandLineMode.ExportCert);
                                CheckForInvalidArg("exportcert", nextArg, CommandLineMode.ExportCert);
                                _certificatePath = arg;
                                _certificatePassword = nextArg;
                                i += 2;
                            }
                            else
                            {
                                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "Unknown argument: {0}", arg));
                            }
                            break;
                    }
                }
            }catch(ApplicationException e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A missing value is reported before a wrong mode. The check relies on _mode having been
        /// set from the first argument.
        /// </summary>
        private static void CheckForInvalidArg(string arg, string nextArg, CommandLineMode requiredMode)
        {
            if (nextArg == null)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "{0} argument requires a following argument.", arg));
            }
            if (requiredMode != _mode)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "{0} argument is not valid for {1}", arg, _mode));
            }
        }

        #endregion

        #region Actions

        private static void EnableService()
        {
            Console.WriteLine("Creating service...");
            var processInfo = new ProcessStartInfo(ServiceExePath, "/install")
            {
                UseShellExecute = false
            };
            using (var process = Process.Start(processInfo))
            {
                if (process != null)
                {
                    // WaitForExit with a 60 second timeout returns either way, and the installer's
                    // exit code is not examined.
                    process.WaitForExit(60000);
                }
            }

            // connect to the cert store and get the CA and server certificate
            Console.WriteLine("Creating SSL certificate...");
            // Looks for the certificate by subject name in the LocalMachine personal store. When
            // it is missing, a CA named after this machine is created in the root store and a
            // certificate signed by it is issued.
            var cert = CertificateManager.CreateCert(StoreName.My, _certificateName, DefaultCaCertificateName);

            // initialize the http system for configuration
            Console.WriteLine("Initializing Http system...");
            // The SSL configuration calls below need the HTTP API opened in config mode;
            // HttpTerminate in the finally block closes it even when binding fails.
            var initStatus = HttpApi.HttpInitialize(new HttpApi.HTTPAPI_VERSION(1, 0), HttpApi.InitFlag.HTTP_INITIALIZE_CONFIG, IntPtr.Zero);
            if (initStatus != HttpApi.Error.ERROR_SUCCESS)
            {
                throw new ApplicationException(string.Format(CultureInfo.CurrentUICulture, "Failed to intialize http for SSL binding. {0}", initStatus));
            }

            try
            {
                // Query the current SSL configurations
                Console.WriteLine("Query Http configuration for SSL entries...");
                var sslConfigs = SslConfigItem.QueryConfig();
                /*
                    Remove Prior SSL configuration, if different
                 */
                if (_port != _previousPort)
                {
                    Console.WriteLine("Removing previous port {0}...", _previousPort);
                    var key = SslConfigItem.GenerateKey(new IPAddress(0), _previousPort);
                    if (sslConfigs.ContainsKey(key))
                    {
                        var configItem = sslConfigs[key] as SslConfigItem;
                        configItem.Status = ModifiedStatus.Removed;
                        configItem.Save();
                    }
                }

                /*
                    Setup The SSL Config
                 */
                Console.WriteLine("Binding SSL for port {0}...", _port);
                var sslkey = SslConfigItem.GenerateKey(new IPAddress(0), _port);
                SslConfigItem sslconfig;
                if (sslConfigs.ContainsKey(sslkey))
                {
                    sslconfig = sslConfigs[sslkey] as SslConfigItem;
                    sslconfig.Status = ModifiedStatus.Modified;
                }
                else
                {
                    // create the new configuration
                    sslconfig = new SslConfigItem
                                    {
                                        Address = new IPAddress(0),     // 0.0.0.0.
                                        AppId = Guid.NewGuid(),
                                        Status = ModifiedStatus.Added
                                    };
                }
                // These are set on both paths, so an updated entry also picks up a newly created
                // certificate. "MY" is the same personal store the certificate was looked up in.
                sslconfig.Port = _port;
                sslconfig.CertStoreName = "MY";
                sslconfig.Hash = cert.GetCertHash();

                /*
                    Update in the system
                 */
                Console.WriteLine("Saving SSL configuration");
                sslconfig.Save();


                /*
                    Restart the service
                 */
                Console.WriteLine("Starting Retina management service...");
                // The restart makes the service reload its saved config and serve on the new
                // binding.
                RestartScanManagerService();
            }
            finally
            {
                HttpApi.HttpTerminate(HttpApi.InitFlag.HTTP_INITIALIZE_CONFIG, IntPtr.Zero);
            }

            Console.WriteLine("Successfully configured Retina management service.");
        }

        /// <summary>
        /// The service is stopped only if it can be stopped, and each wait allows 30 seconds. A
        /// wait that runs out throws the timeout that ProcessCommands maps to exit code 4. Start is
        /// tried once more after an InvalidOperationException.
        /// </summary>
        private static void RestartScanManagerService()
        {
            using (var scanManagerService = new ServiceController("pelsaTroRetinaManagementSvc"))
            {
                if (scanManagerService != null)
                {
                    if (scanManagerService.CanStop)
                    {
                        scanManagerService.Stop();
                        Logging.Logger.TraceInformation("Service stopped");
                    }

                    // An already stopped service reports CanStop false, and this wait returns at
                    // once.
                    scanManagerService.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                    try
                    {
                        scanManagerService.Start();
                        scanManagerService.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    }
                    catch (InvalidOperationException)
                    {
                        // could be an infrequent occurance of starting the service too early after stopping it
                        scanManagerService.Start();
                        scanManagerService.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    }
                    Logging.Logger.TraceInformation("Service started");
                }
            }
        }

        /// <summary>
        /// A service that does not exist throws InvalidOperationException on Status and is reported
        /// as Stopped, so SetPermissions does not offer a restart.
        /// </summary>
        private static ServiceControllerStatus ServiceStatus()
        {
            var status = ServiceControllerStatus.Stopped;
            try
            {
                using (var sc = new ServiceController("pelsaTroRetinaManagementSvc"))
                {
                    if (sc != null)
                    {
                        status = sc.Status;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // if the service doesn't exist we don't care, just leave the status at "stopped"
            }
            return status;
        }

        /// <summary>
        /// Stop failures for a missing service are ignored so the uninstall still runs. If the HTTP
        /// API fails to open, that is only printed and the method still reports success. The
        /// binding removed is the one on the port read from the config, because /port is rejected
        /// outside enableservice.
        /// </summary>
        private static void DisableService()
        {
            Console.WriteLine("Stopping Retina management service...");
            try
            {
                using (var scanManagerService = new ServiceController("pelsaTroRetinaManagementSvc"))
                {
                    if (scanManagerService != null)
                    {
                        if (scanManagerService.CanStop)
                        {
                            scanManagerService.Stop();
                            Logging.Logger.TraceInformation("Service stopped");
                        }

                        scanManagerService.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // if the service doesn't exist we don't care
            }
            

            Console.WriteLine("Removing Retina management service...");
            var path = ServiceExePath;
            var processInfo = new ProcessStartInfo(path, "/uninstall")
            {
                UseShellExecute = false
            };
            using (var process = Process.Start(processInfo))
            {
                if (process != null)
                {
                    process.WaitForExit(60000);
                }
            }

            // initialize the http system for configuration
            Console.WriteLine("Initializing Http system...");
            var initStatus = HttpApi.HttpInitialize(new HttpApi.HTTPAPI_VERSION(1, 0), HttpApi.InitFlag.HTTP_INITIALIZE_CONFIG, IntPtr.Zero);
            if (initStatus != HttpApi.Error.ERROR_SUCCESS)
            {
                Console.WriteLine("An error occurred initializing the Http system. {0}", initStatus);
            }
            else
            {
                try
                {
                    /*
                        Query current SSL configurations
                     */
                    Console.WriteLine("Unbinding Retina management service from SSL port {0}...", _previousPort);
                    var sslConfigs = SslConfigItem.QueryConfig();
                    var key = SslConfigItem.GenerateKey(new IPAddress(0), _previousPort);
                    if (sslConfigs.ContainsKey(key))
                    {
                        var configItem = sslConfigs[key] as SslConfigItem;
                        configItem.Status = ModifiedStatus.Removed;
                        configItem.Save();
                    }
                }finally
                {
                    HttpApi.HttpTerminate(HttpApi.InitFlag.HTTP_INITIALIZE_CONFIG, IntPtr.Zero);
                }
            }

            Console.WriteLine("Successfully removed Retina management service.");
        }

        /// <summary>
        /// The certificate name is the configured one, since /certificatename is rejected for
        /// exportcert. It is looked up in the LocalMachine personal store with chain validation,
        /// and a missing match throws ApplicationException, giving exit code 1.
        /// </summary>
        private static void ExportCert()
        {
            Console.WriteLine("Exporting certificate to {0}", _certificatePath);
            CertificateManager.ExportCert(_certificatePath, _certificateName, _certificatePassword);
            Console.WriteLine("Successfully exported certificate.");
        }
        #endregion


        #region Defaults

        /// <summary>
        /// Built once when the class initialises, and prefixed with the machine name, so the CA's
        /// subject differs per machine.
        /// </summary>
        public static string DefaultCaCertificateName = string.Format(CultureInfo.CurrentUICulture, "{0} Retina Scan Manager CA", Environment.MachineName);
        public static string DefaultCertificateName = "Retina Scan Manager Server";

        #endregion
    }
}
