/*
 * Finds and reads files and directories on a Unix target by running shell commands over the
 * target's SSH session and parsing their text output. Positive answers are cached in the target's
 * FileCache and PathCache so repeated checks skip the round trip. Every path given to the shell
 * goes through QuoteShellArgument first. Retrieve reads one file, splitting files larger than a
 * block into pieces on the target and joining them. FindPaths chooses between a literal existence
 * check and matching the path cache. GetFilesForPattern lists one directory with stat and caches
 * each non-directory entry it sees.
 */
using System;
using System.Collections.Generic;
using System.IO;

using global::Common.Target;

using Oval5.Common;
using Oval5.Behaviors.FileBehaviors;
using Oval5.FileFinders;

namespace Oval5.specifics.unix.common
{
    public class FileFinder: BaseFileFinder
    {
        /// <summary>
        /// Holds the same target as the base class, cast once in the constructor, while Retrieve
        /// casts _target itself.
        /// </summary>
        private UnixTarget m_unixTarget;

        /// <summary>
        /// Files up to BLOCK_SIZE bytes are read with a single cat, and larger ones go through
        /// split.
        /// </summary>
        private const int BLOCK_SIZE = 102400;
        /// <summary>
        /// 676 is 26 times 26, the count of two-letter suffixes aa through zz that the read loop
        /// walks, so the largest accepted file is 69,222,400 bytes.
        /// </summary>
        private const int FILESIZE_MAX = BLOCK_SIZE * 676;

        public FileFinder(Target target): base(target)
        {
            // Throws before any field is set, so a FileFinder never holds a non-Unix target.
            if(!(target is UnixTarget))
            {
                throw new InvalidOperationException("UnixTarget required");
            }
            m_unixTarget = (UnixTarget)target;
        }

        /// <summary>
        /// Closes the single quote, emits an escaped quote and reopens, so a'b becomes 'a'\''b' and
        /// the whole value reaches the shell as one word. Null gives ''.
        /// </summary>
        private static string QuoteShellArgument(string value)
        {
            if (value == null)
            {
                return "''";
            }
            return "'" + value.Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Only a leading slash counts as rooted, and a null path throws NullReferenceException.
        /// </summary>
        public override bool IsPathRooted(string path)
        {
            return (path.StartsWith("/"));
        }

        /// <summary>
        /// Returns true when the content was read. file_content is reset to null first, so failures
        /// before any read leave it null.
        /// </summary>
        public override bool Retrieve(string file_path, ref string file_content)
        {
            string command;
            uint rc;
            string response = null;
            UnixTarget t = (UnixTarget)_target;

            file_content = null;

            // wc -c prints the byte count and then the path, and only the first token, the count,
            // is used.
            command = "wc -c " + QuoteShellArgument(file_path);
            rc = t.SSH_Session.DoCommand(command, t.SSH_Session.CommandMode, out response);
            if (rc != 0)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Oval5.specifics.unix.common.FileFinder({0}): " + command + " failed (#1).", t.IP);
                return false;
            }

            string[] sz = response.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            // Fewer than two tokens means wc gave no count-and-name line.
            if (sz.Length < 2)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Oval5.specifics.unix.common.FileFinder({0}): " + command + " failed (#2).", t.IP);
                return false;
            }

            int i = 0;
            try
            {
                i = Convert.ToInt32(sz[0]);
            }
            catch(Exception e)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Oval5.specifics.unix.common.FileFinder({0}): " + command + " failed.  Parse exception: {1}).", t.IP, e.ToString());
                return false;
            }

            // For example, a 50,000-byte file is read with one cat.
            if (i <= BLOCK_SIZE)
            {
                command = "cat " + QuoteShellArgument(file_path);
                rc = t.SSH_Session.DoCommand(command, t.SSH_Session.CommandMode, out file_content);
                if (rc != 0)
                {
                    pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Oval5.specifics.unix.common.FileFinder({0}): " + command + " failed.", t.IP);
                    return false;
                }
                return true;
            }

