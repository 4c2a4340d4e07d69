/*
 * Holds the folder paths and include switches that shape a diagnostics package. Init reads the
 * paths from a fixed key under HKEY_LOCAL_MACHINE and makes each end in a backslash. It then
 * derives the temp, XCCDF scan and dump folders from them, sets every include switch to true and
 * sets ProcessAllJobs to false. Callers must call Init and check its result before using the
 * folder properties, which are null until it succeeds. The switches can be changed afterwards
 * through their setters, while the folder paths stay read-only.
 */
using System;
using Microsoft.Win32;

namespace PackageDiagnostics
{
    public class Settings
    {

        #region Data members
        /// <summary>
        /// Once Init succeeds, every folder path here ends with a backslash, so callers can append
        /// a file or subfolder name directly.
        /// </summary>
        private string m_sRootFolder;
        private string m_sLogsFolder;
        private string m_sDumpFolder;
        private string m_sOutputTempFolder;
        private string m_sJobsFolder;
        private string m_sScanFolder;
        private string m_sScanRequestFolder;
        private string m_sXccdfScanFolder;

        /// <summary>
        /// These include switches are false until Init sets them all to true.
        /// </summary>
        private bool m_bIncludeDumps;
        private bool m_bIncludeEngineLogs;
        private bool m_bIncludeScheduleFile;
        private bool m_bIncludeQueueFile;
        private bool m_bIncludeConfigFiles;
        private bool m_bIncludeRTDFile;
        private bool m_bIncludeJobFiles;
        private bool m_bProcessAllJobs;
        private bool m_bIncludeXccdfFiles;

        private bool m_IncludeREMFile;
        private bool m_IncludeJobStatusFile;
        private bool m_IncludeRetBrainFile;
        private bool m_IncludeRegistryKeys;
        #endregion

        #region Methods

