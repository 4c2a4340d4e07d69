// Stand-in for the Windows service control manager as System.ServiceProcess.ServiceController
// reaches it (Mono's ServiceController throws NotImplementedException). Compiled into the parts
// that control a service (002 RetinaReset, 009 RetinaConfig): declared in the global namespace,
// it hides System.ServiceProcess.ServiceController from their code without an edit there.
// Each installed service is one file in the folder $SCM_STATE_PATH (<temp>/services when unset),
// named after the service and holding its status (Stopped or Running). A service is stopped
// until started; a service without a file is not installed. Nothing is run: only the state is kept.
using System;
using System.IO;
using System.ServiceProcess;
using System.Threading;

internal class ServiceController : IDisposable
{
    private readonly string _serviceName;

    public ServiceController(string name)
    {
        _serviceName = name;
    }

    private static string StateFolder
    {
        get
        {
            return Environment.GetEnvironmentVariable("SCM_STATE_PATH") ?? Path.Combine(Path.GetTempPath(), "services");
        }
    }

    private string StateFile
    {
        get { return Path.Combine(StateFolder, _serviceName); }
    }

    /// <summary>Registers a service, stopped (what a service's installer asks of the manager).</summary>
    internal static void Install(string name)
    {
        Directory.CreateDirectory(StateFolder);
        File.WriteAllText(Path.Combine(StateFolder, name), ServiceControllerStatus.Stopped.ToString());
    }

    /// <summary>Removes a service's registration.</summary>
    internal static void Uninstall(string name)
    {
        File.Delete(Path.Combine(StateFolder, name));
    }

    public ServiceControllerStatus Status
    {
        get
        {
            if (!File.Exists(StateFile))
            {
                throw new InvalidOperationException(string.Format("Service {0} was not found on computer '.'.", _serviceName));
            }
            return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(StateFile).Trim());
        }
    }

    public bool CanStop
    {
        get { return Status == ServiceControllerStatus.Running; }
    }

    public void Start()
    {
        if (Status == ServiceControllerStatus.Running)
        {
            throw new InvalidOperationException(string.Format("Cannot start service {0} on computer '.'. An instance of the service is already running.", _serviceName));
        }
        File.WriteAllText(StateFile, ServiceControllerStatus.Running.ToString());
    }

    public void Stop()
    {
        if (!CanStop)
        {
            throw new InvalidOperationException(string.Format("Cannot stop {0} service on computer '.'. The service has not been started.", _serviceName));
        }
        File.WriteAllText(StateFile, ServiceControllerStatus.Stopped.ToString());
    }

    public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
    {
        DateTime end = DateTime.UtcNow + timeout;
        while (Status != desiredStatus)
        {
            if (DateTime.UtcNow >= end)
            {
                throw new System.ServiceProcess.TimeoutException("Time out has expired and the operation has not been completed.");
            }
            Thread.Sleep(250);
        }
    }

    public void Dispose()
    {
    }
}
