/*
 * Builds zip packages of diagnostic files: for each requested job, or once for everything, it
 * copies the selected configuration, job, scan, log, dump and registry data into a staging folder
 * under OutputTempFolder, zips that folder there and deletes it. All state is static: the settings
 * and job-ID table sit in fields, and most collectors read their paths from _oSettings, so
 * settings must be assigned before CreatePackage() or CreatePackageForSingleJob() runs. Per-job
 * runs first call GetJobInfo, which parses the job XML and asks DatabaseManager for start and end
 * times that the date-filtered collectors need. Progress text goes out through MessageReceived,
 * ending with a DONE: line that carries the zip path.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;


namespace PackageDiagnostics
{
    public class PackageManager
    {

        #region FIELDS



        /// <summary>
        /// Shared by every static method; CreatePackage(Settings, Hashtable) and
        /// CreatePackage(Settings) overwrite it, so a later CreatePackage() reuses the most
        /// recently passed settings.
        /// </summary>
        private static Settings _oSettings;
        /// <summary>
        /// Keys are job IDs and values group IDs, read only by CreatePackageForSingleJob; keys must
        /// be strings because the loop casts them.
        /// </summary>
        private static Hashtable _htJobIDs;
        private static PackageCreationMode _PackageCreationMode;

        public delegate void MessageReceivedHandler(String sMsg);
        /// <summary>
        /// Each raise checks for null first, so with no handler attached nothing is sent; a
        /// successful package ends with DONE: followed by the zip path.
        /// </summary>
        public static event MessageReceivedHandler MessageReceived;

        #endregion
        #region PROPERTIES

        public static Settings Settings
        {
            get { return _oSettings; }
            set { _oSettings = value; }
        }
        public static Hashtable JobIDs
        {
            get { return _htJobIDs; }
            set { _htJobIDs = value; }
        }
        public static PackageCreationMode PackageCreationMode
        {
            get { return _PackageCreationMode; }
            set { _PackageCreationMode = value; }
        }
        #endregion
        #region METHODS
        
        /// <summary>
        ///     Generate the package to be submitted for troubleshooting.
        /// 1.It has ability to collect multiple job id's
        /// 2.Collects RetinaJob, RTD and ScanRequest for each of the input job id
        /// 3.Accepts htJobIDs, where Key is the Job ID and Value is the Group ID
        /// </summary>
        public static bool CreatePackage(Settings oSettings, Hashtable htJobIDs)
        {
            // Any exception a collector does not catch ends the whole loop here, logged and
            // returned as false; jobs already zipped keep their archives.
            try
            {
                _oSettings = oSettings;
                // The log path is plain concatenation, so LogsFolder must end with a separator;
                // this sets the file every FileManager.WriteLog call below appends to.
                FileManager.SetLogFile(_oSettings.LogsFolder + "SupportTool.txt");
                FileManager.CreateDirectory(_oSettings.OutputTempFolder);
                // Each key is cast to string, so a non-string key throws InvalidCastException, and
                // a null group value throws on ToString; both are caught below.
                foreach (string sJobID in htJobIDs.Keys)
                {
                    string sJobID1 = sJobID;
                    string sGroupID = htJobIDs[sJobID].ToString();
                    // An ID without the job suffix gets it appended, so an ID with and without the
                    // suffix stage to the same folder; the original key still names the zip.
                    if (sJobID1.IndexOf("_RetinaJob") < 0)
                        sJobID1 += "_RetinaJob";

                    // OutputTempFolder must end with a separator for this to be a subfolder rather
                    // than a sibling name.
                    string sDestFolder = _oSettings.OutputTempFolder + sJobID1;
                    FileManager.CreateDirectory(sDestFolder);
                    // GetJobInfo returns an empty table when the job XML is missing or unreadable;
                    // the date-filtered collectors then fail on their casts, log and skip, while
                    // the fixed-name collectors still run.
                    Hashtable ht = GetJobInfo(sJobID1, sGroupID);

                    // Sent whether or not IncludeConfigFiles is set.
                    if (MessageReceived != null)
                        MessageReceived("Collecting Configuration files...");
                    if (oSettings.IncludeConfigFiles)
                        MoveConfigFiles(sDestFolder);

                    if (oSettings.IncludeQueueFile)
                        MoveQueueFile(sDestFolder);

                    if (oSettings.IncludeScheduleFile)
                        MoveScheduleFile(sDestFolder);

                    if (oSettings.IncludeREMFile)
                        MoveREMFile(sDestFolder);

                    if (oSettings.IncludeJobStatusFile)
                        MoveJobStatusFile(sDestFolder);

                    if (oSettings.IncludeRetBrainFile)
                        MoveRetBrainFile(sDestFolder);

                    if (oSettings.IncludeRTDFile)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Job files...");
                        MoveRTDfile(ht, sDestFolder);
                    }

                    if (_oSettings.IncludeJobFiles)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Job files...");
                        MoveJobFiles(ht, sDestFolder);
                    }

                    if (_oSettings.IncludeEngineLogs)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Log files...");
                        MoveEngineLogFiles(ht, sDestFolder);
                    }
                    if (_oSettings.IncludeDumps)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Dump files...");
                        MoveDumpFiles(ht, sDestFolder);
                    }
                    if (_oSettings.IncludeRegistryKeys)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Registry Entries...");
                        MoveRegistryKeys(sDestFolder);
                    }
                    if (MessageReceived != null)
                        MessageReceived("Compressing Data...");

                    // The zip is named from the original key, not the suffixed ID: key 42 stages
                    // into OutputTempFolder plus 42 with the suffix, and zips to OutputTempFolder
                    // plus 42.zip. A failed zip returns false at once, skipping cleanup and all
                    // remaining jobs.
                    if (!ZipPackage(sDestFolder, sJobID))
                        return false;

                    if (MessageReceived != null)
                        MessageReceived("Cleaning Up...");

                    // The staging folder is removed only after zipping; if ZipPackage fails, it is
                    // kept and the method returns false.
                    Directory.Delete(sDestFolder, true);

                    if (MessageReceived != null)
                        MessageReceived("Process Completed.");
                    // The DONE path is built the same way ZipPackage builds its target, so
                    // listeners get the actual archive location.
                    if (MessageReceived != null)
                        MessageReceived("DONE:" + _oSettings.OutputTempFolder + sJobID + ".zip");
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
        /// Runs the same per-job pipeline as CreatePackage(Settings, Hashtable) but takes both
        /// inputs from the static Settings and JobIDs properties, which must be assigned first; a
        /// null in either throws inside the try and returns false.
        /// </summary>
        public static bool CreatePackageForSingleJob()
        {
            try
            {
                // Resets the log file on each run, so changing LogsFolder between runs redirects
                // the log.
                FileManager.SetLogFile(_oSettings.LogsFolder + "SupportTool.txt");
                FileManager.CreateDirectory(_oSettings.OutputTempFolder);
                foreach (string sJobID in _htJobIDs.Keys)
                {
                    string sJobID1 = sJobID;
                    string sGroupID = _htJobIDs[sJobID].ToString();
                    if (sJobID1.IndexOf("_RetinaJob") < 0)
                        sJobID1 += "_RetinaJob";

                    string sDestFolder = _oSettings.OutputTempFolder + sJobID1;
                    FileManager.CreateDirectory(sDestFolder);
                    Hashtable ht = GetJobInfo(sJobID1, sGroupID);

                    if (MessageReceived != null)
                        MessageReceived("Collecting Configuration files...");
                    
                    if (_oSettings.IncludeConfigFiles)
                        MoveConfigFiles(sDestFolder);

                    if (_oSettings.IncludeQueueFile)
                        MoveQueueFile(sDestFolder);

                    if (_oSettings.IncludeScheduleFile)
                        MoveScheduleFile(sDestFolder);

                    if (_oSettings.IncludeREMFile)
                        MoveREMFile(sDestFolder);

                    if (_oSettings.IncludeJobStatusFile)
                        MoveJobStatusFile(sDestFolder);

                    if (_oSettings.IncludeRetBrainFile)
                        MoveRetBrainFile(sDestFolder);

                    if (_oSettings.IncludeRTDFile)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Job files...");
                        MoveRTDfile(ht, sDestFolder);
                    }

                    if (_oSettings.IncludeJobFiles)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Job files...");
                        MoveJobFiles(ht, sDestFolder);
                    }

                    if (_oSettings.IncludeEngineLogs)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Log files...");
                        MoveEngineLogFiles(ht, sDestFolder);
                    }
                    if (_oSettings.IncludeDumps)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Dump files...");
                        MoveDumpFiles(ht, sDestFolder);
                    }
                    if (_oSettings.IncludeRegistryKeys)
                    {
                        if (MessageReceived != null)
                            MessageReceived("Collecting Registry Entries...");
                        MoveRegistryKeys(sDestFolder);
                    }
                    if (MessageReceived != null)
                        MessageReceived("Compressing Data...");

                    // As in the other per-job overload, a zip failure stops the loop and leaves
                    // the staging folder in place.
                    if (!ZipPackage(sDestFolder, sJobID))
                        return false;

                    if (MessageReceived != null)
                        MessageReceived("Cleaning Up...");

                    // Directory.Delete with recursion throws on read-only files, unlike
                    // FileManager.DeleteFolder, and that exception is caught below as a package
                    // failure even though the zip already exists.
                    Directory.Delete(sDestFolder, true);

                    if (MessageReceived != null)
                        MessageReceived("Process Completed.");
                    if (MessageReceived != null)
                        MessageReceived("DONE:" + _oSettings.OutputTempFolder + sJobID + ".zip");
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
        /// This method takes a settings object and creates a complete package with placing all the specified/selected
        /// files as per the settings provided in the settngs object.
        /// Caller can pass the same settings object again and again to keep creating Package
        /// Or the caller can ammend the settings object and pass again to create a new package with 
        /// ammended settings
        /// </summary>
        public static bool CreatePackage(Settings oSettings)
        {
            // Builds one package from everything in the configured folders, not filtered by job or
            // date. It does not call SetLogFile, so failures are logged to whichever file an
            // earlier call set.
            try
            {
                _oSettings = oSettings;
                if (MessageReceived != null)
                    MessageReceived("Start Processing...");
                FileManager.CreateDirectory(_oSettings.OutputTempFolder);
                // The same name serves as the staging folder and, through ZipPackage, as the
                // archive name under OutputTempFolder.
                String sDestFolderName = "CompletePackage";
                String sDestFolder = _oSettings.OutputTempFolder + sDestFolderName;
                FileManager.CreateDirectory(sDestFolder);

                if (MessageReceived != null)
                    MessageReceived("Collecting Configuration files...");

                if (_oSettings.IncludeScheduleFile)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting Schedule file...");
                    MoveScheduleFile(sDestFolder);
                }
                if (_oSettings.IncludeJobStatusFile)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting Job Status file...");
                    MoveJobStatusFile(sDestFolder);
                }
                if (_oSettings.IncludeQueueFile)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting Queue file...");
                    MoveQueueFile(sDestFolder);
                }
                if (_oSettings.IncludeConfigFiles)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting Configuration files...");
                    MoveConfigFiles(sDestFolder);
                }
                if (_oSettings.IncludeEngineLogs)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting Log files...");
                    // Log and exception folders are copied whole with *.*, unlike the per-job
                    // path, which keeps only files created on the job's start or end date.
                    MoveAllFiles(_oSettings.LogsFolder, sDestFolder + @"\Logs", "*.*");
                }
                if (_oSettings.IncludeDumps)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting Exceptions files...");
                    MoveAllFiles(_oSettings.LogsFolder + @"\Exceptions", sDestFolder + @"\Logs\Exceptions", "*.*");
                }
                if (_oSettings.IncludeJobFiles)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting Job files...");
                    // Jobs and scan requests land in the same Scans subfolders that MoveJobFiles
                    // uses, so both package kinds share one layout.
                    MoveAllFiles(_oSettings.JobsFolder, sDestFolder + @"\Scans\Jobs", "*.xml");
                    MoveAllFiles(_oSettings.ScanRequestFolder, sDestFolder + @"\Scans\ScanRequests", "*.xml");

                }
                if (_oSettings.IncludeRTDFile)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting RTD files...");
                    // Every .rtd file in ScanFolder is taken, where the per-job path takes only
                    // the one named by the job XML.
                    MoveAllFiles(_oSettings.ScanFolder, sDestFolder + @"\Scans", "*.rtd");
                }

                if (_oSettings.IncludeRetBrainFile)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting Retina Archive files...");
                    // All .mdb files in RootFolder go to the package root, which includes the
                    // single file MoveRetBrainFile copies.
                    MoveAllFiles(_oSettings.RootFolder, sDestFolder, "*.mdb");
                }

                if (_oSettings.IncludeREMFile)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting REM Status File...");
                    MoveREMFile(sDestFolder);
                }

                if (_oSettings.IncludeRegistryKeys)
                {
                    if (MessageReceived != null)
                        MessageReceived("Collecting Registry Entries...");
                    MoveRegistryKeys(sDestFolder);
                }
                if (MessageReceived != null)
                    MessageReceived("Compressing Data...");

                if (!ZipPackage(sDestFolder, sDestFolderName))
                    return false;

                if (MessageReceived != null)
                    MessageReceived("Cleaning Up...");

                // FileManager.DeleteFolder clears read-only attributes before deleting and logs
                // rather than throws, so a cleanup failure here still ends with true and the DONE
                // message.
                FileManager.DeleteFolder(sDestFolder); 

                if (MessageReceived != null)
                    MessageReceived("Process Completed.");
            	// sDestFolder plus .zip equals the path ZipPackage wrote, since both start from
            	// OutputTempFolder plus CompletePackage.
            	if (MessageReceived != null)
	                MessageReceived("DONE:" + sDestFolder + ".zip");
            }
            catch (Exception e)
            {
                FileManager.WriteLog("PackageManager: " + e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// This method is same as the public method CreatePackage(oSettings);
        /// The only difference being, the settings currently held by the Settings property are used.
        /// </summary>

        public static bool CreatePackage()
        {
            // Passing the held settings back reassigns _oSettings to itself; if none were set, the
            // overload throws inside its try and returns false.
            return CreatePackage(_oSettings);
        }
        /// <summary>
        /// Compresses the given folder into a zip file named after the given ID in the output temp folder
        /// </summary>
        public static bool ZipPackage(String sDestFolder, String sID)
        {
            try
            {
                // Example: sID 42 gives OutputTempFolder followed by 42.zip. Any exception from
                // ZipManager.ZipFolder, or a null _oSettings, is logged and reported as false.
                String sDestFullFileName = _oSettings.OutputTempFolder + sID + ".zip";
                ZipManager.ZipFolder(sDestFolder, sDestFullFileName);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("ZipPackage: " + ex.Message);    
            }
            return false;
        }

        /// <summary>
        /// Copies, not moves, the top-level files of sSourceFolder matching sFilter; subfolders are
        /// not visited. The destination is created even when the source is missing, so the package
        /// still gets the empty folder. Per-file failures are logged by FileManager.CopyFile and
        /// neither stop the loop nor change the result.
        /// </summary>
        private static bool MoveAllFiles(String sSourceFolder, String sDestFolder, String sFilter)
        {
            try
            {
                FileManager.CreateDirectory(sDestFolder);
                if (Directory.Exists(sSourceFolder))
                {
                    // A three-letter extension pattern such as *.xml also matches longer
                    // extensions that begin with it, as Directory.GetFiles defines matching.
                    foreach (String sSourceFullFileName in Directory.GetFiles(sSourceFolder, sFilter))
                        FileManager.CopyFile(sSourceFullFileName, sDestFolder);
                }
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveAllFiles: " + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Exports a fixed registry subtree to a .reg file in the staging root; anything the export
        /// throws is logged and yields false.
        /// </summary>
        private static bool MoveRegistryKeys(String sDestFolder)
        {
            try
            {
                RegistryManager.ExportRegistryKey(@"SOFTWARE\pelsaTro", sDestFolder + @"\pelsaTro_RegistryKeys.reg");
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveRegistryKeys: " + ex.Message);    
            }
            return false;
        }
        /// <summary>
        /// Copies exception files whose creation date equals the job's start or end date. Example:
        /// a job from 23:50 on day 1 to 00:20 on day 2 takes files created on either day, but for a
        /// job spanning days 1 to 3, files created only on day 2 are not taken.
        /// </summary>
        private static bool MoveDumpFiles(Hashtable htJobInfo, string sDestFolder)
        {
            try
            {
                String sSourceFolder = _oSettings.LogsFolder + @"\Exceptions";
                String sDestLogFolder = sDestFolder + @"\Logs\Exceptions";
                FileManager.CreateDirectory(sDestFolder + @"\Logs");
                FileManager.CreateDirectory(sDestLogFolder);
                // Unboxing a missing key throws, so without times from the database nothing is
                // copied and false is returned after logging.
                DateTime startDate = (DateTime)htJobInfo["StartTime"];
                DateTime endDate = (DateTime)htJobInfo["EndTime"];
                // A missing Exceptions folder makes GetFiles throw DirectoryNotFoundException,
                // handled the same way.
                string[] files = System.IO.Directory.GetFiles(sSourceFolder);
                for (int x = 0; x < files.Length; x++)
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(files[x]);
                    // Compares local creation time by date part only.
                    if (fileInfo.CreationTime.Date == startDate.Date
                       || fileInfo.CreationTime.Date == endDate.Date)
                    {
                        FileManager.CopyFile(files[x], sDestLogFolder);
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
        /*
        1. 	Configuration files: Copy the following files if they exist:
    a.	queue.xml
        */
        private static bool MoveQueueFile(String sDestFolder)
        {
            try
            {
                // FileManager.CopyFile catches its own errors and its result is discarded, so this
                // returns true even when queue.xml is absent; the catch here mostly guards against
                // a null _oSettings.
                FileManager.CopyFile(_oSettings.RootFolder+"queue.xml", sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveQueueFile: " + ex.Message);   
            }
            return false;
        }
        /*
         1. 	Configuration files: Copy the following files if they exist:
    a.	JobStatus.xml
        */
        private static bool MoveJobStatusFile(String sDestFolder)
        {
            try
            {
                // Same pattern as MoveQueueFile: true whether or not the file was found.
                FileManager.CopyFile(_oSettings.RootFolder + "JobStatus.xml", sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveJobStatusFile: " + ex.Message);   
            }
            return false;
        }
        /*
         1. 	Configuration files: Copy the following files if they exist:
    a.	RetBrain.mdb
        */
        private static bool MoveRetBrainFile(String sDestFolder)
        {
            try
            {
                FileManager.CopyFile(_oSettings.RootFolder + "RetBrain.mdb", sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveRetBrainFile: " + ex.Message); 
            }
            return false;
        }
        /*
         1. 	Configuration files: Copy the following files if they exist:
    a.	options.ini
    b.	AppSettings.xml
    c.	retconfig.xml
    d.	retinaconfig.xml
         */
        private static bool MoveConfigFiles(string sDestFolder)
        {
            try
            {
                // The four copies are independent: a missing file is logged by CopyFile and the
                // rest still run.
                FileManager.CopyFile(_oSettings.RootFolder+"options.ini", sDestFolder);
                FileManager.CopyFile(_oSettings.RootFolder + "AppSettings.xml", sDestFolder);
                FileManager.CopyFile(_oSettings.RootFolder + "retconfig.xml", sDestFolder);
                FileManager.CopyFile(_oSettings.RootFolder + "retinaconfig.xml", sDestFolder);

                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveConfigFiles: " + ex.Message);    
            }
            return false;
        }
        /*
         Schedule File: Copy the schedule.xml file if it exists.
         */
        private static bool MoveScheduleFile(string sDestFolder)
        {
            try
            {
                FileManager.CopyFile(_oSettings.RootFolder + "schedule.xml", sDestFolder);
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveScheduleFile: " + ex.Message);    
            }
            return false;
        }
        /*
         2.	REM File: Copy the remcp.xml file if it exists.
         */
        private static bool MoveREMFile(String sDestFolder)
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
        /// Collects the information for a job:
        /// a.	Job: the Xml file corresponding to the job xml (jobid_RetinaJob.xml)
        /// b.	ScanRequest: the Xml file corresponding to that scan request (_RetinaScanRequest.xml).
        /// c.	RTD: the corresponding RTD file (scan); this can be found in the database field of the job xml.
        /// </summary>
        private static Hashtable GetJobInfo(string sJobID, string sGroupID)
        {
            // Fills RTDFileName, DatabaseSource, DatabaseName, JobFileName and
            // ScanRequestFileName, plus StartTime and EndTime when the database lookup finds the
            // group; an empty table means the job XML was missing or could not be read.
            Hashtable ht = new Hashtable();
            string sDatabaseSource = "";
            string sDatabaseName = "";
            String sJobID1 = sJobID;
            // The scan-request name is built from the job ID, not from sGroupID: job ID 42 becomes
            // 42 with the scan-request suffix, and an ID already carrying the job suffix has it
            // stripped first; sGroupID is used only for the database query.
            String sGroupID1=sJobID;
            if (sJobID1.IndexOf("_RetinaJob") < 0)
                sJobID1 += "_RetinaJob";
        	sGroupID1 = sGroupID1.Replace("_RetinaJob","");
        	sGroupID1 += "_RetinaScanRequest";
            String sJobFileName = _oSettings.JobsFolder + sJobID1 + ".xml";
            String sScanRequestFileName = _oSettings.ScanRequestFolder + sGroupID1 + ".xml";
            
            // Checked before the try, so a missing job file returns an empty table without
            // logging.
            if (!File.Exists(sJobFileName))
            	return new Hashtable();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sJobFileName);
                // The element text gives the database name and its optional source attribute the
                // source; without the element both stay empty and the keys are still added.
                XmlNode db = doc.SelectSingleNode("retinajob/options/database");
                if (db != null)
                {
                    sDatabaseName = db.InnerText.Trim();
                    if (db.Attributes.GetNamedItem("source") != null)
                        sDatabaseSource = db.Attributes.GetNamedItem("source").Value.Trim();
                }
                // The RTD path is ScanFolder plus the database name plus .rtd, and this same path
                // is the file DatabaseManager opens for the times.
                ht.Add("RTDFileName", _oSettings.ScanFolder + sDatabaseName+".rtd");
                ht.Add("DatabaseSource", sDatabaseSource);
                ht.Add("DatabaseName", sDatabaseName);
                ht.Add("JobFileName", sJobFileName);
                ht.Add("ScanRequestFileName", sScanRequestFileName);
                // Adds StartTime and EndTime only when a row exists and swallows its own errors,
                // so a missing RTD file still returns the table, just without times.
                DatabaseManager.GetStartEndTime((String)ht["RTDFileName"], sGroupID, ht);
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("GetJobInfo: " + ex.Message);
                return new Hashtable();
            }
            return ht;
        }
        /*
         a.	Copy all log files that were created on the Start or End date of that job.
         */
        private static bool MoveEngineLogFiles(Hashtable ht, string sDestFolder)
        {
            // Same date rule as MoveDumpFiles, but over the top-level files of LogsFolder into a
            // Logs subfolder; an absent StartTime or EndTime makes the cast throw, which is logged
            // and returns false.
            try
            {
                String sDestLogFolder = sDestFolder + @"\Logs";
                FileManager.CreateDirectory(sDestLogFolder);
                DateTime startDate = (DateTime)ht["StartTime"];
                DateTime endDate = (DateTime)ht["EndTime"];
                string[] files = System.IO.Directory.GetFiles(_oSettings.LogsFolder);
                for (int x = 0; x < files.Length; x++)
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(files[x]);
                    if (fileInfo.CreationTime.Date == startDate.Date
                       || fileInfo.CreationTime.Date == endDate.Date)
                        FileManager.CopyFile(files[x], sDestLogFolder);
                }
                return true;
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveEngineLogFiles: " + ex.Message);
            }
            return false;
        }
        /*
        RTD: Copy the corresponding RTD file (scan); this can be found in the database field corresponding to the jobxml.
        */
        private static bool MoveRTDfile(Hashtable htJobInfo, string sDestFolder)
        {
            try
            {
                String sDestFolderScans = sDestFolder + @"\Scans";
                if (!Directory.Exists(sDestFolderScans))
                    Directory.CreateDirectory(sDestFolderScans);
                // With an empty job info table there is no RTDFileName, so this returns false
                // without copying; when the key is present, true is returned whatever CopyFile
                // reports.
                if (htJobInfo.Contains("RTDFileName"))
                {
                    string sRTDfileName = htJobInfo["RTDFileName"].ToString();
                    FileManager.CopyFile(sRTDfileName, sDestFolderScans);
                    return true;
                }
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveRTDfile: " + ex.Message);
            }
            return false;
        }
        /*
        Job: Copy the Xml file corresponding to the job xml (jobid_RetinaJob.xml)
    b.	ScanRequest: Copy the Xml file corresponding to that scan request (_RetinaScanRequest.xml).
        */

        private static bool MoveJobFiles(Hashtable htJobInfo, string sDestFolder)
        {
            try
            {
                String sDestFolderScans = sDestFolder + @"\Scans";
                String sDestFolderJobs = sDestFolder + @"\Scans\Jobs";
                String sDestFolderScanRequests = sDestFolder + @"\Scans\ScanRequests";
                // All three folders are created even when the table is empty, so a failed
                // GetJobInfo still leaves an empty Scans tree in the package.
                FileManager.CreateDirectory(sDestFolderScans);
                FileManager.CreateDirectory(sDestFolderJobs);
                FileManager.CreateDirectory(sDestFolderScanRequests);
                // Each file is copied only if its key exists; the scan-request file uses the name
                // GetJobInfo built, and a missing file is just logged by CopyFile.
                if (htJobInfo.Contains("JobFileName"))
                {
                    string sJobFileName = htJobInfo["JobFileName"].ToString();
                    FileManager.CopyFile(sJobFileName, sDestFolderJobs);
                }

                if (htJobInfo.Contains("ScanRequestFileName"))
                {
                    string sScanRequestFileName = htJobInfo["ScanRequestFileName"].ToString();
                    FileManager.CopyFile(sScanRequestFileName, sDestFolderScanRequests);
                }
            }
            catch (Exception ex)
            {
                FileManager.WriteLog("MoveJobFiles: " + ex.Message);
                return false;
            }
            return true;
        }
        #endregion
    }
}