        /// <summary>
        /// Returns false when the Paths key is missing or its Root value is null or empty; the
        /// fields after that point are then left as they were. Returns true once every path and
        /// switch is set.
        /// </summary>
        public bool Init() 
        {
            //reading registry, getting paths
            RegistryKey rtKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\pelsaTro\\Retina\\5.0\\Paths");

            if (rtKey == null) 
            {
                return false;
                //game over
            }

            m_sRootFolder = (string)rtKey.GetValue("Root");

            if (String.IsNullOrEmpty(m_sRootFolder))
            {
                //game over
                return false;
            }


            // Adding the separator once makes later joins such as Root + "Temp\\" well formed;
            // C:\App becomes C:\App\.
            if (!m_sRootFolder.EndsWith("\\")) 
            {
                m_sRootFolder += "\\";
            }

            m_sLogsFolder = (string)rtKey.GetValue("Logs");

            if (!m_sLogsFolder.EndsWith("\\"))
            {
                m_sLogsFolder += "\\";
            }

            m_sJobsFolder = (string)rtKey.GetValue("Jobs");

            if (!m_sJobsFolder.EndsWith("\\"))
            {
                m_sJobsFolder += "\\";
            }

            m_sScanRequestFolder= (string)rtKey.GetValue("Requests");

            if (!m_sScanRequestFolder.EndsWith("\\"))
            {
                m_sScanRequestFolder += "\\";
            }


            m_sScanFolder = (string)rtKey.GetValue("Output");

            if (!m_sScanFolder.EndsWith("\\"))
            {
                m_sScanFolder += "\\";
            }

            // The XCCDF engine writes its scans and xccdf-jobs.xml under Output\xccdf\.
            m_sXccdfScanFolder = m_sScanFolder + "xccdf\\";

            // Temp folder under the normalised root, for example C:\App\Temp\.
            m_sOutputTempFolder = m_sRootFolder + "Temp\\";

            // Dumps are collected from the logs folder, since no registry value of their own is
            // read.
            m_sDumpFolder = m_sLogsFolder;  


            m_bIncludeDumps = true;
            m_bIncludeEngineLogs = true;
            m_bIncludeScheduleFile = true;
            m_bIncludeQueueFile = true;
            m_bIncludeConfigFiles = true;
            m_bIncludeRTDFile = true;
            m_bIncludeJobFiles = true;

            m_IncludeREMFile = true;
            m_IncludeJobStatusFile = true;
            m_IncludeRetBrainFile = true;
            m_IncludeRegistryKeys = true;
            m_bIncludeXccdfFiles = true;

            // ProcessAllJobs is the only switch Init sets to false.
            m_bProcessAllJobs = false;

            return true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The switch properties have public setters so that a caller can narrow the package after
        /// Init; setting one only changes the stored flag.
        /// </summary>
        public bool IncludeJobFiles
        {
            get
            {
                return m_bIncludeJobFiles;
            }
            set 
            {
                m_bIncludeJobFiles = value;
            }
        }

        public bool IncludeDumps
        {
            get
            {
                return m_bIncludeDumps;
            }
            set
            {
                m_bIncludeDumps = value;
            }
        }

        public bool IncludeEngineLogs
        {
            get
            {
                return m_bIncludeEngineLogs;
            }
            set
            {
                m_bIncludeEngineLogs = value;
            }
        }


        public bool IncludeRegistryKeys
        {
            get
            {
                return m_IncludeRegistryKeys;
            }
            set
            {
                m_IncludeRegistryKeys = value;
            }
        }



        public bool IncludeScheduleFile
        {
            get
            {
                return m_bIncludeScheduleFile;
            }
            set
            {
                m_bIncludeScheduleFile = value;
            }
        }

        public bool IncludeQueueFile
        {
            get
            {
                return m_bIncludeQueueFile;
            }
            set
            {
                m_bIncludeQueueFile = value;
            }
        }

        public bool IncludeConfigFiles
        {
            get
            {
                return m_bIncludeConfigFiles;
            }
            set
            {
                m_bIncludeConfigFiles = value;
            }
        }

        public bool IncludeRTDFile
        {
            get
            {
                return m_bIncludeRTDFile;
            }
            set
            {
                m_bIncludeRTDFile = value;
            }
        }

        public bool IncludeREMFile
        {
            get
            {
                return m_IncludeREMFile;
            }
            set
            {
                m_IncludeREMFile = value;
            }
        }



        public bool IncludeJobStatusFile
        {
            get
            {
                return m_IncludeJobStatusFile;
            }
            set
            {
                m_IncludeJobStatusFile = value;
            }
        }

        public bool IncludeRetBrainFile
        {
            get
            {
                return m_IncludeRetBrainFile;
            }
            set
            {
                m_IncludeRetBrainFile = value;
            }
        }

        public bool IncludeXccdfFiles
        {
            get
            {
                return m_bIncludeXccdfFiles;
            }
            set
            {
                m_bIncludeXccdfFiles = value;
            }
        }

        public bool ProcessAllJobs
        {
            get
            {
                return m_bProcessAllJobs;
            }
            set
            {
                m_bProcessAllJobs = value;
            }
        }

        /// <summary>
        /// The folder properties have no setters and are filled only by Init; before a successful
        /// Init they return null.
        /// </summary>
        public string RootFolder
        {
            get
            {
                return m_sRootFolder;
            }
        }

        public string ScanRequestFolder
        {
            get
            {
                return m_sScanRequestFolder;
            }
        }

        public string LogsFolder
        {
            get
            {
                return m_sLogsFolder;
            }
        }

        public string DumpFolder
        {
            get
            {
                return m_sDumpFolder;
            }
        }

        public string JobsFolder
        {
            get
            {
                return m_sJobsFolder;            
            }
        }

        public string OutputTempFolder
        {
            get
            {
                return m_sOutputTempFolder;
            }
        }

        public string ScanFolder
        {
            get
            {
                return m_sScanFolder;
            }
        }

        /// <summary>
        /// The Output folder plus xccdf\, for example C:\Scans\xccdf\.
        /// </summary>
        public string XccdfScanFolder
        {
            get
            {
                return m_sXccdfScanFolder;
            }
        }

        #endregion
    }
}
