/*
 * Builds diagnostic zip packages. It gathers configuration files, job and scan-request XML, scan
 * data, logs, exception dumps, a registry export and Xccdf results into a staging folder under
 * Settings.OutputTempFolder, zips that folder through ZipManager, then deletes it. Settings and
 * the job table are static and shared by every call, so they must be assigned before the
 * parameterless entry points run. For per-job packages, GetJobInfo reads the job file into a
 * Hashtable of paths and times, and the Move helpers consult it to pick files. Progress text goes
 * to MessageReceived, ending with a DONE: message naming the zip, and errors are logged through
 * FileManager and reported as false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PackageDiagnostics
{
    /// <summary>
    /// Every member is static, so there is a single configuration per process and concurrent
    /// packaging runs would share it.
    /// </summary>
    public class PackageManager
    {
        #region Event Declarations
        /// <summary>
        /// MessageReceivedHandler is a public delegate
        /// </summary>
        public delegate void MessageReceivedHandler(String sMsg);

        /// <summary>
        /// We declare an event of type MessageReceivedHandler
        /// </summary>
        public static event MessageReceivedHandler MessageReceived;
        #endregion

        #region Member variables
        /// <summary>
        /// Read by every helper; while it is null, any packaging call hits a NullReferenceException
        /// that its catch turns into a logged false.
        /// </summary>
        private static Settings _oSettings;
        /// <summary>
        /// Maps job name to group ID. It is read only by CreatePackageForSingleJob, which calls
        /// ToString on each value, so null values make that call fail.
        /// </summary>
        private static Hashtable _htJobIDs;
        /// <summary>
        /// Only stored and exposed through the property; no method in this class reads it.
        /// </summary>
        private static PackageCreationMode _PackageCreationMode;
        #endregion

        #region Properties
        /// <summary>
        /// Gets/Sets an object of type Settings
        /// </summary>
        public static Settings Settings
        {
            get { return PackageManager._oSettings; }
            set { PackageManager._oSettings = value; }
        }

        /// <summary>
        /// Gets/Sets a Hash containing XSPJobID = GroupID
        /// </summary>
        public static Hashtable JobIDs
        {
            get { return PackageManager._htJobIDs; }
            set 
            { 
                PackageManager._htJobIDs = value; 
            }
        }

        /// <summary>
        /// Gets/Sets a value of enumeration type PackageCreationMode
        /// </summary>
        public static PackageCreationMode PackageCreationMode
        {
            get { return PackageManager._PackageCreationMode; }
            set { PackageManager._PackageCreationMode = value; }
        }

        #endregion

        #region Public Functions
        /// <summary>
        /// Packages each job in htJobIDs (job name to group ID) into its own zip and stores
        /// oSettings for the helpers. The first failed zip returns false and leaves later jobs
        /// unprocessed, while zips already written stay in OutputTempFolder.
        /// </summary>
        public static bool CreatePackage(Settings oSettings, Hashtable htJobIDs)
        {
            try
            {         
                _oSettings = oSettings;

                // The file name is concatenated without a separator, so LogsFolder is expected to
                // end in a backslash; the same holds for OutputTempFolder just below.
                FileManager.SetLogFile(_oSettings.LogsFolder + "SupportTool.txt");

                FileManager.CreateDirectory(_oSettings.OutputTempFolder);

                foreach (string sJobName in htJobIDs.Keys)
                {
                    string sJobID = sJobName;
                    string sGroupID = htJobIDs[sJobName].ToString();
                    // The job suffix is added only when it is missing, and the test ignores case.
                    // The folder name gets the suffix, but the zip further down is still named
                    // from the original key.
                    if (!sJobID.EndsWith("_RetinaJob", true, System.Globalization.CultureInfo.InvariantCulture))
                    {
                        sJobID += "_RetinaJob";
                    }
                    string sJobIDFolder = _oSettings.OutputTempFolder + sJobID;

                    FileManager.CreateDirectory(sJobIDFolder);                    

                    // GetJobInfo returns an empty table when the job file is missing or
                    // unreadable, so the table-driven helpers below copy nothing for this job but
                    // still run.
                    Hashtable htJobInfo = GetJobInfo(sJobID, sGroupID);

                    if(MessageReceived != null)
                        MessageReceived("Collecting Configuration files...");
                    if (oSettings.IncludeConfigFiles)
                    {
                        MoveConfigFiles(sJobIDFolder);
                    }

                    if (oSettings.IncludeQueueFile)
                    {
                        MoveQueueFile(sJobIDFolder);
                    }

                    if (oSettings.IncludeScheduleFile)
                    {
                        MoveScheduleFile(sJobIDFolder);
                    }

                    if (oSettings.IncludeREMFile)
                    {
                        MoveREMFile(sJobIDFolder);
                    }

                    if (oSettings.IncludeJobStatusFile)
                    {
                        MoveJobStatusFile(sJobIDFolder);
                    }

                    if (oSettings.IncludeRetBrainFile)
                    {
                        MoveRetBrainFile(sJobIDFolder);
                    }

                    // The RTD and job-file branches both send the same progress text.
                    if (oSettings.IncludeRTDFile)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Job files...");
                        MoveRTDfile(htJobInfo, sJobIDFolder);
                    }
                    if (_oSettings.IncludeJobFiles)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Job files...");
                        MoveJobFiles(htJobInfo, sJobIDFolder);
                    }
                    if (_oSettings.IncludeEngineLogs)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Log files...");
                        MoveEngineLogFiles(htJobInfo, sJobIDFolder);
                    }
                    if (_oSettings.IncludeDumps)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Dump files...");
                        MoveDumpFiles(htJobInfo, sJobIDFolder);
                    }
                    if (_oSettings.IncludeRegistryKeys)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Registry Entries...");
                        MoveRegistryKeys(sJobIDFolder);
                    }
                    if (_oSettings.IncludeXccdfFiles)
                    {
                        if (MessageReceived != null)
                        {
                            MessageReceived("Collecting Xccdf Files...");
                        }

                        MoveXccdfFiles(htJobInfo, sJobIDFolder);
                    }

                    if(MessageReceived != null)
                        MessageReceived("Compressing Data...");
                    // The zip is written to OutputTempFolder and named after the original job key,
                    // not the suffixed folder.
                    if (!ZipPackage(sJobIDFolder, sJobName))
                        return false;

                    if(MessageReceived != null)
                        MessageReceived("Cleaning Up...");
                    // The staging folder is removed only after a successful zip; if this delete
                    // throws, the whole call returns false even though the zip was written.
                    Directory.Delete(sJobIDFolder, true);
                    if(MessageReceived != null)
                        MessageReceived("Process Completed.");
                    if(MessageReceived != null)
                        MessageReceived("DONE:" + _oSettings.OutputTempFolder + sJobName + ".zip");
                }                    
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("CreatePackage: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same per-job flow as CreatePackage(Settings, Hashtable), but is driven by
        /// the static Settings and JobIDs, which must be set beforehand. The staging folder always
        /// appends the job suffix, and Path.Combine supplies its separator, while the log path and
        /// the DONE path still concatenate directly.
        /// </summary>
        public static bool CreatePackageForSingleJob()
        {
            try
            {
                FileManager.SetLogFile(_oSettings.LogsFolder + "SupportTool.txt");

                FileManager.CreateDirectory(_oSettings.OutputTempFolder);

                // Loops over every entry in JobIDs, so a table with several jobs produces several
                // zips.
                foreach (string sJobName in _htJobIDs.Keys)
                {
                    string sJobID = sJobName;                    
                    string sGroupID = _htJobIDs[sJobName].ToString();
                    string sJobIDFolder = Path.Combine(_oSettings.OutputTempFolder, sJobID + "_RetinaJob");

                    FileManager.CreateDirectory(sJobIDFolder);

                    Hashtable htJobInfo = GetJobInfo(sJobID, sGroupID);

                    if(MessageReceived != null)
                        MessageReceived("Collecting Configuration files...");
                    if (_oSettings.IncludeConfigFiles)
                    {
                        MoveConfigFiles(sJobIDFolder);
                    }

                    if (_oSettings.IncludeQueueFile)
                    {
                        MoveQueueFile(sJobIDFolder);
                    }

                    if (_oSettings.IncludeScheduleFile)
                    {
                        MoveScheduleFile(sJobIDFolder);
                    }

                    if (_oSettings.IncludeREMFile)
                    {
                        MoveREMFile(sJobIDFolder);
                    }

                    if (_oSettings.IncludeJobStatusFile)
                    {
                        MoveJobStatusFile(sJobIDFolder);
                    }

                    if (_oSettings.IncludeRetBrainFile)
                    {
                        MoveRetBrainFile(sJobIDFolder);
                    }

                    if (_oSettings.IncludeRTDFile)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Job files...");
                        MoveRTDfile(htJobInfo, sJobIDFolder);
                    }
                    if (_oSettings.IncludeJobFiles)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Job files...");
                        MoveJobFiles(htJobInfo, sJobIDFolder);
                    }
                    if (_oSettings.IncludeEngineLogs)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Log files...");
                        MoveEngineLogFiles(htJobInfo, sJobIDFolder);
                    }
                    if (_oSettings.IncludeDumps)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Dump files...");
                        MoveDumpFiles(htJobInfo, sJobIDFolder);
                    }
                    if (_oSettings.IncludeRegistryKeys)
                    {
                        if(MessageReceived != null)
                            MessageReceived("Collecting Registry Entries...");
                        MoveRegistryKeys(sJobIDFolder);
                    }
                    if (_oSettings.IncludeXccdfFiles)
                    {
                        if (MessageReceived != null)
                        {
                            MessageReceived("Collecting Xccdf Files...");
                        }

                        MoveXccdfFiles(htJobInfo, sJobIDFolder);
                    }

                    if(MessageReceived != null)
                        MessageReceived("Compressing Data...");
                    if (!ZipPackage(sJobIDFolder, sJobName))
                        return false;

                    if(MessageReceived != null)
                        MessageReceived("Cleaning Up...");
                    Directory.Delete(sJobIDFolder, true);
                    if(MessageReceived != null)
                        MessageReceived("Process Completed.");
                    if(MessageReceived != null)
                        MessageReceived("DONE:" + _oSettings.OutputTempFolder + sJobName + ".zip");
                }                    
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("CreatePackage: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// This function organizes and compresses all the relavent Retina files
        /// </summary>
        /// <returns></returns>
        public static bool CreatePackage(Settings oSettings)
        {
            try
            {
                _oSettings = oSettings;

                if(MessageReceived != null)
                    MessageReceived("Start Processing...");
                FileManager.CreateDirectory(_oSettings.OutputTempFolder);
                // Whole-installation package: everything is staged in one fixed folder and zipped
                // under the same name. Unlike the per-job methods, it filters nothing by job or
                // time and does not call SetLogFile, so errors go to whatever log path is already
                // set.
                string sFolder = "CompletePackage";
                string sTempFolder = _oSettings.OutputTempFolder + sFolder;
                
                FileManager.CreateDirectory(sTempFolder);
                
                if (MessageReceived != null)
                    MessageReceived("Collecting Configuration files...");
                if (_oSettings.IncludeScheduleFile)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting Schedule file...");
                    MoveScheduleFile(sTempFolder);
                }

                if (_oSettings.IncludeJobStatusFile)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting Job Status file...");
                    MoveJobStatusFile(sTempFolder);
                }

                if (_oSettings.IncludeQueueFile)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting Queue file...");
                    MoveQueueFile(sTempFolder);
                }

                if (_oSettings.IncludeConfigFiles)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting Configuration files...");
                    MoveConfigFiles(sTempFolder);
                }

                if (_oSettings.IncludeEngineLogs)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting Log files...");
                    // Copies the top level of the logs folder only; the Exceptions subfolder is
                    // handled by the dump branch.
                    MoveAllFiles(_oSettings.LogsFolder, sTempFolder + "\\Logs", "*.*");
                }

                if (_oSettings.IncludeDumps)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting Exceptions files...");
                    MoveAllFiles(_oSettings.LogsFolder + "\\Exceptions", sTempFolder + "\\Logs\\Exceptions", "*.*");
                }

                if (_oSettings.IncludeJobFiles)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting Job files...");
                    // Here the job XML, the scan requests and the whole Xccdf scan folder are all
                    // controlled by the single IncludeJobFiles flag.
                    MoveAllFiles(_oSettings.JobsFolder, sTempFolder + "\\Scans\\Jobs", "*.xml");
                    MoveAllFiles(_oSettings.ScanRequestFolder, sTempFolder + "\\Scans\\ScanRequests", "*.xml");
                    FileManager.CopyFolder(_oSettings.XccdfScanFolder, Path.Combine(sTempFolder, @"Scans\XCCDF"));
                }
                if (_oSettings.IncludeRTDFile)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting RTD files...");
                    // MoveAllFiles does not recurse, so only .rtd files directly inside ScanFolder
                    // are taken.
                    MoveAllFiles(_oSettings.ScanFolder, sTempFolder + "\\Scans", "*.rtd");
                }
                
                if (_oSettings.IncludeRetBrainFile)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting Retina Archive files...");
                    // Takes every .mdb file in the root folder, not only the single database file
                    // that MoveRetBrainFile copies.
                    MoveAllFiles(_oSettings.RootFolder, sTempFolder, "*.mdb");
                }

                if (_oSettings.IncludeREMFile)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting REM Status File...");
                    MoveREMFile(sTempFolder);
                }
                
                if (_oSettings.IncludeRegistryKeys)
                {
                    if(MessageReceived != null)
                        MessageReceived("Collecting Registry Entries...");
                    MoveRegistryKeys(sTempFolder);
                }
                                
                if(MessageReceived != null)
                    MessageReceived("Compressing Data...");
                if (!ZipPackage(sTempFolder, sFolder))
                    return false;

                if(MessageReceived != null)
                    MessageReceived("Cleaning Up...");
                // DeleteFolder clears read-only flags and reports failure by its return value, so
                // a failed cleanup does not change the true result.
                FileManager.DeleteFolder(sTempFolder);
                if(MessageReceived != null)
                    MessageReceived("Process Completed.");

                // sTempFolder plus .zip matches the path ZipPackage wrote, because both are built
                // under OutputTempFolder with the same folder name.
                if(MessageReceived != null)
                    MessageReceived("DONE:" + sTempFolder + ".zip");
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("PackageManager: " + ex.Message);
                return false;
            }

            return true;
        }

        public static bool CreatePackage()
        {
            // Relies on Settings having been assigned earlier; with null, the catch in the
            // overload turns the failure into false.
            return CreatePackage(_oSettings);            
        }      

        /// <summary>
        /// Writes sID.zip into OutputTempFolder. Any ZipManager exception is logged and gives
        /// false, which every caller treats as fatal for the whole run.
        /// </summary>
        public static bool ZipPackage(string sDestFolder, string sID)
        {
            try
            {
                
                string sDestFile = Path.Combine(_oSettings.OutputTempFolder, sID + ".zip");
                ZipManager.ZipFolder(sDestFolder, sDestFile);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("ZipPackage: " + ex.Message);
            }
            return false;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Copies, without moving, the files matching sFilter from the top level of sSourceFolder.
        /// The destination is created even when the source is missing, so the package then holds an
        /// empty folder. Failures on single files are only logged by CopyFile and do not change the
        /// true result.
        /// </summary>
        static private bool MoveAllFiles(string sSourceFolder, string sDestFolder, string sFilter)
        {
            try
            {
                FileManager.CreateDirectory(sDestFolder);

                if (Directory.Exists(sSourceFolder))
                {
                    string[] aFiles = Directory.GetFiles(sSourceFolder, sFilter);
                    foreach (string sFile in aFiles)
                        FileManager.CopyFile(sFile, sDestFolder);
                }
                
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveAllFiles: " + ex.Message);
                return false;
            }
            return true;
        }

        static private bool MoveRegistryKeys(string sDestFolder)
        {
            try
            {
                // Exports a fixed SOFTWARE subkey through RegistryManager into a .reg file in
                // sDestFolder; an exception is logged and gives false.
                RegistryManager.ExportRegistryKey("SOFTWARE\\pelsaTro", sDestFolder + "\\pelsaTro_RegistryKeys.reg");
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveRegistryKeys: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Copies files from LogsFolder\Exceptions whose creation date lies within the job's start
        /// and end dates, inclusive and compared by calendar day only. For example, a job running
        /// from day 10 to day 12 takes dumps created at any hour on days 10, 11 or 12. Without both
        /// times in htJobInfo nothing is copied, although the folders are still created. A missing
        /// Exceptions folder makes GetFiles throw, which gives false.
        /// </summary>
        static private bool MoveDumpFiles(Hashtable htJobInfo, string sDestFolder)
        {
            try
            {
                string sSourceFolder = Path.Combine(_oSettings.LogsFolder, "Exceptions");
                string sTargetFolder = Path.Combine(sDestFolder, "Logs\\Exceptions");

                FileManager.CreateDirectory(Path.Combine(sDestFolder,"Logs"));
                FileManager.CreateDirectory(sTargetFolder);                

                if (htJobInfo.ContainsKey("StartTime") && htJobInfo.ContainsKey("EndTime"))
                {
                    DateTime dtStart = (DateTime)htJobInfo["StartTime"];
                    DateTime dtEnd = (DateTime)htJobInfo["EndTime"];

                    String[] aFiles = Directory.GetFiles(sSourceFolder);
                    for (int i = 0; i < aFiles.Length; i++)
                    {
                        FileInfo oFileInfo = new FileInfo(aFiles[i]);
                        if (oFileInfo.CreationTime.Date >= dtStart.Date && oFileInfo.CreationTime.Date <= dtEnd.Date)
                            FileManager.CopyFile(aFiles[i], sTargetFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveDumpFiles: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// FileManager.CopyFile handles its own errors, so this returns true even when the copy
        /// failed; the catch only sees exceptions from building the path, such as null Settings.
        /// The same holds for the other single-file helpers below.
        /// </summary>
        static private bool MoveQueueFile(string sDestFolder)
        {
            try
            {
                FileManager.CopyFile(Path.Combine(_oSettings.RootFolder, "queue.xml"), sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveQueueFile: " + ex.Message);
            }
            return false;
        }

        static private bool MoveJobStatusFile(string sDestFolder)
        {
            try
            {
                FileManager.CopyFile(Path.Combine(_oSettings.RootFolder, "JobStatus.xml"), sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveJobStatusFile: " + ex.Message);
            }
            return false;
        }

        static private bool MoveRetBrainFile(string sDestFolder)
        {
            try
            {
                FileManager.CopyFile(Path.Combine(_oSettings.RootFolder, "RetBrain.mdb"), sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveRetBrainFile: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Copies four fixed configuration files in turn; a missing one is logged by CopyFile and
        /// does not stop the rest.
        /// </summary>
        static private bool MoveConfigFiles(string sDestFolder)
        {
            try
            {
                FileManager.CopyFile(Path.Combine(_oSettings.RootFolder, "options.ini"), sDestFolder);
                FileManager.CopyFile(Path.Combine(_oSettings.RootFolder, "AppSettings.xml"), sDestFolder);
                FileManager.CopyFile(Path.Combine(_oSettings.RootFolder, "retconfig.xml"), sDestFolder);
                FileManager.CopyFile(Path.Combine(_oSettings.RootFolder, "retinaconfig.xml"), sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveConfigFiles: " + ex.Message);
            }
            return false;
        }

        static private bool MoveScheduleFile(string sDestFolder)
        {
            try
            {
                // The name is concatenated onto RootFolder rather than joined with Path.Combine,
                // so RootFolder must end in a separator here; MoveREMFile below does the same.
                FileManager.CopyFile(_oSettings.RootFolder + "schedule.xml", sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveScheduleFile: " + ex.Message);
            }
            return false;
        }

        static private bool MoveREMFile(string sDestFolder)
        {
            try
            {
                FileManager.CopyFile(_oSettings.RootFolder + "remcp.xml", sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveREMFile: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Builds the per-job lookup table from the job XML file. The database node supplies
        /// DatabaseName, an optional DatabaseSource and RTDFileName, and
        /// DatabaseManager.GetStartEndTime is handed the table. The StartTime and EndTime entries
        /// that the date-filtering helpers read as DateTime are set nowhere else in this class. The
        /// method then records the job and scan-request paths and adds the Xccdf folders. A missing
        /// job file, or any exception, returns an empty table and drops any keys already added.
        /// </summary>
        static private Hashtable GetJobInfo(string sJobID, string sGroupID)
        {
            Hashtable htJobInfo = new Hashtable();
            string sScansJobID = "";
            if (!sJobID.EndsWith("_RetinaJob", true, System.Globalization.CultureInfo.InvariantCulture))
            {
                sScansJobID = sJobID + "_RetinaJob";
            }
            else
            {
                sScansJobID = sJobID;
            }

            // Example: job Scan1 uses the job file Scan1 plus the job suffix; Replace then strips
            // that suffix and appends the scan-request suffix.
            string sScanRequestID = sScansJobID;
            sScanRequestID = sScanRequestID.Replace("_RetinaJob", "");
            sScanRequestID += "_RetinaScanRequest";

            string sJobFile = Path.Combine(_oSettings.JobsFolder, sScansJobID + ".xml");
            string sScanRequestFile = Path.Combine(_oSettings.ScanRequestFolder, sScanRequestID + ".xml");
            if (!File.Exists(sJobFile))
            {
                return new Hashtable();
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(sJobFile);
                XmlNode xmlDBSourceNode = xmlDoc.SelectSingleNode("retinajob/options/database");
                if (xmlDBSourceNode != null)
                {
                    string sDBName = xmlDBSourceNode.InnerText.Trim();

                    if (xmlDBSourceNode.Attributes.GetNamedItem("source") != null)
                    {
                        // The source attribute is optional; only its trimmed value is stored.
                        htJobInfo.Add("DatabaseSource", xmlDBSourceNode.Attributes.GetNamedItem("source").Value.Trim());
                    }

                    // ScanFolder is concatenated directly, so it must end with a separator for
                    // this path to be correct.
                    htJobInfo.Add("RTDFileName", _oSettings.ScanFolder + sDBName + ".rtd");
                    htJobInfo.Add("DatabaseName", sDBName);

                    DatabaseManager.GetStartEndTime((String)htJobInfo["RTDFileName"], sGroupID, htJobInfo);                    
                }
                // These two paths are added even when the files do not exist; MoveJobFiles copies
                // them, and CopyFile logs any that are missing.
                htJobInfo.Add("JobFileName", sJobFile);
                htJobInfo.Add("ScanRequestFileName", sScanRequestFile);

                // Both lookups throw on malformed XML, which lands in the catch below and empties
                // the whole result.
                GetScanRequestInfo(sScanRequestFile, htJobInfo);

                String sXccdfInstanceId = GetXccdfInstanceId(sJobID);
                if (!String.IsNullOrEmpty(sXccdfInstanceId))
                {
                    htJobInfo.Add("XccdfScanFolder", Path.Combine(_oSettings.XccdfScanFolder, sXccdfInstanceId));
                }
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("GetJobInfo: " + ex.Message);
                return new Hashtable();
            }


            return htJobInfo;
        }   
        
        /// <summary>
        /// Adds XccdfFolder, the directory of the first xccdffile entry, resolved against
        /// XccdfScanFolder. For example, the entry a\b.xml gives XccdfScanFolder\a, while
        /// Path.Combine leaves an absolute entry unchanged. A missing file or node adds nothing.
        /// </summary>
        private static void GetScanRequestInfo(string scanRequestFilePath, Hashtable ht)
        {
            XmlDocument xmlScanRequestFile = new XmlDocument();
            if (File.Exists(scanRequestFilePath))
            {
                xmlScanRequestFile.Load(scanRequestFilePath);
                XmlNode xmlXccdfFileNode = xmlScanRequestFile.SelectSingleNode("/retinascanrequest/xccdffiles/xccdffile");
                if (xmlXccdfFileNode != null)
                {
                    ht.Add("XccdfFolder", Path.GetDirectoryName(Path.Combine(_oSettings.XccdfScanFolder, xmlXccdfFileNode.InnerText)));
                }
            }
        }

        /// <summary>
        /// Finds the InstanceID of the jobLogItem whose JobId equals jobId in the Xccdf job log. It
        /// returns null when the file or a match is missing, and the first match when there are
        /// several. jobId is the caller's key as received, not the suffixed form.
        /// </summary>
        private static String GetXccdfInstanceId(string jobId)
        {
            String instanceId = null;
            string xccdfScanJobXmlFilePath = Path.Combine(_oSettings.XccdfScanFolder, "xccdf-jobs.xml");
            if (File.Exists(xccdfScanJobXmlFilePath))
            {
                XmlDocument xmlXccdfScanJobXmFile = new XmlDocument();
                xmlXccdfScanJobXmFile.Load(xccdfScanJobXmlFilePath);
                XmlNode xmlInstanceIdNode = xmlXccdfScanJobXmFile.SelectSingleNode(String.Format("/xccdfJobLog/jobLogItem/InstanceID[../JobId = {0}]", ToXPathLiteral(jobId)));
                if (xmlInstanceIdNode != null)
                {
                    instanceId = xmlInstanceIdNode.InnerText;
                }
            }

            return instanceId;
        }

        /// <summary>
        /// XPath 1.0 has no escape for quotes. A value without an apostrophe is simply wrapped in
        /// single quotes; otherwise each apostrophe splits the text and is rejoined as a
        /// double-quoted piece through concat. For example, ab'c becomes concat('ab', "'", 'c'),
        /// and null becomes ''.
        /// </summary>
        private static string ToXPathLiteral(string sValue)
        {
            sValue = sValue ?? "";
            if (sValue.IndexOf('\'') < 0)
                return "'" + sValue + "'";
            return "concat('" + sValue.Replace("'", "', \"'\", '") + "')";
        }

        /// <summary>
        /// Copies engine logs that match two name patterns. A file is kept when it was last written
        /// on or after the start date and created on or before the end date, so any log whose
        /// lifetime overlaps the job is taken. For example, a log created on day 1 and last written
        /// on day 5 is copied for a job running from day 3 to day 4. Xccdf engine logs are copied
        /// whole, with no date filter, only when the job has an Xccdf scan folder.
        /// </summary>
        static private bool MoveEngineLogFiles(Hashtable ht, string sDestFolder)
        {
            try
            {
                string sTargetFolder = Path.Combine(sDestFolder, "Logs");

                FileManager.CreateDirectory(sTargetFolder);

                if (ht.ContainsKey("StartTime") && ht.ContainsKey("EndTime"))
                {

                    DateTime dtStart = (DateTime)ht["StartTime"];
                    DateTime dtEnd = (DateTime)ht["EndTime"];

                    List<string> aFiles = new List<string>();
                    aFiles.AddRange(Directory.GetFiles(_oSettings.LogsFolder, "*Retina*.log"));
                    aFiles.AddRange(Directory.GetFiles(_oSettings.LogsFolder, "*_SSH*.log"));

                    foreach (var sFile in aFiles)
                    {
                        FileInfo oFileInfo = new FileInfo(sFile);

                        if (oFileInfo.LastWriteTime.Date >= dtStart.Date && oFileInfo.CreationTime.Date <= dtEnd.Date)
                            FileManager.CopyFile(sFile, sTargetFolder);
                    }

                }

                if (ht.ContainsKey("XccdfScanFolder"))
                {
                    MoveAllFiles(_oSettings.LogsFolder, sTargetFolder, "*_XCCDFEngine.log");
                    MoveAllFiles(_oSettings.LogsFolder, sTargetFolder, "*_XCCDFEngine.svclog");
                }

            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveEngineLogFiles: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when GetJobInfo found a database node and so stored RTDFileName;
        /// otherwise it creates an empty Scans folder and returns false.
        /// </summary>
        static private bool MoveRTDfile(Hashtable htJobInfo, string sDestFolder)
        {
            try
            {
                string sTargetFolder = Path.Combine(sDestFolder, "Scans");

                if (!Directory.Exists(sTargetFolder))
                {
                    Directory.CreateDirectory(sTargetFolder);
                }

                if (htJobInfo.Contains("RTDFileName"))
                {
                    string sSourcePath = htJobInfo["RTDFileName"].ToString();
                    FileManager.CopyFile(sSourcePath, sTargetFolder);
                    return true;
                }
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveRTDfile: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Always creates Scans with its Jobs, ScanRequests and Xccdf subfolders, even when nothing
        /// will be copied. It then copies the job XML, the scan-request XML and the job's Xccdf
        /// result folder for each key that is present.
        /// </summary>
        static private bool MoveJobFiles(Hashtable htJobInfo, string sDestFolder)
        {
            try
            {
                string sScansFolder = Path.Combine(sDestFolder, "Scans");
                string sJobFolder = Path.Combine(sDestFolder, @"Scans\Jobs");
                string sScanRequestsFolder = Path.Combine(sDestFolder, @"Scans\ScanRequests");
                string sXccdfFolder = Path.Combine(sDestFolder, @"Scans\Xccdf");

                FileManager.CreateDirectory(sScansFolder);
                FileManager.CreateDirectory(sJobFolder);
                FileManager.CreateDirectory(sScanRequestsFolder);
                FileManager.CreateDirectory(sXccdfFolder);
                
                if (htJobInfo.Contains("JobFileName"))
                {
                    string sSourcePath = htJobInfo["JobFileName"].ToString();
                    FileManager.CopyFile(sSourcePath, sJobFolder);
                }

                if (htJobInfo.Contains("ScanRequestFileName"))
                {
                    string sSourceScanRequestPath = htJobInfo["ScanRequestFileName"].ToString();
                    FileManager.CopyFile(sSourceScanRequestPath, sScanRequestsFolder);
                }

                if (htJobInfo.Contains("XccdfScanFolder"))
                {
                    string sSourceXccdfScanPath = htJobInfo["XccdfScanFolder"].ToString();
                    FileManager.CopyFolder(sSourceXccdfScanPath, sXccdfFolder);
                }
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveJobFiles: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the whole folder that holds the scan request's Xccdf file into an Xccdf folder at
        /// the package root. This is separate from the Scans\Xccdf results copied by MoveJobFiles,
        /// and nothing happens when the key is absent.
        /// </summary>
        static private bool MoveXccdfFiles(Hashtable htJobInfo, string sDestFolder)
        {
            try
            {
                if (htJobInfo.Contains("XccdfFolder"))
                {
                    string sSourcePath = htJobInfo["XccdfFolder"] as string;
                    string sTargetFolder = Path.Combine(sDestFolder, "Xccdf");

                    FileManager.CreateDirectory(sTargetFolder);
                    FileManager.CopyFolder(sSourcePath, sTargetFolder);
                }
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveXccdfFiles: " + ex.Message);
                return false;
            }
            return true;
        }
        #endregion
    }
}
