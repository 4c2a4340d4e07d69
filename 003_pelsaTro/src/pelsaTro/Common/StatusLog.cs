/*
 * Collects status entries keyed by IP and writes them as XML with root xccdfStatus, in a folder
 * named by the guid given to SetGuid. At most one entry per IP is kept: a new status for an IP
 * that is already present replaces the earlier one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace pelsaTro.Common
{
    [XmlRoot("xccdfStatus", IsNullable = false)]
    public class StatusLog 
    {

        /// <summary>
        /// Each value's StringValue text becomes TargetStatus.Reason; numbering starts at 1, so 0
        /// is not a named value.
        /// </summary>
        public enum TSEnum
        {
            [StringValue("Success")]
            TS_SUCESS = 1,

            [StringValue("Credential Error")]
            TS_ERR_CREDENTIALS = 2,

            [StringValue("File Error")]
            TS_ERR_FILE = 3,

            [StringValue("Platform Match Error")]
            TS_ERR_PLATFORM = 4,

            [StringValue("IPC Error")]
            TS_ERR_IPC = 5
        }

        /// <summary>
        /// Serialized as one Status element per entry; the list object also serves as the lock for
        /// additions.
        /// </summary>
        [XmlElement("Status", typeof(TargetStatus))]
        public List<TargetStatus> targetStatus = new List<TargetStatus>();


        private string guid;
        public void SetGuid(string theguid) { guid = theguid; }

        /// <summary>
        /// Iterates over a ToArray copy because removing from the list being enumerated would
        /// throw. The IP match is exact and case-sensitive, and an existing entry with a null IP
        /// makes Equals throw.
        /// </summary>
        public void AddTargetStatus(string ip, TSEnum reason, string sm)
        {
        	// A Status file cannot contain more then one status message per IP.
            lock (targetStatus)
            {
                foreach (TargetStatus ts in targetStatus.ToArray())
                {
                    if (ts.IP.Equals(ip))
                    { targetStatus.Remove(ts); }
                }

                targetStatus.Add(new TargetStatus(ip, reason, sm));
            }
        }
		
		/// <summary>
		/// Applies the same replace-then-add rule, but to the list reached through a static field
		/// of RetinaDetails rather than to this instance.
		/// </summary>
		public static void sAddTargetStatus(string ip, TSEnum reason, string sm)
		{
			// A Status file cannot contain more then one status message per IP.
            lock (RetinaDetails.sl.targetStatus)
            {
                foreach (TargetStatus ts in RetinaDetails.sl.targetStatus.ToArray())
                {
                    if (ts.IP.Equals(ip))
                    { RetinaDetails.sl.targetStatus.Remove(ts); }
                }

                RetinaDetails.sl.targetStatus.Add(new TargetStatus(ip, reason, sm));
            }
		}

        /// <summary>
        /// Builds the folder path from RetinaPath, the fixed segment Scans\xccdf\ and guid, creates
        /// the folder if needed, and writes xccdf-status.xml there. If SetGuid was never called,
        /// guid is null and the file lands directly in the xccdf folder. Any exception is logged
        /// and the method returns false.
        /// </summary>
        public bool save()
        {
            try
            {
                string status_path = RetinaDetails.RetinaPath + "Scans\\xccdf\\" + guid;
                if (!Directory.Exists(status_path))
                {
                    Directory.CreateDirectory(status_path);
                }
                return XMLFreeze.Freeze(Path.Combine(status_path, "xccdf-status.xml"), this, typeof(StatusLog), null, null);
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.LogEngine, Log.LogLevel.Error, ex.ToString());
            }

            return false;
        }
     
    }
}
