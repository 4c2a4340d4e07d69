using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace pelsaTro.Common
{
    /// <summary>
    /// One engine run in the job log: its instance (the run's guid), the job, its state and times.
    /// </summary>
    public class JobLogItem
    {
        [XmlElement]
        public string InstanceID;

        [XmlElement]
        public string JobId;

        [XmlElement]
        public string JobName;

        [XmlElement]
        public string Status = "Running";

        [XmlElement]
        public DateTime startTime = DateTime.Now;

        [XmlElement]
        public DateTime endTime;
    }

    /// <summary>
    /// The job log &lt;RetinaPath&gt;\Scans\xccdf\xccdf-jobs.xml (the reports' &lt;output&gt;\xccdf), one
    /// jobLogItem per run.
    /// </summary>
    [XmlRoot("xccdfJobLog", IsNullable = false)]
    public class xccdfJobLog
    {
        private static readonly object lockObject = new object();

        [XmlElement("jobLogItem", typeof(JobLogItem))]
        public List<JobLogItem> jobLogItems = new List<JobLogItem>();

        public static string FilePath
        {
            get { return RetinaDetails.RetinaPath + "Scans\\xccdf\\xccdf-jobs.xml"; }
        }

        /// <summary>
        /// Writes the item into the job log: the entry with the same InstanceID is replaced, else
        /// the item is added.
        /// </summary>
        public static bool AddJobLog(JobLogItem item)
        {
            lock (lockObject)
            {
                string file = FilePath;
                xccdfJobLog log = null;
                if (File.Exists(file))
                {
                    log = (xccdfJobLog)XMLFreeze.Thaw(file, typeof(xccdfJobLog));
                }
                if (log == null)
                {
                    log = new xccdfJobLog();
                    Directory.CreateDirectory(RetinaDetails.RetinaPath + "Scans\\xccdf");
                }
                int index = log.jobLogItems.FindIndex(i => i.InstanceID == item.InstanceID);
                if (index >= 0)
                {
                    log.jobLogItems[index] = item;
                }
                else
                {
                    log.jobLogItems.Add(item);
                }
                return XMLFreeze.Freeze(file, log, typeof(xccdfJobLog), null, null);
            }
        }
    }
}
