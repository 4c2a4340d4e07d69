/*
 * Windows service that hosts two WCF endpoints and drives the agent's background traffic with the
 * central policy server. OnStart opens ServiceHosts for CentralPolicyService and AgentDataService,
 * starts three schedule timers built on a one-minute span, and launches a thread that runs queued
 * commands through CommandManager. The engine-info and latest-items timers call the static
 * CentralPolicyManager helpers. The command-queue timer sends each job's queued rows through a
 * fresh MessageManager. OnStop closes both hosts and stops the three timers.
 */
using System.Threading;
using Retina.Service.CoreManager.CentralPolicy;
using Retina.Core.Logging;
using System;
using System.Linq;
using System.ServiceProcess;
using Retina.Core.Repository;
using Retina.Service.CoreManager.AgentServices;
using System.ServiceModel;
using Retina.Core.Schedule;
using Retina.Core.Repository.Agent;

namespace Retina.Service.CoreManager
{
    partial class CoreManagementService : ServiceBase
    {
        private static AgentInformation agentInformation;
        public ServiceHost dataServiceHost = null;
        public ServiceHost policyServiceHost = null;
        private readonly ScheduleTimer engineInfoTimer = new ScheduleTimer();
        private readonly ScheduleTimer getlatestItemTimer = new ScheduleTimer();
        private readonly ScheduleTimer commandQueueTimer = new ScheduleTimer();
        
        public Thread _commandThread;

        public CoreManagementService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ServiceBase.Run hands the instance to the service control manager and blocks until the
        /// service stops.
        /// </summary>
        static void Main()
        {
            Run(new CoreManagementService());
        }

        protected override void OnStart(string[] args)
        {
            // The hosts open first. An exception from Open leaves OnStart before any timer or the
            // command thread is started.
            startPolicyServiceHost();
            startDataServiceHost();
            startEngineInfo();
            startGetLatestItem();
            startCommandQueue();
            var commandMgr = new CommandManager();
            _commandThread = new System.Threading.Thread(new ThreadStart(commandMgr.RunCommands));
            // RunCommands never returns: a background thread lets the process end after OnStop.
            _commandThread.IsBackground = true;
            _commandThread.Start();
        }


        /// <summary>
        /// Hosts close before the timers stop, so no new WCF calls arrive during shutdown.
        /// </summary>
        protected override void OnStop()
        {
            stopPolicyServiceHost();
            stopDataServiceHost();
            stopEngineInfo();
            stopGetLatestItem();
            stopCommandQueue();
        }

        /// <summary>
        /// Closes a host left from an earlier start before creating the new one. Its endpoints come
        /// from the application configuration, since no base addresses are passed.
        /// </summary>
        private void startPolicyServiceHost()
        {
            if (policyServiceHost != null)
            {
                policyServiceHost.Close();
            }
            // Create a ServiceHost for the Agent service type.
            policyServiceHost = new ServiceHost(typeof(CentralPolicyService));
            // Open the ServiceHostBase to create listeners and start listening for messages.
            policyServiceHost.Open();
        }

        /// <summary>
        /// Setting the field to null lets a later start skip the Close call.
        /// </summary>
        private void stopPolicyServiceHost()
        {
            if (policyServiceHost != null)
            {
                policyServiceHost.Close();
                policyServiceHost = null;
            }
        }

        public void startDataServiceHost()
        {
            if (dataServiceHost != null)
            {
                dataServiceHost.Close();
            }
            // Create a ServiceHost for the Agent service type.
            dataServiceHost = new ServiceHost(typeof(AgentDataService));
            // Open the ServiceHostBase to create listeners and start listening for messages.
            dataServiceHost.Open();
        }

        private void stopDataServiceHost()
        {
            if (dataServiceHost != null)
            {
                dataServiceHost.Close();
                dataServiceHost = null;
            }
        }


        private void startEngineInfo()
        {
            engineInfoTimer.Elapsed += new ScheduledEventHandler(EngineInfoTimer_Elapsed);
            engineInfoTimer.AddEvent(new SimpleInterval(DateTime.Now, TimeSpan.FromMinutes(1)));
            engineInfoTimer.Start();
        }

        private void startGetLatestItem()
        {
            getlatestItemTimer.Elapsed += new ScheduledEventHandler(GetLatestItemTimer_Elapsed);
            getlatestItemTimer.AddEvent(new SimpleInterval(DateTime.Now, TimeSpan.FromMinutes(1)));
            getlatestItemTimer.Start();
        }

        /// <summary>
        /// Sends the queued job messages to the central policy server every minute.
        /// </summary>
        private void startCommandQueue()
        {
            commandQueueTimer.Elapsed += new ScheduledEventHandler(CommandQueueTimer_Elapsed);
            commandQueueTimer.AddEvent(new SimpleInterval(DateTime.Now, TimeSpan.FromMinutes(1)));
            commandQueueTimer.Start();
        }

        private void stopCommandQueue()
        {
            commandQueueTimer.Stop();
        }

        private void stopGetLatestItem()
        {
            getlatestItemTimer.Stop();
        }

        private void stopEngineInfo()
        {
            engineInfoTimer.Stop();
        }

        private void EngineInfoTimer_Elapsed(object sender, ScheduledEventArgs e)
        {
            CentralPolicyManager.SendEngineInfo();
        }

        private void GetLatestItemTimer_Elapsed(object sender, ScheduledEventArgs e)
        {
            CentralPolicyManager.GetLatestItems(); 
        }

        /// <summary>
        /// Each tick uses a new MessageManager, so the queue is read through a fresh context. Rows
        /// without a JobID are skipped. Rows for jobs A, A and B plus one row with no JobID give
        /// two SendJobMessages calls, one for A and one for B.
        /// </summary>
        private void CommandQueueTimer_Elapsed(object sender, ScheduledEventArgs e)
        {
            var messageMgr = new MessageManager();
            foreach (var jobId in messageMgr.GetEngineMessages().Where(m => m.JobID != null).Select(m => (Guid)m.JobID).Distinct().ToList())
            {
                messageMgr.SendJobMessages(jobId);
            }
        }

    }
}
