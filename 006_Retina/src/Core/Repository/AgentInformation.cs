/*
 * Process-wide snapshot of the agent host, built once by a static singleton whose private
 * constructor runs LoadAgentInformation. That load gathers the domain, host name, IPv4 addresses,
 * time zone, workgroup, version and engine status. It then reads the config and schedule XML from
 * the registry-configured base path, and the job rows from the database. Message classes read
 * these cached values through GetAgentInformation, and the shared CommandQueue carries commands
 * from incoming message items to the thread that dequeues them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using pelsaTro.Retina.Core;
using pelsaTro.Retina.Core.Utilities;
using Retina.Core.Model;
using Retina.Core.Data.Xml;
using Retina.Core.Utilities;
using System.Net.NetworkInformation;

namespace Retina.Core.Repository
{
    public class AgentInformation
    {
        /// <summary>
        /// Singleton instance of AgentInformation
        /// </summary>
        private static AgentInformation _instance = new AgentInformation();

        private optionsData _optionsData;

        private string _domainName;

        private string _computerName;

        private string _localTimeZone;

        private System.Version _version;

        /// <summary>
        /// Stays UNKNOWN when the client registry key is absent.
        /// </summary>
        private string _pelsaTroWorkgroup = "UNKNOWN";

        private List<System.Net.IPAddress> _ipAddresses;

        private EngineStatus _engineStatus;


        private Retina.Core.Entity.schedule _schedule;

        /// <summary>
        /// Raw schedule document, kept alongside the deserialized _schedule so that
        /// ScheduleStatusField can embed the XML as loaded.
        /// </summary>
        private XDocument _scheduleXml;

        private Retina.Core.Repository.Agent.CommandQueue _commandQueue;

        private List<Job> _jobs;

        #region Public properties


        public Retina.Core.Repository.Agent.CommandQueue CommandQueue
        {
            get { return _commandQueue; }
            set { _commandQueue = value; }
        }

        public XDocument ScheduleDocument
        {
            get { return _scheduleXml; }
        }


        public Retina.Core.Entity.schedule Schedule
        {
            get { return _schedule; }
        }

        public List<Job> Jobs
        {
            get { return _jobs; }
        }

        public string DomainName
        {
            get { return _domainName; }
        }

        public string ComputerName
        {
            get { return _computerName; }
        }

        public string LocalTimeZone
        {
            get { return _localTimeZone; }
        }

        public System.Version Version
        {
            get { return _version; }
        }

        public string PelsaTroWorkgroup
        {
            get { return _pelsaTroWorkgroup; }
        }
        #endregion


        private AgentInformation()
        {
            // The list must exist before the load runs, because getIPs appends to it.
            _ipAddresses = new List<System.Net.IPAddress>();
            _commandQueue = new Retina.Core.Repository.Agent.CommandQueue();
            LoadAgentInformation();   
        }


        #region Public methods

        /// <summary>
        /// Host and engine facts come first, then config, schedule and jobs. Each call overwrites
        /// the cached values, except the IP list, which getIPs appends to without clearing.
        /// </summary>
        public void LoadAgentInformation()
        {
            getAgentInformation();

            loadRetinaConfig();
            loadRetinaSchedule();
            loadJobStatus();
        }

        #endregion

        #region private methods

        private void loadRetinaConfig()
        {
            string path =  System.IO.Path.Combine(RegistrySetting.GetPath(eRegistryPath.BasePath), "retinaconfig.xml");
            _optionsData = (optionsData)XMLFreeze.Thaw(path, typeof(optionsData));
        }

        private void loadRetinaSchedule()
        {
            string path = System.IO.Path.Combine(RegistrySetting.GetPath(eRegistryPath.BasePath), "schedule.xml");
            // The same file is read twice: once as raw XML and once deserialized into the schedule
            // entity.
            XDocument scheduleXml = XDocument.Load(path);
            
            _schedule = (Retina.Core.Entity.schedule)XMLFreeze.Thaw(path, typeof(Retina.Core.Entity.schedule));
            _scheduleXml = scheduleXml;
        }

        private void loadJobStatus()
        {
            using (CoreEntities entity = new CoreEntities())
            {
                // Materializes every Jobs row into a list before the context is disposed, so later
                // readers see a snapshot rather than live data.
                _jobs = entity.Jobs.Select(j => j).ToList();
            }
        }

        private void getAgentInformation()
        {

            _domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            _computerName = IPGlobalProperties.GetIPGlobalProperties().HostName;

            getIPs();
            getTimeZone();
            geteEyeWorkGroup();
            getRetinaVersion();
            getEngineStatus();
        }

        private void getIPs()
        {
            System.Net.IPHostEntry host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

            foreach (System.Net.IPAddress ip in host.AddressList)
            {
                // Only IPv4 addresses of the resolved host name are kept; IPv6 entries are
                // skipped.
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    _ipAddresses.Add(ip);
                }
            }
        }

        private void getTimeZone()
        {
            System.TimeZone tz = System.TimeZone.CurrentTimeZone;

            System.TimeSpan utcOffset = tz.GetUtcOffset(System.DateTime.Now);

            System.Globalization.DaylightTime dst = tz.GetDaylightChanges(System.DateTime.Now.Year);
            System.TimeSpan delta = dst.Delta;

            // TimeSpan custom formats carry no sign, so the sign is added by hand. An offset of
            // minus five hours with a one-hour daylight delta gives GMT-05:00 +01:00, and a zone
            // without daylight saving gives a +00:00 delta.
            string gmtOffsetString = ((utcOffset >= System.TimeSpan.Zero) ? "+" : "-")
                + utcOffset.ToString("hh\\:mm");
            string gmtDeltaString = ((delta >= System.TimeSpan.Zero) ? "+" : "-")
                + delta.ToString("hh\\:mm");

            _localTimeZone = string.Format("GMT{0} {1}",
                        gmtOffsetString,
                            gmtDeltaString);
        }
        

        private void geteEyeWorkGroup()
        {
            RegistryKey64 reg64 = RegistryKey64.LocalMachine;

            // If the value is missing, the cast yields null, which replaces the UNKNOWN default.
            RegistryKey64 key = reg64.OpenSubKey(@"SOFTWARE\pelsaTro\EMS\Client", true);
            if (key != null)
            {
                _pelsaTroWorkgroup = (string)key.GetValue("Workgroup Name");
            }            
        }

        private void getRetinaVersion()
        {
            string Version = "";
            RegistryKey64 reg64 = RegistryKey64.LocalMachine;

            RegistryKey64 key = reg64.OpenSubKey(@"SOFTWARE\pelsaTro\Retina", true);
            if (key != null)
            {
                Version = (string)key.GetValue("Version");
            }

            // An absent key or an empty value leaves _version null, and a malformed string makes
            // the Version constructor throw.
            if (!string.IsNullOrEmpty(Version))
            {
                _version = new System.Version(Version);
            }
        }

        private void getEngineStatus()
        {
            string path = System.IO.Path.Combine(RegistrySetting.GetPath(eRegistryPath.BasePath), "queue.xml");

            XDocument queueXml = XDocument.Load(path);

            // Picks the queue item with the highest numeric priority; for example, priorities 1
            // and 3 select the 3. An item whose priority attribute is missing or not an integer
            // makes this line throw.
            XElement topQueueItemXml = queueXml.Descendants("queueitem").OrderByDescending(q => int.Parse(q.Attribute("priority").Value)).FirstOrDefault();

            //if there is nothing in retbrain then return idle
            if (topQueueItemXml == null)
            {
                _engineStatus = EngineStatus.Idle;
                return;
            }

            int queueItemStatus = 0;
            // A state that does not parse leaves 0, which is not one of the running states.
            int.TryParse(topQueueItemXml.Attribute("state").Value, out queueItemStatus);

            //only overwrite if status is in progress
            if (queueItemStatus == 2 || queueItemStatus == 5)
            {
                // For any other state the field keeps its previous value, which is the enum
                // default on the first load.
                _engineStatus = EngineStatus.Running;
            }
        }

        #endregion


        #region Properties
        public string AgentName
        {
            // Looks up machinename in the centralpolicy section of the loaded config.
            get { return _optionsData.GetItemValue("centralpolicy", "machinename"); }
        }

        public string HeartBeat
        {
            get { return _optionsData.GetItemValue("centralpolicy", "interval"); }
        }

        public EngineStatus EngineStatus
        {        
            get { return _engineStatus; }
        }
        #endregion


        #region static

        /// <summary>
        /// Returns the instance built at type initialization; callers must call
        /// LoadAgentInformation themselves to refresh it.
        /// </summary>
        public static AgentInformation GetAgentInformation()
        {
            return _instance;
        }
        #endregion
    }
}
