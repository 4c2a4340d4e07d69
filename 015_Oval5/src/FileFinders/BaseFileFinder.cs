/*
 * Turns file object entities (a directory path, a file name or a whole file path) into matching
 * locations on a target, returned as directory and file name pairs. Each entity is resolved by its
 * operation: equals keeps its value if it exists, not equal and pattern match ask the subclass to
 * enumerate candidates, and an entity with var_ref is expanded into variable values whose
 * candidates must pass the entity's own Analyze. Subclasses supply every filesystem probe, and
 * _target supplies the separator, path joining and splitting. The Report methods collect equals
 * values that do not exist.
 */
using global::Common;
using global::Common.Oval.Inteface;
using global::Common.Target;
using Oval5.Behaviors.FileBehaviors;
using Oval5.variables;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
namespace Oval5.FileFinders
{
    #region File Finder Base

    /// <summary>
    /// Holds the shared resolution logic; a concrete finder overrides only the abstract probes, and
    /// its GetChildDirectories drives the downward recursion.
    /// </summary>
    public abstract class BaseFileFinder : IFileFinder
    {
        /// <summary>
        /// Expands variables and builds or splits paths, so every public method depends on the
        /// constructor having set it.
        /// </summary>
        protected Target _target;
        public BaseFileFinder(Target target)
        {
            _target = target;
        }
        /// <summary>
        /// Directories come from GetPaths, so paths added by behaviors are searched too, and each
        /// directory is paired with every matching name. Example: path equals "/etc/" (existing)
        /// and name equals "passwd" (present there) gives the pair ("/etc/", "passwd"); if the name
        /// is absent, that directory contributes no pair.
        /// </summary>
        public List<Pair<string, string>> SearchFiles(EntityObjectStringType path, EntityObjectStringType fileName, FileBehaviors behaviors)
        {
            List<Pair<string, string>> files = new List<Pair<string, string>>();
            List<string> paths = GetPaths(path, behaviors);
            foreach (string p in paths)
            {
                // A missing name entity, or one with empty text, means a directory-only search,
                // and each directory yields a pair whose file name is the empty string.
                if (fileName == null || string.IsNullOrEmpty(fileName.text))
                {
                    Pair<string, string> file = new Pair<string, string>(p, "");
                    files.Add(file);
                }
                else
                {
                    List<string> fileNames = GetFileNames(p, fileName, behaviors);
                    foreach (string f in fileNames)
                    {
                        Pair<string, string> file = new Pair<string, string>(p, f);
                        files.Add(file);
                    }
                }
            }
            return files;
        }
        /// <summary>
        /// Complete file paths come from GetFilePaths and are split by the target into directory
        /// and name; a path the target cannot split (null) is dropped.
        /// </summary>
        public List<Pair<string, string>> SearchFiles(EntityObjectStringType filePath)
        {
            List<string> filePaths = GetFilePaths(filePath);
            List<Pair<string, string>> files = new List<Pair<string, string>>();
            foreach (string path in filePaths)
            {
                Pair<string, string> file = _target.SplitFilePath(path);
                if (file != null)
                {
                    files.Add(file);
                }
            }
            return files;
        }
        /// <summary>
        /// Without var_ref, equals keeps the literal text only if PathExists confirms it, not equal
        /// and pattern match delegate to FindPaths, and any other operation yields no paths. In
        /// every case, paths added by behaviors are appended at the end.
        /// </summary>
        public List<string> GetPaths(EntityObjectStringType path, FileBehaviors behaviors)
        {
            List<string> paths = new List<string>();
            if (path.var_ref == null)
            {
                if (path._operation == OvalEnum.Operation.EQUALS_OPERATION)
                {
                    if (PathExists(path.text))
                    {
                        paths.Add(path.text);
                    }
                }
                else if (path._operation == OvalEnum.Operation.NOT_EQUAL_OPERATION)
                {
                    FindPaths(path.text, paths, false);
                }
                else if (path._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                {
                    FindPaths(path.text, paths, true);
                }
            }
            else
            {
                List<string> results = new List<string>();
                List<VariableValueType> vars = path.GetVariableValues(_target);
                // A non-null but empty value list is replaced by one value holding the bare path
                // separator, so the search runs from that value instead of finding nothing.
                if (vars != null && vars.Count == 0)
                {
                    VariableValueType variable = new VariableValueType();
                    variable.variable_id = path.var_ref;
                    variable.Value = _target.PathSeparator;
                    vars.Add(variable);
                }

                // Equals values skip the Analyze filter below: each is kept if it exists, and
                // results stays empty in this branch.
                if (path._operation == OvalEnum.Operation.EQUALS_OPERATION)
                {
                    foreach (VariableValueType var in vars)
                    {
                        if (PathExists(var.Value))
                        {
                            paths.Add(var.Value);
                        }
                    }
                }
                else
                {
                    // In this branch every operation other than equals and not equal, not only
                    // pattern match, is searched as a regular expression, and candidates from all
                    // values accumulate in results.
                    foreach (VariableValueType var in vars)
                    {
                        if (path._operation == OvalEnum.Operation.NOT_EQUAL_OPERATION)
                        {
                            FindPaths(var.Value, results, false);
                        }
                        else
                        {
                            FindPaths(var.Value, results, true);
                        }
                    }
                }

                // Each candidate is wrapped as an existing string item and kept only when Analyze
                // on the entity returns TRUE_RESULT; any other result drops it.
                foreach (string p in results)
                {
                    ItemEntity item = new ItemEntity(0, p, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                    if (path.Analyze(_target, item) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        paths.Add(p);
                    }
                }
            }
            // Extra paths are appended after the resolved ones, skipping any already present, but
            // duplicates among the resolved paths are not removed. Example: paths ["/a/"] with
            // additional ["/a/", "/a/b/"] gives ["/a/", "/a/b/"].
            List<string> additionalPaths = ProcessPathBehaviors(paths, behaviors);
            foreach (string p in additionalPaths)
            {
                if (!paths.Contains(p))
                {
                    paths.Add(p);
                }
            }
            return paths;
        }
        public abstract bool IsPathRooted(string path);
        public abstract bool PathExists(string path);
        /// <summary>
        /// Callers pass the not-equal value with isRegEx false, or the pattern with true, and
        /// expect the matches appended to paths.
        /// </summary>
        public abstract void FindPaths(string regEx, List<string> paths, bool isRegEx);
        /// <summary>
        /// Appends the descendants of path, but not path itself, in pre-order. maxDepth counts
        /// levels: 0 adds nothing, 1 adds the direct children, 2 also adds grandchildren, -1 has no
        /// limit, and a value below -1 throws. Example: from "/a" with children b and c and
        /// maxDepth 1, it adds both joined paths, and the nested calls with 0 return at once.
        /// </summary>
        public void DownwardPathRecursion(List<string> paths, string path, int maxDepth)
        {
            if (maxDepth == 0)
            {
                return;
            }
            else if (maxDepth < -1)
            {
                throw new FileFinderException("Error invalid max_depth. max_depth must be -1 or more. Found: " + maxDepth);
            }

            List<string> children = GetChildDirectories(path);
            foreach (string child in children)
            {
                // Each child is joined to its parent with the target's BuildFilePath, and the
                // joined path is both added and descended into.
                string concatPath = _target.BuildFilePath(path, child);
                paths.Add(concatPath);
                if (maxDepth == -1)
                {
                    DownwardPathRecursion(paths, concatPath, maxDepth);
                }
                else if (maxDepth > 0)
                {
                    DownwardPathRecursion(paths, concatPath, maxDepth - 1);
                }
            }
        }
        /// <summary>
        /// Appends the ancestors of path, nearest first, each ending in a separator, with the same
        /// maxDepth rules as DownwardPathRecursion. Example: "/usr/local/bin/" with -1 adds
        /// "/usr/local/" and then "/usr/", and stops at "/usr" because its last separator is at
        /// index 0, so "/" itself is not added.
        /// </summary>
        public void UpwardPathRecursion(List<string> paths, string path, int maxDepth)
        {
            if (maxDepth == 0)
            {
                return;
            }
            else if (maxDepth < -1)
            {
                throw new FileFinderException("Error invalid max_depth. max_depth must be -1 or more. Found: " + maxDepth);
            }
            
            // Matches a bare drive root such as C:\ or a lone /, which have no parent.
            Regex rootOnly = new Regex(@"^[A-Za-z]:\\$|^/$");
            if (!path.Contains(_target.PathSeparator) || rootOnly.IsMatch(path))
            {
                return;
            }

            // Strips one trailing separator so that the last separator found precedes the final
            // segment; only the first character of PathSeparator is compared.
            if (path[path.Length - 1] == _target.PathSeparator[0])
            {
                path = path.Substring(0, path.Length - 1);
            }

            int lastIndex = path.LastIndexOfAny(new char[] { _target.PathSeparator[0] });
            if (lastIndex == 0)
            {
                return;
            }

            // The parent keeps its trailing separator: "/usr/local" gives "/usr/".
            string parent = path.Substring(0, lastIndex + 1);
            paths.Add(parent);
            if (maxDepth == -1)
            {
                UpwardPathRecursion(paths, parent, maxDepth);
            }
            else if (maxDepth > 0)
            {
                // The pre-decrement passes maxDepth - 1, so a depth of 1 adds only the direct
                // parent before the nested call with 0 returns.
                UpwardPathRecursion(paths, parent, --maxDepth);
            }
        }

        public abstract List<string> ProcessPathBehaviors(List<string> paths, FileBehaviors behaviors);
        public abstract bool FileNameExists(string path, string fileName);
        /// <summary>
        /// isFilePath true means fileName is a whole file path pattern, as GetFilePathsForPattern
        /// passes it; false means a name inside path.
        /// </summary>
        public abstract void GetFilesForPattern(string path, string fileName, List<string> fileNames, bool isRegEx, bool isFilePath);
        /// <summary>
        /// For a regex, the directory search is narrowed to the part of the pattern before its last
        /// separator. For a not-equal value, FindPaths gets ".*" with isRegex false, and the whole
        /// value is then applied in each directory. Example with '/': "^/etc/.*\.conf$" searches
        /// directories by "^/etc", then files by the full pattern.
        /// </summary>
        public void GetFilePathsForPattern(string pattern, List<string> filePaths, bool isRegex)
        {
            List<string> paths = new List<string>();
            string searchPattern = ".*";
            if (isRegex)
            {
                searchPattern = GetPatternDirectory(pattern, _target.PathSeparator[0]);
            }
            FindPaths(searchPattern, paths, isRegex);
            foreach (string p in paths)
            {
                GetFilesForPattern(p, pattern, filePaths, isRegex, true);
            }
        }
        /// <summary>
        /// Treats a backslash escape as one unit: an escaped separator counts, which is needed when
        /// the separator is a backslash written as \\ in a regex, and any other escaped character
        /// is skipped. Example with '\': "^C:\\Windows\\.*\.dll$" gives "^C:\\Windows". A pattern
        /// with no separator gives the empty string.
        /// </summary>
        private static string GetPatternDirectory(string pattern, char separator)
        {
            int last = -1;
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] == '\\' && i + 1 < pattern.Length)
                {
                    if (pattern[i + 1] == separator)
                    {
                        last = i;
                    }
                    i++;
                }
                else if (pattern[i] == separator)
                {
                    last = i;
                }
            }
            return last < 0 ? "" : pattern.Substring(0, last);
        }
        /// <summary>
        /// Only rooted paths are checked, so a relative path, or one the target cannot split,
        /// counts as absent; the split supplies the directory (First) and the name (Second).
        /// </summary>
        public bool FilePathExists(string filePath)
        {
            bool found = false;
            if (IsPathRooted(filePath))
            {
                Pair<string, string> file = _target.SplitFilePath(filePath);
                if (file != null)
                {
                    found = FileNameExists(file.First, file.Second);
                }
            }
            return found;
        }
        /// <summary>
        /// Follows the same scheme as GetPaths for names inside one directory, with
        /// GetFilesForPattern called with isFilePath false. Unlike GetPaths, it has no fallback for
        /// an empty variable list and no behavior pass.
        /// </summary>
        public List<string> GetFileNames(string path, EntityObjectStringType file, FileBehaviors behaviors)
        {
            List<string> fileNames = new List<string>();
            if (file.var_ref == null)
            {
                if (file._operation == OvalEnum.Operation.EQUALS_OPERATION)
                {
                    if (FileNameExists(path, file.text))
                    {
                        fileNames.Add(file.text);
                    }
                }
                else if (file._operation == OvalEnum.Operation.NOT_EQUAL_OPERATION)
                {
                    GetFilesForPattern(path, file.text, fileNames, false, false);
                }
                else if (file._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                {
                    GetFilesForPattern(path, file.text, fileNames, true, false);
                }
            }
            else
            {
                List<string> results = new List<string>();
                List<VariableValueType> vars = file.GetVariableValues(_target);
                if (file._operation == OvalEnum.Operation.EQUALS_OPERATION)
                {
                    foreach (VariableValueType var in vars)
                    {
                        if (FileNameExists(path, var.Value))
                        {
                            fileNames.Add(var.Value);
                        }
                    }
                }
                else
                {
                    foreach (VariableValueType var in vars)
                    {
                        if (file._operation == OvalEnum.Operation.NOT_EQUAL_OPERATION)
                        {
                            GetFilesForPattern(path, var.Value, results, false, false);
                        }
                        else
                        {
                            GetFilesForPattern(path, var.Value, results, true, false);
                        }
                    }
                }

                foreach (string f in results)
                {
                    ItemEntity item = new ItemEntity(0, f, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                    if (file.Analyze(_target, item) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        fileNames.Add(f);
                    }
                }
            }
            return fileNames;
        }
        /// <summary>
        /// Follows the same scheme for whole file paths. Under equals, a relative path is never
        /// returned, because FilePathExists rejects it.
        /// </summary>
        public List<string> GetFilePaths(EntityObjectStringType filePath)
        {
            List<string> filePaths = new List<string>();

            if (filePath.var_ref == null)
            {
                if (filePath._operation == OvalEnum.Operation.EQUALS_OPERATION)
                {
                    if (FilePathExists(filePath.text))
                    {
                        filePaths.Add(filePath.text);
                    }
                }
                else if (filePath._operation == OvalEnum.Operation.NOT_EQUAL_OPERATION)
                {
                    GetFilePathsForPattern(filePath.text, filePaths, false);
                }
                else if (filePath._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                {
                    GetFilePathsForPattern(filePath.text, filePaths, true);
                }
            }
            else
            {
                List<string> results = new List<string>();
                List<VariableValueType> paths = filePath.GetVariableValues(_target);
                if (filePath._operation == OvalEnum.Operation.EQUALS_OPERATION)
                {
                    foreach (VariableValueType file in paths)
                    {
                        if (FilePathExists(file.Value))
                        {
                            filePaths.Add(file.Value);
                        }
                    }
                }
                else
                {
                    foreach (VariableValueType file in paths)
                    {
                        if (filePath._operation == OvalEnum.Operation.NOT_EQUAL_OPERATION)
                        {
                            GetFilePathsForPattern(file.Value, results, false);
                        }
                        else
                        {
                            GetFilePathsForPattern(file.Value, results, true);
                        }
                    }
                }

                foreach (string f in results)
                {
                    ItemEntity item = new ItemEntity(0, f, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                    if (filePath.Analyze(_target, item) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        filePaths.Add(f);
                    }
                }
            }
            return filePaths;
        }

        /// <summary>
        /// Collects the equals values (literal or from variables) that do not exist and returns
        /// true if it added any. For other operations, nothing is added and the result is false.
        /// </summary>
        public bool ReportPathDoesNotExist(EntityObjectStringType path, List<string> paths)
        {
            bool reported = false;
            if (path._operation == OvalEnum.Operation.EQUALS_OPERATION)
            {
                if (path.var_ref == null)
                {
                    if (!PathExists(path.text))
                    {
                        paths.Add(path.text);
                        reported = true;
                    }
                }
                else
                {
                    List<VariableValueType> vars = path.GetVariableValues(_target);
                    foreach (VariableValueType var in vars)
                    {
                        if (!PathExists(var.Value))
                        {
                            paths.Add(var.Value);
                            reported = true;
                        }
                    }
                }
            }
            return reported;
        }
        /// <summary>
        /// Works like ReportPathDoesNotExist for names inside path; a null name entity reports
        /// nothing.
        /// </summary>
        public bool ReportFileNameDoesNotExist(string path, EntityObjectStringType fileName, List<string> fileNames)
        {
            bool reported = false;
            if (fileName != null && fileName._operation == OvalEnum.Operation.EQUALS_OPERATION)
            {
                if (fileName.var_ref == null)
                {
                    if (!FileNameExists(path, fileName.text))
                    {
                        fileNames.Add(fileName.text);
                        reported = true;
                    }
                }
                else
                {
                    List<VariableValueType> vars = fileName.GetVariableValues(_target);
                    foreach (VariableValueType var in vars)
                    {
                        if (!FileNameExists(path, var.Value))
                        {
                            fileNames.Add(var.Value);
                            reported = true;
                        }
                    }
                }
            }
            return reported;
        }
        /// <summary>
        /// Works the same way for whole file paths, so a relative path under equals is always
        /// reported as missing.
        /// </summary>
        public bool ReportFilePathDoesNotExist(EntityObjectStringType filePath, List<string> filePaths)
        {
            bool reported = false;
            if (filePath._operation == OvalEnum.Operation.EQUALS_OPERATION)
            {
                if (filePath.var_ref == null)
                {
                    if (!FilePathExists(filePath.text))
                    {
                        filePaths.Add(filePath.text);
                        reported = true;
                    }
                }
                else
                {
                    List<VariableValueType> vars = filePath.GetVariableValues(_target);
                    foreach (VariableValueType var in vars)
                    {
                        if (!FilePathExists(var.Value))
                        {
                            filePaths.Add(var.Value);
                            reported = true;
                        }
                    }
                }
            }
            return reported;
        }
        /// <summary>
        /// In regex mode the result is true when the pattern matches anywhere in val, because
        /// Regex.IsMatch is unanchored. Otherwise it is a not-equal test using the
        /// culture-sensitive CompareTo. Examples: ("txt$", "a.txt", true) is true; ("a.txt",
        /// "a.txt", false) is false.
        /// </summary>
        public bool IsMatch(string pattern, string val, bool isRegex)
        {
            bool matches = false;
            if (isRegex)
            {
                Regex rx = new Regex(pattern);
                if (rx.IsMatch(val))
                {
                    matches = true;
                }
            }
            else
            {
                if (val.CompareTo(pattern) != 0)
                {
                    matches = true;
                }
            }
            return matches;
        }
        public abstract List<string> GetChildDirectories(string path);
        public abstract bool Retrieve(string path, ref string file_content);
    }

    #endregion

    #region File Finder Exception

    /// <summary>
    /// Thrown by the recursion helpers when max_depth is below -1; it adds only constructors to
    /// ApplicationException.
    /// </summary>
    public class FileFinderException : ApplicationException
    {
        #region Constructors
        public FileFinderException()
        {
        }

        public FileFinderException(string strErrMsg)
            : base(strErrMsg)
        {
        }

        public FileFinderException(string strErrMsg, Exception objInnerException)
            : base(strErrMsg, objInnerException)
        {
        }

        public FileFinderException(SerializationInfo objInfo, StreamingContext objContext)
            : base(objInfo, objContext)
        {
        }
        #endregion
    }

    #endregion
}
