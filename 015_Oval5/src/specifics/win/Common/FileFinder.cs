/*
 * Finds directories and files on a Windows target for file-based checks, either on the local file
 * system or on a remote host through its drive administrative shares. For remote targets, the
 * file-system methods rewrite a leading drive letter such as C: into the server path from
 * Net32Helper.GetServer followed by \C$ and run under impersonation. Each of those methods reverts
 * in a finally block and wraps any failure in a FileFinderException that names the original path.
 * FindPaths and GetPathsForPattern choose starting directories and walk them recursively, while
 * PathExists, FileNameExists, GetChildDirectories and GetFilesForPattern answer single-directory
 * questions for the base finder. Retrieve only logs an error and returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using global::Common.Target;
using pelsaTro.Common;
using pelsaTro.Common.Helper;
using Oval5.Behaviors.FileBehaviors;
using Oval5.Common;
using Oval5.FileFinders;
using Log = pelsaTro.Common.Log;
using LogArea = pelsaTro.Common.Log.LogArea;

namespace Oval5.specifics.win.Common
{
    public class FileFinder : BaseFileFinder
    {
        public FileFinder(Target target)
            : base(target)
        {

        }

        /// <summary>
        /// Delegates to System.IO.Path, so Windows forms count as rooted: C:\Temp and \Temp are
        /// rooted, Temp\a is not.
        /// </summary>
        public override bool IsPathRooted(string path)
        {
            return System.IO.Path.IsPathRooted(path);
        }

        /// <summary>
        /// Always logs an error naming the target IP and returns false, leaving file_content
        /// unchanged, so callers get no content from this finder.
        /// </summary>
        public override bool Retrieve(string file_path, ref string file_content)
        {
            pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error,
                0,
                "textfilecontent54_object({0}): Windows not yet supported.",
                _target.IP);
            return false;
        }

        /// <summary>
        /// This method takes path behaviors and aggregates the list of paths to match the specifik behaviors.
        /// </summary>
        /// <param name="paths"></param>
        /// <param name="fileBehaviors"></param>
        /// <returns></returns>
        public override List<string> ProcessPathBehaviors(List<string> paths, FileBehaviors fileBehaviors)
        {
            // Defaults used when fileBehaviors is null: with direction none neither branch runs,
            // and the method returns an empty list rather than the input paths.
            FileBehaviorsRecurse_direction recurseDirection = FileBehaviorsRecurse_direction.none;
            int maxDepth = 0;

            if (fileBehaviors != null)
            {
                recurseDirection = fileBehaviors.recurse_direction;
                // Any nonzero depth, negative values included, enables the recursion below; the
                // depth is passed unchanged to the base class recursion methods, which add their
                // results to newPaths.
                maxDepth = Convert.ToInt32(fileBehaviors.max_depth);
            }

            var newPaths = new List<string>();

            if (recurseDirection == FileBehaviorsRecurse_direction.up && maxDepth != 0)
            {
                foreach (string path in paths)
                {
                    UpwardPathRecursion(newPaths, path, maxDepth);
                }
            }
            else if (recurseDirection == FileBehaviorsRecurse_direction.down && maxDepth != 0)
            {
                foreach (string path in paths)
                {
                    DownwardPathRecursion(newPaths, path, maxDepth);
                }
            }

            // Only paths produced by the recursion helpers are returned; the input list is not
            // modified.
            return newPaths;
        }

        /// <summary>
        /// Adds matching directories to paths; only a regex starting with ^ is split, so plain
        /// patterns and unanchored regexes both end up in the drive-scan branch.
        /// </summary>
        public override void FindPaths(string regex, List<String> paths, bool isRegex)
        {
            //Gets all drives with "path" added.
            List<string> drives;

            string constant = "";
            string unGreedyPart = "";
            
            //only need to run through constant portion logic on a regex.
            if (isRegex && !string.IsNullOrEmpty(regex) && regex[0] == '^')
            {
                // GetConstantPortion fills constant and unGreedyPart from the anchored regex using
                // the target's first path separator character; the second part then goes through
                // RemoveExtraSlashes and is later used directly as a directory.
                Oval5.Common.FileMatcher.GetConstantPortion(regex, _target.PathSeparator[0], out constant, out unGreedyPart);
                unGreedyPart = Oval5.Common.FileMatcher.RemoveExtraSlashes(unGreedyPart);
            }

            ///If we have a constant and an unGreedy part then search the constant part for possible paths
            ///we still need to check patterns later but we have a good starting point in mind.
            if (!String.IsNullOrEmpty(unGreedyPart) && !String.IsNullOrEmpty(constant))
            {
                // When both parts are set, unGreedyPart is searched as a starting directory with
                // an empty pattern.
                GetPathsForPattern(unGreedyPart, "", paths, isRegex);
            }
                //most searches are unconstant.
            else if (string.IsNullOrEmpty(unGreedyPart))
            {
                // GetDrives returns an empty list, so this branch adds nothing to paths.
                drives = GetDrives();
                foreach (string drive in drives)
                {
                    GetPathsForPattern(drive, regex, paths, isRegex);
                }
            }
            //in this case we have a pattern to reference, not a regex.
            else if (string.IsNullOrEmpty(constant) && PathExists(unGreedyPart))
            {
                // With no constant part, unGreedyPart is treated as a literal directory and added
                // only if PathExists confirms it; otherwise nothing is added.
                paths.Add(unGreedyPart);
            }
        }
        /// <summary>
        /// Returns a new empty list on every call.
        /// </summary>
        public List<string> GetDrives()
        {
            var result = new List<string>();
            return result;
        }

        /// <summary>
        /// Depth-first walk that appends the FullName of every directory beneath directoryInfo,
        /// descending into each before its next sibling; an exception from GetDirectories, such as
        /// access denied, stops the walk and reaches the caller's catch.
        /// </summary>
        private void getAllSubDirectories(DirectoryInfo directoryInfo, List<string> directories)
        {
            DirectoryInfo[] subDirectories = directoryInfo.GetDirectories();

            foreach (DirectoryInfo subDirectoryInfo in subDirectories)
            {
                // The Contains check is a linear scan of the list, and a FullName already present
                // is neither added again nor descended into.
                if (!directories.Contains(subDirectoryInfo.FullName))
                {
                    directories.Add(subDirectoryInfo.FullName);
                    getAllSubDirectories(subDirectoryInfo, directories);
                }
            }

        }

        /// <summary>
        /// DirectoryInfo (System.IO) is NOT compatible with unix and Windows file separator locations and the string representations should NOT be considered compatible. 
        /// Give it nixed and Windows formats and see what happens!
        /// </summary>
        /// <param name="dirIn"></param>
        /// <param name="pattern"></param>
        /// <param name="paths"></param>
        /// <param name="isRegex"></param>
        public void GetPathsForPattern(string dirIn, string pattern, List<String> paths, bool isRegex)
        {
            // Adds dirIn and every directory below it that matches pattern; any exception ends the
            // search with a FileFinderException, and entries added before the failure stay in
            // paths.
            try
            {
                if (string.IsNullOrEmpty(dirIn))
                {
                    return;
                }

                // PathExists impersonates and reverts by itself, so the impersonation below starts
                // only after that check.
                if (PathExists(dirIn))
                {
                    if (IsMatch(pattern, dirIn, isRegex))
                    {
                        paths.Add(dirIn);
                    }

                    string path = dirIn;
                    ///if the box is not local then the location of the file is modified from
                    /// X:\\file.txt, where x is the drive letter, to \\\\<server>\\x$\\file.txt,
                    /// and it is accessed under impersonation.

                    if (!_target.local)
                    {
                        pelsaTro.Common.RetinaDetails.iu.Impersonate();
                        string dirString = Net32Helper.GetServer(_target) + "\\$1$";
                        // Rewrites a leading drive letter into the administrative share path, e.g.
                        // C:\Data becomes the server string followed by \C$\Data; a path with no
                        // drive letter and colon at its start passes through unchanged.
                        path = Regex.Replace(dirIn, "^(.):", dirString);
                    }

                    var currentDir = new DirectoryInfo(path);


                    var directories = new List<string>();
                    getAllSubDirectories(currentDir, directories);

                    // For a remote target these are FullName values under the rewritten share
                    // path, so matching and the entries added to paths use that form, not the
                    // drive-letter form checked for dirIn.
                    foreach (string subDirectory in directories)
                    {
                        if (IsMatch(pattern, subDirectory, isRegex))
                        {
                            paths.Add(subDirectory);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string message = "Error: An unspecified error was encountered while trying to search for matching paths. \n\tDirectory: " + dirIn;
                throw new FileFinderException(message);
            }
            finally
            {
                // Revert runs on every exit path, including the early return and thrown
                // exceptions.
                pelsaTro.Common.RetinaDetails.iu.Revert();
            }
        }

        /// <summary>
        /// Lists only the files directly inside path, not those in subdirectories, and adds each
        /// one whose name or full path matches pattern.
        /// </summary>
        public override void GetFilesForPattern(string path, string pattern, List<string> fileNames, bool isRegex, bool isFilePath)
        {
            try
            {
                string newPath = path;

                if (!_target.local)
                {
                    pelsaTro.Common.RetinaDetails.iu.Impersonate();
                    string s = Net32Helper.GetServer(_target) + "\\$1$";
                    newPath = Regex.Replace(path, "^(.):", s);
                }

                var currentDir = new DirectoryInfo(newPath);

                FileInfo[] fileInfoCollection = currentDir.GetFiles();

                foreach (FileInfo file in fileInfoCollection)
                {
                    // With isFilePath, the match and the stored value use path joined with the
                    // file name in the original drive-letter form, e.g. C:\Temp and a.txt give
                    // C:\Temp\a.txt; otherwise only the bare name a.txt is matched and stored.
                    if (isFilePath)
                    {
                        string filePath = Path.Combine(path, file.Name);
                        if (IsMatch(pattern, filePath, isRegex))
                        {
                            fileNames.Add(filePath);
                        }
                    }


                    else if (IsMatch(pattern, file.Name, isRegex))
                    {
                        fileNames.Add(file.Name);
                    }


                }
            }
            catch (Exception e)
            {
                string message = "Error: An unspecified error was encountered while trying to search for matching paths. \n\tDirectory: " + path;
                throw new FileFinderException(message);
            }
            finally
            {

                pelsaTro.Common.RetinaDetails.iu.Revert();

            }
        }

        /// <summary>
        /// Answers whether path names an existing directory; DirectoryInfo.Exists is false for a
        /// file, so a path to a file returns false.
        /// </summary>
        public override bool PathExists(string path)
        {
            bool exists = false;
            try
            {
                string newPath = path;

                if (!_target.local)
                {
                    pelsaTro.Common.RetinaDetails.iu.Impersonate();
                    string s = Net32Helper.GetServer(_target) + "\\$1$";
                    newPath = Regex.Replace(path, "^(.):", s);
                }

                var dirInfo = new DirectoryInfo(newPath);
                exists = dirInfo.Exists;
            }
            catch (Exception e)
            {
                string message = "";
                message += "Error: An unspecified error was encountered while trying to get child directories. Parent Directory: ";
                message += path;
                // Any failure, including one from impersonation, is rethrown as
                // FileFinderException instead of returning false.
                throw new FileFinderException(message);
            }
            finally
            {
                pelsaTro.Common.RetinaDetails.iu.Revert();
            }

            return exists;
        }

        public override bool FileNameExists(string path, string fileName)
        {
            bool exists = false;
            // Joined before the drive letter is rewritten, so the remote form is built from the
            // complete file path.
            string newPath = Path.Combine(path, fileName);

            try
            {
                if (!_target.local)
                {
                    pelsaTro.Common.RetinaDetails.iu.Impersonate();
                    string s = Net32Helper.GetServer(_target) + "\\$1$";
                    newPath = Regex.Replace(newPath, "^(.):", s);
                }

                var fInfo = new FileInfo(newPath);
                // FileInfo.Exists is false when newPath is a directory, so only files count here.
                exists = fInfo.Exists;
            }
            catch (Exception e)
            {
                string message = "Error: An unspecified error was encountered while trying to search for matching paths. \n\tDirectory: " + path;
                throw new FileFinderException(message);
            }
            finally
            {
                pelsaTro.Common.RetinaDetails.iu.Revert();
            }

            return exists;
        }

        /// <summary>
        /// Returns the names of the immediate child directories, not full paths, e.g. C:\Temp with
        /// a subfolder Logs gives Logs.
        /// </summary>
        public override List<string> GetChildDirectories(string path)
        {
            var directoryNames = new List<string>();
            try
            {
                string newPath = path;

                if (!_target.local)
                {
                    pelsaTro.Common.RetinaDetails.iu.Impersonate();
                    string s = Net32Helper.GetServer(_target) + "\\$1$";
                    newPath = Regex.Replace(path, "^(.):", s);
                }

                var dirInfo = new DirectoryInfo(newPath);

                foreach (var info in dirInfo.GetDirectories())
                {
                    directoryNames.Add(info.Name);
                }
            }
            catch (Exception e)
            {
                string message = "";
                message += "Error: An unspecified error was encountered while trying to get child directories. Parent Directory: ";
                message += path;
                throw new FileFinderException(message);
            }
            finally
            {
                pelsaTro.Common.RetinaDetails.iu.Revert();
            }

            return directoryNames;
        }
    }
}
