/*
 * Collects an OVAL Windows file item for one file object. DoCollect first reuses any result stored
 * in the target cache under the file_item key. Otherwise it expands the path and filename entities
 * against the target and, when the filename uses pattern matching, finds the file with GetFiles.
 * It then reads size, timestamps, owner, version-resource fields and image checksum into one
 * file_itemType added to collectedItems. For remote targets it impersonates through iu and
 * rewrites drive-letter paths into share paths, and the finally block reverts the impersonation on
 * every exit, early returns included.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using global::Common.Target;
using pelsaTro.Common;
using pelsaTro.Common.Helper;
using static pelsaTro.Common.RetinaDetails;
using Oval5.Items;
using OvalEnum = Oval5.OvalEnum;

// ReSharper disable once CheckNamespace
namespace Oval5
{
    /// <summary>
    /// Bound to the OVAL definitions windows namespace; behaviors has an explicit element mapping,
    /// while the other entities take their element names from the property names.
    /// </summary>
    [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    [Serializable]
    public class file_objectType : oval_objectType
    {
        private behaviortype _behaviors;
        private EntityObjectStringType _filename;
        private EntityObjectStringType _path;
        private EntityObjectStringType _trustee_name;
        [XmlElement("behaviors", typeof(behaviortype), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public behaviortype behaviors
        {
            get { return _behaviors; }
            set { _behaviors = value; }
        }

        public EntityObjectStringType path
        {
            get { return _path; }
            set { _path = value; }
        }

        public EntityObjectStringType filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public EntityObjectStringType trustee_name
        {
            get { return _trustee_name; }
            set { _trustee_name = value; }
        }

        /// <summary>
        /// Builds the key used both to look up TargetCache and to store error items, e.g. id
        /// "obj:1" gives "file_item:obj:1".
        /// </summary>
        private string getItemId()
        {
            return "file_item:" + id;
        }

        /// <summary>
        /// Walks the tree depth first: each subdirectory's results are added before the files of
        /// the current directory, so the returned order is deepest folders first.
        /// </summary>
        public static List<string> GetFiles(string directory, string pattern)
        {
            // Holds the full paths of files whose names match.
            List<string> retVal = new List<string>();//extracts full file paths using regex pattern matching

            try
            {
                // pattern is a regex pattern to match. We need to make this glob pattern so we convert it.
                string optimizeSearchPattern = pattern.Replace(@".*\", "*");
                // The original regex pattern is passed down to the recursive calls, and each level
                // converts it again.
                DirectoryInfo foldName = new DirectoryInfo(directory);

                foreach (DirectoryInfo di in foldName.GetDirectories())
                {
                    retVal.AddRange(GetFiles(di.FullName, pattern));
                }

                foreach (FileInfo fi in foldName.GetFiles(optimizeSearchPattern))
                {
                    retVal.Add(fi.FullName);
                }
            }
            catch (IOException)
            {
                // An IO or access failure in one directory returns whatever that level gathered so
                // far; the caller's loop goes on with its remaining subdirectories.
                return retVal;
            }
            catch (UnauthorizedAccessException)
            {
                return retVal;
            }
            return retVal;
        }

        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            // Stays NOT_COLLECTED only if no branch below assigns a flag.
            OvalEnum.Flag returnFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            if (t.TargetCache.ContainsKey(getItemId()))
            {
                // A cache hit skips all file access and still reports a complete collection.
                collectedItems = t.TargetCache[getItemId()] as Dictionary<string, ItemEntity>;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }

            // Starts as NOT_COLLECTED with a fresh item id; every path below sets its final status
            // before the item is added.
            file_itemType collectedItem = new file_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);
            string fPath = "";
            try
            {
                string cachedPath = string.Empty;
                string cachedFilename = string.Empty;
                if (path != null)
                {
                    // Variable references in the entity are resolved against the target before its
                    // text is read.
                    path.ExpandVar(t);
                    cachedPath = path.text;
                }
                else
                {
                    collectedItem.Status = OvalEnum.SCStatus.ERROR_STATUS;
                    {
                        if (!collectedItems.ContainsKey(getItemId())) collectedItems.Add(getItemId(), collectedItem);
                    }
                    returnFlag = OvalEnum.Flag.ERROR_FLAG;
                    dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    iu.Revert();
                }
                if (filename != null)
                {
                    filename.ExpandVar(t);
                    cachedFilename = filename.text;
                }
                else
                {
                    collectedItem.Status = OvalEnum.SCStatus.ERROR_STATUS;
                    if (!collectedItems.ContainsKey(getItemId())) collectedItems.Add(getItemId(), collectedItem);
                    returnFlag = OvalEnum.Flag.ERROR_FLAG;
                    dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    dr.MessageString.Add(String.Format("{0}:No FileName", GetType().ToString()));
                    dr.MessageCode.Add(3);
                    return returnFlag;
                }

                // Joins with a backslash, e.g. path "C:\Windows" and filename "notepad.exe" give
                // "C:\Windows\notepad.exe".
                fPath = cachedPath + "\\" + cachedFilename;

                var searchDir = cachedPath;

                // Remote targets are reached over the network under impersonation, so the local
                // drive letter must become a share path.
                if (!t.local)
                {
                    // impersonate target
                    var impersonated = iu.Impersonate();
                    if (!impersonated)
                    {
                        Log.writeline(Log.LogArea.OVALFamily, TraceLevel.Verbose, "Oval5_file::collect::Impersonate failed: ");                       
                        returnFlag = OvalEnum.Flag.ERROR_FLAG;
                        dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                        collectedItem.Status = OvalEnum.SCStatus.ERROR_STATUS;
                        // This item is keyed by its numeric id rather than by the file_item key.
                        if (!collectedItems.ContainsKey(collectedItem.Id.ToString())) { collectedItems.Add(collectedItem.Id.ToString(), collectedItem); }
                        return returnFlag;
                    }

                    // In the replacement, $1 is the captured drive letter and the trailing dollar
                    // sign is literal, so "C:\Windows" becomes the server string followed by
                    // "\C$\Windows".
                    var uncRoot = Net32Helper.GetServer(t) + "\\$1$";
                    
                    fPath = Regex.Replace(fPath, @"^(.):", uncRoot);
                    searchDir = Regex.Replace(cachedPath, @"^(.):", uncRoot);
                }
                // The item records the path as given in the definition, not the UNC form used for
                // access.
                collectedItem.path.Value = cachedPath;
                collectedItem.filename.Value = cachedFilename;

                // With a pattern, only the first match from GetFiles is examined; if nothing
                // matches, the joined path is used as is and normally reports does-not-exist.
                if (filename._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                {
                    var files = GetFiles(searchDir, cachedFilename);
                    if (files != null && files.Count > 0)
                    {
                        fPath = files[0];
                    }
                }

                FileInfo fi = null;
                try
                {
                    // An invalid path makes the constructor throw ArgumentException; it is only
                    // logged and fi stays null, which falls into the not-found branch.
                    fi = new FileInfo(fPath);
                }
                catch (ArgumentException ex)
                {
                    Log.writeline(Log.LogArea.Capability, TraceLevel.Info, ex.Message);
                }

                if (fi != null && fi.Exists)
                {
                    collectedItem.owner = new EntityItemStringType(GetOwner(t, fi));
                    collectedItem.size = new EntityItemStringType(fi.Length.ToString());
                    // The three times are stored as Windows FILETIME values, the count of
                    // 100-nanosecond intervals since 1601 UTC, rendered as decimal strings.
                    collectedItem.a_time = new EntityItemStringType(fi.LastAccessTime.ToFileTime().ToString());
                    collectedItem.c_time = new EntityItemStringType(fi.CreationTime.ToFileTime().ToString());
                    collectedItem.m_time = new EntityItemStringType(fi.LastWriteTime.ToFileTime().ToString());
                    collectedItem.ms_checksum = new EntityItemStringType(GetFileChecksum(fPath).ToString());

                    var fvi = FileVersionInfo.GetVersionInfo(fPath);
                    collectedItem.version = new EntityItemStringType(string.Format("{0}.{1}.{2}.{3}", fvi.FileMajorPart, fvi.FileMinorPart, fvi.FileBuildPart, fvi.FilePrivatePart));
                    collectedItem.type = new EntityItemFileTypeType("FILE_TYPE_DISK");
                    if (!String.IsNullOrEmpty(fvi.FileVersion))
                    {
                        Match matchDevClass = Regex.Match(fvi.FileVersion, @".+\((?<devClass>[^\)].+)\..+\)");
                        if (matchDevClass.Success && matchDevClass.Groups["devClass"].Success)
                        {
                            collectedItem.development_class = new EntityItemStringType(matchDevClass.Groups["devClass"].Value);
                        }
                        else
                        {
                            // A failed group's Value is an empty string, so the entity is empty
                            // and marked does-not-exist.
                            collectedItem.development_class = new EntityItemStringType(matchDevClass.Groups["devClass"].Value);
                            collectedItem.development_class.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                        }
                    }
                    collectedItem.company = new EntityItemStringType(fvi.CompanyName);
                    collectedItem.internal_name = new EntityItemStringType(fvi.InternalName);
                    collectedItem.language = new EntityItemStringType(fvi.Language);
                    collectedItem.original_filename = new EntityItemStringType(fvi.OriginalFilename);
                    collectedItem.product_name = new EntityItemStringType(fvi.ProductName);
                    collectedItem.product_version = new EntityItemStringType(fvi.ProductVersion);
                    collectedItem.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                }
                else
                {
                    collectedItem.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                    dr.MessageString.Add("File Not Found");
                    dr.MessageCode.Add(3);
                }
                // Items are keyed by numeric id, so one collection adds at most one item.
                if (!collectedItems.ContainsKey(collectedItem.Id.ToString()))
                {
                    collectedItems.Add(collectedItem.Id.ToString(), collectedItem);
                }
                returnFlag = OvalEnum.Flag.COMPLETE_FLAG;
                return returnFlag;
            }
            catch (FileNotFoundException e)
            {
                Log.writeline(Log.LogArea.Generic, TraceLevel.Error, "Could not find file : " + e);
                collectedItem.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                if (!collectedItems.ContainsKey(collectedItem.Id.ToString())) { collectedItems.Add(collectedItem.Id.ToString(), collectedItem); }
                returnFlag = OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
                // A missing file is reported as a TRUE definition result with a does-not-exist
                // flag, not as an error.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                dr.MessageString.Add(string.Format("File Not Found: {0}", e.Message));
                dr.MessageCode.Add(3);
                return returnFlag;
            }
            catch (System.Security.SecurityException e)
            {
                Log.writeline(Log.LogArea.Generic, TraceLevel.Error, "Access Denied : " + e.Message);
                collectedItem.Status = OvalEnum.SCStatus.ERROR_STATUS;
                if (!collectedItems.ContainsKey(collectedItem.Id.ToString())) { collectedItems.Add(collectedItem.Id.ToString(), collectedItem); }
                returnFlag = OvalEnum.Flag.ERROR_FLAG;
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                dr.MessageString.Add(string.Format("Access Denied: {0}", e.Message));
                dr.MessageCode.Add(2);
                return returnFlag;
            }
            catch (Exception e)
            {
                Log.writeline(Log.LogArea.Generic, TraceLevel.Error, e.ToString());
                collectedItem.Status = OvalEnum.SCStatus.ERROR_STATUS;
                if (!collectedItems.ContainsKey(collectedItem.Id.ToString())) { collectedItems.Add(collectedItem.Id.ToString(), collectedItem); }
                returnFlag = OvalEnum.Flag.ERROR_FLAG;
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                dr.MessageString.Add(String.Format("{0}:Exception", this.GetType().ToString()));
                dr.MessageCode.Add(2);
                return returnFlag;
            }
            finally
            {
                // Runs after every return in the try block, so impersonation started for a remote
                // target is always undone.
                iu.Revert();
            }
        }

        private static string GetOwner(global::Common.Target.Target t, FileInfo fi)
        {
            string retVal = null;
            // The cast throws for any target that is not a WindowsTarget; inside DoCollect that
            // exception reaches the general catch and yields an error item.
            WindowsTarget wt = (WindowsTarget)t;
            // Reads the owner from the file's security descriptor as a SID, which is then matched
            // against the target's known users and groups.
            SecurityIdentifier sid = (SecurityIdentifier)fi.GetAccessControl().GetOwner(typeof(SecurityIdentifier));
            Trustee tr = wt.GetTargetUser(sid);
            if (tr == null) tr = wt.GetTargetGroup(sid);
            // A user match wins over a group match; with neither, the raw SID string is returned.
            if (tr != null)
                retVal = tr.Name;
            else
                retVal = sid.Value;
            return retVal;
        }

        private static int GetFileChecksum(string filePath)
        {
            int headerSum = 0, checkSum = 0, status = 0;
            // MapFileAndCheckSum computes the image checksum and returns zero on success;
            // headerSum is filled but not used.
            status = NativeMethods.MapFileAndCheckSum(filePath, ref headerSum, ref checkSum);
            if (status == 0)//no error return status
            {
                return checkSum;
            }
            else
            {
                // Any nonzero status gives -1, which the caller stores as the ms_checksum text
                // "-1".
                return -1;
            }
        }
    }
}
