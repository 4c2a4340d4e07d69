/*
 * Wraps SharpZipLib to build and unpack package archives. ZipFile stores a single file and
 * ZipFolder stores a whole folder tree. UnzipToTempSubDir extracts every entry under a destination
 * prefix and uses IsInsideFolder to skip entries whose resolved path would land outside the folder
 * holding that prefix. All three public methods return true whenever they finish; failures come
 * out as exceptions from the library or the file system.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

namespace PackageDiagnostics
{
    public enum PackageCreationMode
    {
        OneJob = 1,
        AllJobs = 2,
        GUI = 3
    }

    public class ZipManager
    {
        #region Constructor and destructor
        static ZipManager()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates sDestFullFileName holding only the source file, stored at the archive root. When
        /// both files share a folder, the archive is built in a temp subfolder and then moved into
        /// place, so it is not written into the folder being scanned.
        /// </summary>
        static public bool ZipFile(string sSourceFullFileName, string sDestFullFileName)
        {
            //Path de source et destfile peuvent etre differents
            //sourcepath doit etre aussi le path dans l'archive
            //dans ce cas on cree une temp file

            string sSourcePath = Path.GetDirectoryName(sSourceFullFileName);
            
            string sFileName = Path.GetFileName(sSourceFullFileName);

            string sDestPath = Path.GetDirectoryName(sDestFullFileName);

            if (sSourcePath == sDestPath)
            {
                //la dest file va avoir le meme nome que la src file
                //on stocke la source et on fait un move sur la fin
                string sDestFileName = Path.GetFileName(sDestFullFileName);

                //create temp directory
                string sTempDir = sSourcePath + "\\temp\\";

                string sTempDest = sTempDir + sDestFileName;

                Directory.CreateDirectory(sTempDir);

                //on cree un dir temp dans le sour path ok 

                //create zip
                FastZip fz = new FastZip();
                fz.CreateEmptyDirectories = true;
                // With recursion off and the file name as the filter, only that file is taken from
                // sSourcePath.
                fz.CreateZip(sTempDest, sSourcePath, false, sFileName);

                // File.Move throws if sDestFullFileName already exists; Directory.Delete needs the
                // temp folder to be empty, which it is after the move.
                File.Move(sTempDest, sDestFullFileName);

                Directory.Delete(sTempDir);
            }
            else
            {
                FastZip fz = new FastZip();
                fz.CreateEmptyDirectories = true;
                fz.CreateZip(sDestFullFileName, sSourcePath, false, sFileName);
            }
            return true;
        }

        static public bool ZipFolder(string sTempFolder, string sPackageFullFileName) 
        {
            FastZip fz = new FastZip();
            fz.CreateEmptyDirectories = true;
            // Recursive with an empty filter, so every file under sTempFolder is stored with a
            // path relative to it, and empty folders are kept as entries.
            fz.CreateZip(sPackageFullFileName, sTempFolder, true, "");

            return true;
        }

        /// <summary>
        /// sDestPath is used as a string prefix rather than a folder, because entry paths are
        /// appended to it directly.
        /// </summary>
        static public bool UnzipToTempSubDir(string sPackageFullFileName, string sDestPath) 
        {
            ZipInputStream s = new ZipInputStream(File.OpenRead(sPackageFullFileName));

            ZipEntry theEntry;

            // Appending "_" and taking the directory name gives the folder that holds the prefix:
            // C:\Out\pkg gives C:\Out, and C:\Out\ also gives C:\Out.
            string sBaseFolder = Path.GetDirectoryName(Path.GetFullPath(sDestPath + "_"));

            while ((theEntry = s.GetNextEntry()) != null)
            {
                // Removes the entry name's root, so C:\dir\f.txt becomes dir\f.txt before it is
                // appended to sDestPath.
                string parentDir = theEntry.Name.Replace(Directory.GetDirectoryRoot(theEntry.Name), "");

                string directoryName = Path.GetDirectoryName(sDestPath + parentDir);
                string fileName = Path.GetFileName(theEntry.Name);

                string sFullFileName = directoryName + "\\" + fileName;

                // Entries whose folder or file resolves outside sBaseFolder, for instance through
                // .. segments, are skipped without any error.
                if (!IsInsideFolder(directoryName, sBaseFolder) ||
                    (fileName != String.Empty && !IsInsideFolder(sFullFileName, sBaseFolder)))
                {
                    continue;
                }

                // create directory
                Directory.CreateDirectory(directoryName);

                // A directory entry has an empty file name and only creates its folder.
                if (fileName != String.Empty)
                {

                    FileStream streamWriter = File.Create(sFullFileName);

                    int size = 2048;
                    byte[] data = new byte[2048];
                    // Copies the current entry in 2048-byte chunks; Read returns 0 at the end of
                    // that entry, not at the end of the archive.
                    while (true)
                    {
                        size = s.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }

                    streamWriter.Close();
                }
            }

            s.Close();

            return true;
        }

        /// <summary>
        /// Both paths get a trailing separator before the case-insensitive prefix test, so C:\Out\x
        /// passes for C:\Out but C:\Outside does not.
        /// </summary>
        static private bool IsInsideFolder(string sPath, string sBaseFolder)
        {
            string sFull = Path.GetFullPath(sPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string sBase = sBaseFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

            return sFull.StartsWith(sBase, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
