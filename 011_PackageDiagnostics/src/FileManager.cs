/*
 * Static helpers for the file system: writing text and byte files, reading a whole file into
 * memory, copying, moving and deleting files and folder trees, and creating directories. One
 * shared log path, set through SetLogFile, receives the error messages that the other helpers send
 * to WriteLog from their catch blocks, and WriteLog creates that file on first use. Most helpers
 * catch their own exceptions and signal failure by returning false, null or an empty folder path,
 * so callers must check results. WriteToFile instead lets I/O errors reach the caller. SetLogFile
 * should run before any helper that can fail, because WriteLog writes to whatever path is stored
 * at that moment.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections;

namespace PackageDiagnostics
{
    /// <summary>
    /// Holds no instance state: every member is static and internal, so all callers in the assembly
    /// share the one log path.
    /// </summary>
    class FileManager
    {
        #region File Handling

        /// <summary>
        /// This function writes string data to files
        /// </summary>
        /// <param name="sFileName">FileName</param>
        /// <param name="sData">Data</param>
        /// <returns></returns>
        static internal bool WriteToFile(string sFileName, string sData)
        {
            // StreamWriter creates the file or overwrites it, and nothing here catches exceptions,
            // so a missing folder or a locked file reaches the caller as an exception.
            TextWriter Txt_Out = new StreamWriter(sFileName);
            Txt_Out.Write(sData);
            Txt_Out.Close();
            // Reaching this line means the write succeeded; failure shows only as an exception.
            return true;      
        }

        /// <summary>
        /// Path used by every WriteLog call in the process; while it is null, WriteLog's
        /// File.Create throws, the error goes to Trace, and the result is false.
        /// </summary>
        static internal String _sLogFile = null;

        /// <summary>
        /// This function intializes the log file
        /// </summary>
        /// <param name="sFileName">Log file name</param>
        static internal void SetLogFile(String sFileName)
        {
            // Only stores the path; the file itself is created lazily by the next WriteLog.
            _sLogFile = sFileName;
        }

        /// <summary>
        /// This function appends log messages to be logged in file
        /// You can always call FileManager.SetLogFile(sFileName) to switch between files.
        /// </summary>
        /// <param name="sMsg">Message that needs to logged</param>
        /// <returns></returns>
        static internal bool WriteLog(String sMsg)
        {
            // When the log is absent, an empty file is created first. An invalid path or a missing
            // parent folder makes File.Create throw, which is reported to trace listeners and ends
            // the call with false.
            if (!File.Exists(_sLogFile))
                try
                {
                    FileStream aFileStream = File.Create(_sLogFile);
                    aFileStream.Close();
                }
                catch (Exception f)
                {
                    Trace.WriteLine("WriteLog: err - Accessing/Creating File: " + _sLogFile + " - " + f.Message);
                    return false;
                }
            StreamWriter aStreamWriter;
            try
            {
                // AppendText opens at the end of the file, so each message becomes one new line.
                // The writer is flushed and closed on every call, so no handle stays open between
                // messages.
                aStreamWriter = File.AppendText(_sLogFile);

                aStreamWriter.WriteLine(sMsg);
                aStreamWriter.Flush();
                aStreamWriter.Close();
            }
            catch (Exception f)
            {
                Trace.WriteLine("WriteLog: err - Updating File: " + _sLogFile + " - " + f.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ensures the base folder exists, then creates a uniquely named subfolder and hands its
        /// path back through sFolder, normally with a trailing backslash. When creation fails,
        /// sFolder ends up empty and the error is logged. The return value is an empty string on
        /// every path, so callers must read sFolder.
        /// </summary>
        static internal string CreateTempFolder(string _sRemHardwareTempFolder, ref string sFolder)
        {
            string sTempFolder = "";
            string sTempPath = "";
            string sTempFolderName = "";
            try
            {
                sTempFolder = _sRemHardwareTempFolder;
                if (!Directory.Exists(sTempFolder))
                {
                    Directory.CreateDirectory(sTempFolder);
                }

                // The N format gives 32 hex digits without hyphens, so every call gets a fresh
                // name with no characters that need escaping.
                sTempFolderName = "pelsatro_" + Guid.NewGuid().ToString("N");

                sTempPath = Path.Combine(sTempFolder, sTempFolderName); 

                if (!Directory.Exists(sTempPath))
                {
                    try
                    {
                        Directory.CreateDirectory(sTempPath);

                        // The trailing separator lets callers append file names by plain
                        // concatenation; it is added only when this call created the folder.
                        if (!sTempPath.EndsWith(@"\"))
                            sTempPath += @"\";
                    }
                    catch (Exception exp)
                    {
                        sFolder = "";
                        sTempPath = "";
                        WriteLog("CreateTempFolder: err - " + exp.Message);
                    }

                }
                sFolder = sTempPath;
            }
            catch (Exception exp)
            {
                sFolder = "";
                WriteLog("CreateTempFolder: err - " + exp.Message);
            }

            // Covers the outer catch path as well: sTempPath is still empty there when the failure
            // came before the name was built.
            sFolder = sTempPath;
            return "";      
        }

        /// <summary>
        /// Walks the tree breadth first and collects every file. It clears the read-only flag on
        /// each file before deleting it, then removes the emptied tree recursively. Any exception,
        /// including a missing sPath at GetDirectories, is logged and gives false.
        /// </summary>
        static internal bool DeleteFolder(string sPath)
        {
            try
            {
                ArrayList FldrsToCheck = new ArrayList();
                ArrayList FileList = new ArrayList();
                System.IO.DirectoryInfo RemDIF = new DirectoryInfo(sPath);
                int j = 0;
                FldrsToCheck.Add(RemDIF);
                // FldrsToCheck acts as a growing queue: the loop rereads Count on each pass, so
                // subfolders added during the walk are visited too.
                for (; j < FldrsToCheck.Count; j++)
                {
                    DirectoryInfo Dif = (DirectoryInfo)FldrsToCheck[j];
                    foreach (DirectoryInfo dir in Dif.GetDirectories("*"))
                        FldrsToCheck.Add(dir);
                    foreach (FileInfo file in Dif.GetFiles("*"))
                        FileList.Add(file);
                }
                foreach (FileInfo file in FileList)
                {
                    if (file.Exists)
                    {
                        //Modified to handle Readonly Files
                        if (((file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
                        {
                            // Replacing all attributes with Archive drops ReadOnly, which would
                            // otherwise make File.Delete refuse the file.
                            File.SetAttributes(file.FullName, FileAttributes.Archive);
                        }
                        if (((File.GetAttributes(file.FullName)) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            File.SetAttributes(file.FullName, FileAttributes.ReadOnly);
                        }

                        File.Delete(file.FullName);

                    }

                }
                // The recursive delete removes the remaining folder structure; the subfolders
                // collected above are not deleted one by one.
                Directory.Delete(sPath, true);
            }
            catch (Exception fe)
            {
                WriteLog("delete folder - failed : " + fe.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Recursive copy: this level's files go first, then each subfolder goes into a same-named
        /// subfolder of sDestPath. File.Copy without overwrite throws when a destination file
        /// exists, which aborts this level with false. A failing nested call does not stop its
        /// siblings; it only clears bCopied, so the overall result becomes false.
        /// </summary>
        static internal bool CopyFolder(string sSourcePath, string sDestPath)
        {
            bool bCopied = true;
            try
            {
                if (!Directory.Exists(sDestPath))
                {
                    Directory.CreateDirectory(sDestPath);
                }

                string[] asFiles = Directory.GetFiles(sSourcePath);
                foreach (string sFile in asFiles)
                {
                    string sName = Path.GetFileName(sFile);
                    string sDest = Path.Combine(sDestPath, sName);
                    File.Copy(sFile, sDest);
                }

                string[] asFolders = Directory.GetDirectories(sSourcePath);
                foreach (string sFolder in asFolders)
                {
                    string sName = Path.GetFileName(sFolder);
                    string sDest = Path.Combine(sDestPath, sName);
                    if (!CopyFolder(sFolder, sDest))
                        bCopied = false;
                }
            }
            catch (Exception fe)
            {
                WriteLog("Copy folder - failed : " + fe.Message);
                return false;
            }
            return bCopied;
        }

        /// <summary>
        /// Clears a read-only flag by replacing all attributes with Archive, then deletes. A
        /// missing file makes GetAttributes throw, so the result is a log entry and false rather
        /// than the silent success File.Delete alone would give.
        /// </summary>
        static internal bool DeleteFile(string sFileName)
        {
            try
            {
                //Modified to handle Readonly Files
                if (((File.GetAttributes(sFileName)) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(sFileName, FileAttributes.Archive);
                }
                File.Delete(sFileName);
            }
            catch (Exception ex)
            {
                WriteLog("DeleteFile: err - " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the file into sDestFolder under the same name. Any file already there is deleted
        /// first, because File.Move does not overwrite. The result of DeleteFile is ignored, so a
        /// failed delete surfaces as a Move exception and a false return.
        /// </summary>
        static internal bool MoveFile(string sSourceFullFileName, string sDestFolder)
        {
            try
            {
                string sFileName = Path.GetFileName(sSourceFullFileName);
                string sDestFullFileName = Path.Combine(sDestFolder, sFileName);
                
                if(File.Exists(sDestFullFileName))
                    DeleteFile(sDestFullFileName);

                File.Move(sSourceFullFileName, sDestFullFileName);
                
            }
            catch (Exception ex)
            {
                WriteLog("MoveFile - error : " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies into sDestFolder under the same name, removing an existing target first so
        /// File.Copy never meets a clash. Errors, such as a missing source, are logged and give
        /// false.
        /// </summary>
        static internal bool CopyFile(string sSourceFullFileName, string sDestFolder)
        {
            try
            {
                string sFileName = Path.GetFileName(sSourceFullFileName);
                string sDestFullFileName = Path.Combine(sDestFolder, sFileName);

                if(File.Exists(sDestFullFileName))
                    DeleteFile(sDestFullFileName);

                File.Copy(sSourceFullFileName, sDestFullFileName);

            }
            catch (Exception ex)
            {
                WriteLog("CopyFile - error : " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the whole file into one array sized from FileInfo.Length. When the file is missing
        /// or unreadable, the error is logged and the result is null.
        /// </summary>
        static internal Byte[] LoadFile(string sSourceFullFileName)
        {
            byte[] buffer = null;
            FileStream fileStream = null;
            BinaryReader binaryReader = null;

            try
            {
                FileInfo oFileInfo = new FileInfo(sSourceFullFileName);
                Int64 iFileLen = oFileInfo.Length;

                fileStream = new FileStream(sSourceFullFileName, FileMode.Open, FileAccess.Read);
                binaryReader = new BinaryReader(fileStream);
                buffer = binaryReader.ReadBytes((Int32)iFileLen);
                binaryReader.Close();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                WriteLog("LoadFile - err = " + ex.Message);
                return null;
            }
            finally
            {
                // The finally block closes the reader and stream when an exception skipped the
                // closes above.
                if (binaryReader != null)
                    binaryReader.Close();
                if (fileStream != null)
                    fileStream.Close();
            }
            return buffer;
        }

        static internal bool SaveBinaryFile(string sDestFullFileName, Byte[] arrData)
        {
            FileStream fileStream = null;
            BinaryWriter binaryWriter = null;

            try
            {
                // FileMode.CreateNew throws when the file already exists, so this never
                // overwrites. That case, and a null arrData, end as a logged false.
                fileStream = new FileStream(sDestFullFileName, FileMode.CreateNew, FileAccess.Write);
                binaryWriter = new BinaryWriter(fileStream);
                binaryWriter.Write(arrData, 0, arrData.Length);
                binaryWriter.Close();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                WriteLog("SaveBinaryFile - err = " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// This function creates a new directory without overwriting existing one.
        /// </summary>
        /// <param name="sDirName">directory name with full path</param>
        /// <returns></returns>
        static internal bool CreateDirectory(String sDirName)
        {
            try
            {
                // An existing directory is left untouched and counts as success;
                // Directory.CreateDirectory also builds any missing parent folders.
                if (!Directory.Exists(sDirName))
                {
                    Directory.CreateDirectory(sDirName);
                }
            }
            catch (Exception f)
            {
                WriteLog("CreateDirectory: " + f.Message);
                return false;
            }

            return true;
        }
        #endregion
    }
}
