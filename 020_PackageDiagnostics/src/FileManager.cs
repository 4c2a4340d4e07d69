using System;
using System.IO;
using System.Diagnostics;
using System.Collections;


namespace PackageDiagnostics
{
    /// <summary>
    /// Static file helpers shared by the packaging code; every logging call writes to the single
    /// file set through SetLogFile.
    /// </summary>
    class FileManager
    {
        #region FIELDS


        /// <summary>
        /// Shared by every caller in the process, so the last SetLogFile call wins.
        /// </summary>
        internal static String _sLogFile;

        #endregion        

        #region METHODS

        /// <summary>
        /// Overwrites any existing file; an exception from the writer propagates to the caller
        /// rather than returning false.
        /// </summary>
        internal static bool WriteToFile(string sFileName, string sData)
        {
            TextWriter outFile = new StreamWriter(sFileName);
            outFile.Write(sData);
            outFile.Close();
            return true;
        }

        internal static void SetLogFile(string sFileName)
        {
            _sLogFile = sFileName;
        }

        /// <summary>
        /// Returns false rather than throwing, so logging failures never interrupt packaging; the
        /// reason goes to Trace instead.
        /// </summary>
        internal static bool WriteLog(string sMsg)
        {
            // The file is created first so a failure to create it can be reported separately from
            // a failure to append.
            if (!File.Exists(_sLogFile))
                try
                {
                    FileStream fileStream = File.Create(_sLogFile);
                    fileStream.Close();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("WriteLog: err - Accessing/Creating File: " + _sLogFile + " - " + ex.Message);
                    return false;
                }
            
        	StreamWriter fs = null;
            try
            {
                fs = File.AppendText(_sLogFile);
                fs.WriteLine(sMsg);
                fs.Flush();
                fs.Close();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("WriteLog: err - Updating File: " + _sLogFile + " - " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The new folder path comes back through sFolder with a trailing backslash; the return
        /// value is always an empty string.
        /// </summary>
        internal static String CreateTempFolder(string _sRemHardwareTempFolder, ref String sFolder)
        {
            string sTempPath = "";
        	string sFullPath = "";
        	string sTempFolder = "";
            try
            {
                sTempPath = _sRemHardwareTempFolder;
                if (!Directory.Exists(sTempPath))
                    Directory.CreateDirectory(sTempPath);
                if (!sTempPath.EndsWith(@"\"))
                    sTempPath += @"\";
                
                // A GUID in "N" format gives 32 hex digits with no dashes, so each call gets a
                // distinct folder name.
                sTempFolder = "pelsatro_" + Guid.NewGuid().ToString("N");                
                sFullPath = sTempPath+sTempFolder;
                if (!Directory.Exists(sFullPath))
                {
                    try{
                        Directory.CreateDirectory(sFullPath);
                        if (!sFullPath.EndsWith(@"\"))
                            sFullPath += @"\";
                    }catch(Exception ex){
                        sFolder = "";
                        sFullPath = "";
                        WriteLog("CreateTempFolder: err - " + ex.Message);
                    }
                    
                }
                // sFolder is assigned again after the try, so it ends up as the computed path, or
                // empty when a catch cleared it.
                sFolder = sFullPath;
            }
            catch (Exception ex)
            {
                sFolder = "";
                sFullPath = "";
                WriteLog("CreateTempFolder: err - " + ex.Message);
            }
            sFolder = sFullPath;
            return "";
        }
        //–	On Success, the method should return true.
        //-	On Error, the method should return false.
        //-	On Error, the method should log a meaningful message to the application log.
        internal static bool DeleteFolder(string sPath)
        {
            try
            {
                ArrayList filesArray = new ArrayList();
                ArrayList oFiles = new ArrayList();

                DirectoryInfo sourceDir = new DirectoryInfo(sPath);
                int x = 0;
                ArrayList al = new ArrayList();
                filesArray.Add(sourceDir);
                // Breadth-first walk: filesArray grows while it is iterated, so x reaches
                // subfolders added during earlier passes.
                for (; x < filesArray.Count; x++)
                {
                    DirectoryInfo di = (DirectoryInfo)filesArray[x];
                    foreach (DirectoryInfo fi in di.GetDirectories("*"))
                        filesArray.Add(fi);

                    foreach (FileInfo fi in di.GetFiles("*"))
                        oFiles.Add(fi);
                }

                //Delete files
                foreach (FileInfo fi in oFiles)
                {
                    if (fi.Exists)
                    {
                        // Read-only files cannot be deleted; setting the attributes to Archive
                        // replaces the whole set and so clears ReadOnly.
                        if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            File.SetAttributes(fi.FullName, FileAttributes.Archive);
                        if ((File.GetAttributes(fi.FullName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            File.SetAttributes(fi.FullName, FileAttributes.ReadOnly);
                        File.Delete(fi.FullName);
                    }
                }

                // Removes the now empty subfolders and anything added since the walk.
                Directory.Delete(sPath, true);
            }
            catch (Exception ex)
            {
                WriteLog("delete folder - failed : " + ex.Message);
                return false;
            }
            return true;
        }
        //–	On Success, the method should return true.
        //-	On Error, the method should return false.
        //-	On Error, the method should log a meaningful message to the application log.
        internal static bool CopyFolder(string sSourcePath, string sDestPath)
        {
            try
            {
                ArrayList filesArray = new ArrayList();
                ArrayList oFiles = new ArrayList();

                DirectoryInfo sourceDir = new DirectoryInfo(sSourcePath);
                DirectoryInfo destDir = new DirectoryInfo(sDestPath);
                int x = 0;
                ArrayList al = new ArrayList();
                filesArray.Add(sourceDir);
                // Same breadth-first walk as DeleteFolder, collecting every subfolder before any
                // is created at the destination.
                for (; x < filesArray.Count; x++)
                {
                    DirectoryInfo di = (DirectoryInfo)filesArray[x];
                    foreach (DirectoryInfo fi in di.GetDirectories("*"))
                        filesArray.Add(fi);

                    foreach (FileInfo fi in di.GetFiles("*"))
                        oFiles.Add(fi);
                }
                //Now move folders
                foreach (DirectoryInfo di in filesArray)
                {
                    if (di.Exists)
                    {
                        // Relative path = full path minus the source prefix; for the root itself
                        // this yields destDir plus a trailing backslash.
                        String sDestFile = destDir.FullName + @"\" + di.FullName.Remove(0, sourceDir.FullName.Length);
                        if (!Directory.Exists(sDestFile))
                            Directory.CreateDirectory(sDestFile);
                    }
                }

                // Copy files
                foreach (FileInfo fi in oFiles)
                {
                    if (fi.Exists)
                    {
                        String sDestFile = destDir.FullName + @"\" + fi.FullName.Remove(0, sourceDir.FullName.Length);
                        // Existing destination files are overwritten.
                        fi.CopyTo(sDestFile, true);
                    }
                }

            }
            catch (Exception ex)
            {
                WriteLog("Copy folder - failed : " + ex.Message);
                return false;
            }
            return true;
        }
        /*
        –	On Success, the method should return true.
        -	On Error, the method should return false.
        -	On Error, the method should log a meaningful message to the application log.
        */
        internal static bool DeleteFile(string sFileName)
        {
            try
            {
                // Cleared first because File.Delete fails on a read-only file.
                if ((File.GetAttributes(sFileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    File.SetAttributes(sFileName, FileAttributes.Archive);
                File.Delete(sFileName);
            }
            catch (Exception ex)
            {
                WriteLog("DeleteFile: err - " + ex.Message);
                return false;
            }
            return true;
        }
        /*
         –	On Success, the method should return true.
        -	On Error, the method should return false.
        -	On Error, the method should log a meaningful message to the application log.
        -	This method should not overwrite an existing file in the destination path. If it is the 
         case, the existing file in destination path should be deleted first.
        */
        internal static bool MoveFile(string sSourceFullFileName, string sDestFolder)
        {
            try
            {
                if (!sDestFolder.EndsWith(@"\"))
                    sDestFolder += @"\";
                String sFilename = Path.GetFileName(sSourceFullFileName);
                String sDestFullFileName = sDestFolder + sFilename;
                // The existing target is deleted first because File.Move does not overwrite; if
                // that delete fails, the move throws and false is returned.
                if (File.Exists(sDestFullFileName))
                    DeleteFile(sDestFullFileName);
                File.Move(sSourceFullFileName, sDestFullFileName);
            }
            catch (Exception e)
            {
                WriteLog("MoveFile - error : " + e.Message);
                return false;
            }
            return true;
        }
        /*
         -	On Success, the method should return true.
        -	On Error, the method should return false.
        -	On Error, the method should log a meaningful message to the application log.
        -	This method should not overwrite an existing file in the destination path. 
         If it is the case, the existing file in destination path should be deleted first.
        */
        internal static bool CopyFile(string sSourceFullFileName, string sDestFolder)
        {
            try
            {
                if (!sDestFolder.EndsWith(@"\"))
                    sDestFolder += @"\";
                String sFilename = Path.GetFileName(sSourceFullFileName);
                String sDestFullFileName = sDestFolder + sFilename;
                // File.Copy without the overwrite flag throws on an existing target, so the old
                // copy is removed first.
                if (File.Exists(sDestFullFileName))
                    DeleteFile(sDestFullFileName);
                File.Copy(sSourceFullFileName, sDestFullFileName);
            }
            catch (Exception e)
            {
                WriteLog("CopyFile - error : " + e.Message);
                return false;
            }
            return true;
        }
        /*
         -	On Success, the method should return an array of Bytes with the contents in the given file.
        -	On Error, the method should return null.
        -	On Error, the method should log a meaningful message to the application log.
        */
        internal static byte[] LoadFile(string sSourceFullFileName)
        {
            byte[] arrData = null;
        	FileStream stream = null;
        	BinaryReader reader = null;
            try
            {
                FileInfo fi = new FileInfo(sSourceFullFileName);
                long length = fi.Length;
                stream = new FileStream(sSourceFullFileName, FileMode.Open, FileAccess.Read);
                reader = new System.IO.BinaryReader(stream);
                // The length is cast to int, so this reads at most int.MaxValue bytes.
                arrData = reader.ReadBytes((int)length);
                reader.Close();
                stream.Close();
            }
            catch (Exception e)
            {
                WriteLog("LoadFile - err = " + e.Message);
                return null;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (stream != null)
                    stream.Close();
            }
            return arrData;
        }
        /*
         -	On Success, the method should return true. 
        -	On Error, the method should return false.
        -	On Error, the method should log a meaningful message to the application log.
        */
        internal static bool SaveBinaryFile(string sDestFullFileName, byte[] arrData)
        {
            FileStream fs = null;
        	BinaryWriter writer = null;
            try
            {
                // CreateNew fails if the file exists, so this never overwrites and returns false
                // in that case.
                fs = new System.IO.FileStream(sDestFullFileName, FileMode.CreateNew, FileAccess.Write);
                writer = new System.IO.BinaryWriter(fs);
                writer.Write(arrData, 0, arrData.Length); 
                writer.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                WriteLog("SaveBinaryFile - err = " + e.Message);
                return false;
            }
            return true;
        }
        internal static bool CreateDirectory(string sDirName)
        {
            try
            {
                if (!Directory.Exists(sDirName))
                    Directory.CreateDirectory(sDirName);
            }
            catch (Exception e)
            {
                WriteLog("CreateDirectory: " + e.Message);
                return false;
            }
            return true;
        }

        #endregion
    }
}