            else if (i > FILESIZE_MAX)
            {
                // Above FILESIZE_MAX the pieces would outnumber the 676 names the loop below
                // reads, so the file is refused.
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Oval5.specifics.unix.common.FileFinder({0}): File {1} is too large.", t.IP, file_path);
                return false;
            }

            // split writes pieces beside the file, named file_path plus "-aa", "-ab" and so on, so
            // the file's directory on the target must be writable. Its error output is merged into
            // the response.
            command = "split -b " + BLOCK_SIZE + " " + QuoteShellArgument(file_path) + " " + QuoteShellArgument(file_path + "-") + " 2>&1";
            response = null;
            rc = t.SSH_Session.DoCommand(command, t.SSH_Session.CommandMode, out response);
            if (rc != 0)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Oval5.specifics.unix.common.FileFinder({0}): " + command + " failed.", t.IP);
                return false;
            }

            // This is ceiling division: 250,000 bytes is 2 full blocks plus a remainder, so count
            // is 3 and pieces -aa, -ab and -ac are read.
            int count = i / BLOCK_SIZE;
            if (i % BLOCK_SIZE != 0)
            {
                ++count;
            }

            int cat_count = 0;
            bool fReturn = true;
            // i1 advances only after i2 has run from a to z, giving aa through az, then ba, in
            // split's naming order, so appending pieces restores the original byte order.
            for (char i1 = 'a'; (i1 <= 'z') && (cat_count < count); ++i1)
            {
                for (char i2 = 'a'; (i2 <= 'z') && (cat_count < count); ++i2, ++cat_count)
                {
                    string cat_path = file_path + "-" + i1 + i2;
                    command = "cat " + QuoteShellArgument(cat_path);
                    response = null;
                    rc = t.SSH_Session.DoCommand(command, t.SSH_Session.CommandMode, out response);
                    // A failed piece makes the result false, but the loop continues, so later
                    // pieces are still read and removed while the content lacks that piece.
                    if (rc != 0)
                    {
                        pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Oval5.specifics.unix.common.FileFinder({0}): " + command + " failed.  File contents not retrieved.", t.IP);
                        fReturn = false;
                    }
                    else
                    {
                        file_content += response;
                    }
                    // A failed removal is only logged, and the piece stays on the target.
                    command = "rm -f " + QuoteShellArgument(cat_path);
                    response = null;
                    rc = t.SSH_Session.DoCommand(command, t.SSH_Session.CommandMode, out response);
                    if(rc!=0)
                    {
                        pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Oval5.specifics.unix.common.FileFinder({0}): " + command + " failed. {1} remains on the target.", t.IP, cat_path);
                    }
                }
            }
            return fReturn;
        }

        public override bool FileNameExists(string path, string fileName)
        {
            // A null or empty name turns the question into whether path is a directory.
            if (fileName == null || fileName.Length == 0)
            {
                return this.PathExists(path);
            }

            string filePath = Oval5.Common.Common.BuildFilePath(path, fileName, m_unixTarget.PathSeparator);

            // Only files seen before are cached, so a missing file is queried again on every call.
            if (m_unixTarget.FileCache.ContainsKey(filePath))
            {
                return true;
            }

            string command = "if [ -f " + QuoteShellArgument(filePath) + " ]; then echo file_name_exists; fi";
            string response = null;
            uint rc = m_unixTarget.SSH_Session.DoCommand(command, m_unixTarget.SSH_Session.CommandMode, out response);
            if (rc != 0)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "FileNameExists({0}): " + command + " failed.", m_unixTarget.IP);
                return false;
            }
            if (response.Contains("file_name_exists"))
            {
                // The path is cached with null stat data, unlike entries cached by
                // GetFilesForPattern.
                m_unixTarget.CacheFile(filePath, null);
                return true;
            }
            return false;
        }

        public override void FindPaths(string regex, List<string> paths, bool isRegex)
        {
            //Translation: Given a regex, find all paths on the machine matching the regex.

            string constantPortion = "";
            string pathname = m_unixTarget.PathSeparator;
            string remainder = "";

            // Only a regex anchored with ^ is split into constantPortion and remainder. For a
            // plain name or an unanchored regex, constantPortion stays empty and the second branch
            // below runs.
            if (isRegex && regex != null && regex.Length > 0 && regex[0] == '^')
            {
                FileMatcher.GetConstantPortion(regex, this.m_unixTarget.PathSeparator[0],
                    out remainder, out constantPortion);
                FileMatcher.RemoveExtraSlashes(constantPortion);
            }

            if (constantPortion.Length > 0 && remainder.Length > 0)
            {
                // When both parts are present, pattern matching runs with the literal part as its
                // directory.
                this.GetPathsForPattern(constantPortion, regex, paths, isRegex);
            }
            else if (constantPortion.Length == 0)
            {
                // With no literal part, matching is given the root separator as its directory.
                this.GetPathsForPattern(pathname, regex, paths, isRegex);
            }
            else if (remainder.Length == 0)
            {
                // A fully literal pattern is added only if it exists as a directory.
                if (this.PathExists(constantPortion))
                {
                    paths.Add(constantPortion);
                }
            }
        }

        /// <summary>
        /// Returns null when the path is not a directory or the listing command returns a non-zero
        /// code.
        /// </summary>
        public override List<string> GetChildDirectories(string path)
        {
            string command = null;
            string response = null;
            uint rc;
            char[] splitChars = new char[]{' '};

            if (!this.PathExists(path))
            {
                return null;
            }
            
            // grep keeps lines whose mode starts with "dr", which are directories whose owner has
            // read permission. Symbolic links start with 'l' and are left out.
            command = "ls -l " + QuoteShellArgument(path) + " | grep \"^dr\"";
            rc = m_unixTarget.SSH_Session.DoCommand(command, m_unixTarget.SSH_Session.CommandMode, out response);
            if (rc != 0)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "GetChildDirectories({0}): " + command+" failed.", m_unixTarget.IP);
                return null;
            }

            List<string> childDir = new List<string>();

            using (StringReader sr = new StringReader(response))
            {
                while (true)
                {
                    string line_in = sr.ReadLine();
                    if (line_in == null)
                    {
                        break;
                    }
                    line_in = line_in.Trim();
                    if (line_in.Length == 0)
                    {
                        continue;
                    }
                    string[] tokens = line_in.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                    // A child line needs at least eight tokens, and its last token is joined to
                    // path to form the child's full path.
                    if (tokens.Length >= 8)
                    {
                        childDir.Add(Common.Common.BuildFilePath(path, tokens[tokens.Length - 1], m_unixTarget.PathSeparator));
                    }
                }
            }
            return childDir;
        }
        
        public override void GetFilesForPattern(string path, string pattern, List<string> fileNames, bool isRegEx, bool isFilePath)
        {
            string command;
            string response = null;
            uint rc;
            char[] splitChars = new char[] { ' ' };

            // With -maxdepth 1, find visits path itself and its direct entries. For each one, stat
            // prints the name, the raw mode in hex, uid, gid, access, change and modify times, and
            // size on one line, with stat errors discarded.
            command = "find " + QuoteShellArgument(path) + " -maxdepth 1 -name \"*\" -exec ";
            command += "stat --format \"%n %f %u %g %X %Z %Y %s\" '{}' ";
            command += "2>/dev/null \\;";

            rc = m_unixTarget.SSH_Session.DoCommand(command, m_unixTarget.SSH_Session.CommandMode, out response);
            if (rc != 0)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "GetFilesForPattern({0}): {1} failed.", m_unixTarget.IP, command);
                return;
            }

            using (StringReader sr = new StringReader(response))
            {
                while (true)
                {
                    string line = sr.ReadLine();
                    if (line == null)
                    {
                        break;
                    }

                    line = line.Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    string[] tokens = line.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                    // Lines that do not split into exactly eight tokens are skipped, including
                    // names that contain a space.
                    if (tokens.Length != 8)
                    {
                        continue;
                    }

                    StatData sd = new StatData();
                    // StatData reads its fields from index 1 onward, and the name at index 0 is
                    // kept separately.
                    if (sd.Load(tokens, 1))
                    {
                        // 0x4000 is the directory bit of a POSIX st_mode. Entries that carry it,
                        // which include directories and so the listed path itself, are neither
                        // cached nor returned.
                        if ((sd.Mode & 0x4000u) == 0)
                        {
                            // Every non-directory entry is cached, whether or not it matches the
                            // pattern.
                            m_unixTarget.CacheFile(tokens[0], sd);

                            // With isFilePath the full path is matched and returned. Otherwise
                            // only the part after the last separator is used, so "/etc/hosts"
                            // gives "hosts".
                            if (isFilePath)
                            {
                                if (IsMatch(pattern, tokens[0], isRegEx))
                                {
                                    fileNames.Add(tokens[0]);
                                }
                            }
                            else
                            {
                                string fileName;
                                int i = tokens[0].LastIndexOf(m_unixTarget.PathSeparator);
                                if (i >= 0)
                                {
                                    fileName = tokens[0].Substring(i + 1);  // +1 for path separator.
                                }
                                else
                                {
                                    fileName = tokens[0];
                                }
                                if (IsMatch(pattern, fileName, isRegEx))
                                {
                                    fileNames.Add(fileName);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the target's DirectoryEntry tree once and keeps it in RootDirectory, replacing a
        /// stored value of any other type. Then it appends every PathCache key that matches
        /// pattern, in the cache's enumeration order.
        /// </summary>
        private void GetPathsForPattern(string dirIn, string pattern, List<string> pathVector, bool isRegex)
        {
            DirectoryEntry de = null;
            if (m_unixTarget.RootDirectory != null)
            {
                if (!(m_unixTarget.RootDirectory is DirectoryEntry))
                {
                    m_unixTarget.RootDirectory = null;
                }
                de = (DirectoryEntry)m_unixTarget.RootDirectory;
            }
            if (de == null)
            {
                de = DirectoryEntry.Load(m_unixTarget);
                m_unixTarget.RootDirectory = de;
            }
            
            foreach (string path_key in m_unixTarget.PathCache.Keys)
            {
                if (IsMatch(pattern, path_key, isRegex))
                {
                    pathVector.Add(path_key);
                }
            }

            return;
        }

        /// <summary>
        /// PathCache answers directories already known. Otherwise a test -d runs over SSH, and only
        /// a positive answer is added to the cache, with null data.
        /// </summary>
        public override bool PathExists(string path)
        {
            if (m_unixTarget.PathCache.ContainsKey(path))
            {
                return true;
            }

            string command = "if [ -d " + QuoteShellArgument(path) + " ]; then echo path_exists; fi";
            string response = null;
            uint rc = m_unixTarget.SSH_Session.DoCommand(command, m_unixTarget.SSH_Session.CommandMode, out response);
            if (rc != 0)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "PathExists({0}): " + command+" failed.", m_unixTarget.IP);
                return false;
            }
            // The shell prints the marker only when the test succeeds, so an empty response means
            // there is no such directory.
            if (response.Contains("path_exists"))
            {
                m_unixTarget.PathCache.Add(path, null);
                return true;
            }
            
            return false;
        }

        // http://oval.mitre.org/language/version5.7/ovaldefinition/documentation/independent-definitions-schema.html#PathBehaviors (2009-05-29)
        public override List<string> ProcessPathBehaviors(List<string> paths, FileBehaviors fileBehaviors)
        {
            // Returns the input list itself in every case. A null behaviors object, or a max_depth
            // that does not convert to an int (which is logged), returns straight away.
            if (fileBehaviors == null)
            {
                return paths;
            }

            try
            {
                int iDepth = Convert.ToInt32(fileBehaviors.max_depth);
            }
            catch (Exception e)
            {
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "ProcessPathBehaviors({0}): Exception: {1}", m_unixTarget.IP, e.ToString());
                return paths;
            }

            return paths;
        }
    }
}
