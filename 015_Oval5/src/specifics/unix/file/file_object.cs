/*
 * Collects file items from a Unix target for an OVAL file object and turns remote stat output into
 * item entities. DoCollect picks the search from filepath, or from path plus filename with
 * behaviors copied into the m_baseBehaviors field. It asks the target's FileFinder for directory
 * and name pairs and builds one file_item per pair through GetFileAttributes. When nothing
 * matches, it records DOES_NOT_EXIST items instead. GetFileAttributes reads stat data from the
 * target's path or file cache, or runs stat (Linux) or a Perl one-liner (other flavors) over the
 * SSH session and caches what it parses, with QuoteShellArgument wrapping the path in either
 * command.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using Oval5.Common;
using Oval5.Items;
using Finder = Oval5.specifics.unix.common.FileFinder;
using Oval5.specifics.unix.common;


namespace Oval5.specifics.unix.file
{
    /// <summary>
    /// XML-serialized object in the unix definitions namespace: filepath, path and filename are the
    /// search entities, and behaviors controls how a path search recurses.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class file_object : oval_objectType
    {
        /// <summary>
        /// Behaviors translated into the common type that FileFinder.SearchFiles takes. DoCollect
        /// sets it only when behaviors is present; otherwise it keeps whatever value it already
        /// holds and is passed on as it stands.
        /// </summary>
        private Oval5.Behaviors.FileBehaviors.FileBehaviors m_baseBehaviors;

        [System.Xml.Serialization.XmlElement("filename", typeof(EntityObjectStringType))]
        public EntityObjectStringType filename { get; set; }

        /// <summary>
        /// When filepath is set, the finder search uses it alone and path and behaviors play no
        /// part in that search.
        /// </summary>
        [System.Xml.Serialization.XmlElement("filepath", typeof(EntityObjectStringType))]
        public EntityObjectStringType filepath { get; set; }
        
        [System.Xml.Serialization.XmlElement("path", typeof(EntityObjectStringType))]
        public EntityObjectStringType path { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("behaviors", typeof(specifics.unix.common.behaviors.FileBehaviors), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        public specifics.unix.common.behaviors.FileBehaviors behaviors { get; set; }


        /// <summary>
        /// Checks the target for all files matching this object.
        /// </summary>
        /// <param name="t">target machine</param>
        /// <param name="dr">store the match results here</param>
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr) 
        {
            // Starts as NOT_COLLECTED and is replaced by COMPLETE on success or by ERROR in the
            // catch block.
            OvalEnum.Flag ret = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            // t must be a UnixTarget. The cast sits outside the try, so any other target type
            // throws to the caller instead of giving an ERROR result.
            global::Common.Target.UnixTarget ut = (global::Common.Target.UnixTarget)t;

            try 
            { // Error handling

                 // Items already held make a repeat call return at once as TRUE and COMPLETE,
                 // without querying the target again.
                 if (this.CollectedItems.Count > 0)
                 {
                   dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                   return OvalEnum.Flag.COMPLETE_FLAG;
                 }

                dr.result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

                // Each pair from the finder holds a directory in First and a file name in Second,
                // and an empty Second stands for the directory itself.
                Finder finder = (Finder)t.FileFinder;
                List<global::Common.Pair<string, string>> files = null;
                if (behaviors != null) {

                    m_baseBehaviors = new Oval5.Behaviors.FileBehaviors.FileBehaviors();
                    m_baseBehaviors.max_depth = behaviors.max_depth;
                    // Only max_depth and recurse are copied. An unrecognized or unset recurse
                    // value falls back to directories.
                    switch (behaviors.recurse) {
                        case unix.common.behaviors.FileBehaviorsRecurse.directories:
                            m_baseBehaviors.recurse = Oval5.Behaviors.FileBehaviors.FileBehaviorsRecurse.directories;
                            break;
                        case unix.common.behaviors.FileBehaviorsRecurse.symlinks:
                            m_baseBehaviors.recurse = Oval5.Behaviors.FileBehaviors.FileBehaviorsRecurse.symlinks;
                            break;
                        case unix.common.behaviors.FileBehaviorsRecurse.symlinksanddirectories:
                            m_baseBehaviors.recurse = Oval5.Behaviors.FileBehaviors.FileBehaviorsRecurse.symlinksanddirectories;
                            break;
                        default: // directories (also used if not set)
                            m_baseBehaviors.recurse = Oval5.Behaviors.FileBehaviors.FileBehaviorsRecurse.directories;
                            break;
                    }
                }
                if (filepath != null)
                {
                    files = finder.SearchFiles(this.filepath);
                }
                else
                {
                    files = finder.SearchFiles(path, filename, m_baseBehaviors);
                }

                // Merge in results.
                if (files != null && files.Count > 0)
                {
                    foreach (global::Common.Pair<string, string> p in files)
                    {
                        // entry without a file name
                        if (p.Second == "")
                        {
                            // The directory matched but carries no name. If the finder reports
                            // requested file names missing there, each becomes a DOES_NOT_EXIST
                            // item whose path is marked EXISTS, and the directory itself is not
                            // stat'ed.
                            List<string> missingFileNames = new List<string>();
                            if (finder.ReportFileNameDoesNotExist(p.First, filename, missingFileNames))
                            {
                                foreach (string missingName in missingFileNames)
                                {
                                    int id = t.GetNextItemId();
                                    file_item mf = new file_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                    mf.filepath = new Oval5.Items.EntityItemStringType(Oval5.Common.Common.BuildFilePath(p.First, missingName, t.PathSeparator));
                                    mf.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    mf.path = new Oval5.Items.EntityItemStringType(p.First);
                                    mf.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    mf.filename = new Oval5.Items.EntityItemStringType(missingName);
                                    mf.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    this.CollectedItems.Add(id.ToString(), mf);
                                }
                                continue;
                            }

                            // Otherwise the directory itself is stat'ed. A null result (failed
                            // command or no parsable output) has already been logged by
                            // GetFileAttributes and is skipped here without an item.
                            file_item f = this.GetFileAttributes(p.First, "", ut);
                            if (f != null)
                            {
                                // Makes sure the item carries a filename entity, empty for a
                                // directory entry.
                                if (f.filename == null)
                                {
                                    f.filename = new Oval5.Items.EntityItemStringType("");
                                }

                                // The dictionary key is a fresh id taken from the target's
                                // counter.
                                int id = ut.GetNextItemId();
                                this.CollectedItems.Add(id.ToString(), f);
                            }
                        }
                        else
                        {
                            // Named entries are stat'ed as directory plus file name, and failures
                            // are dropped without an item.
                            file_item f = this.GetFileAttributes(p.First, p.Second, ut);
                            if (f != null)
                            {
                                int id = ut.GetNextItemId();
                                this.CollectedItems.Add(id.ToString(), f);
                            }
                        }
                    }
                }
                else
                {
                    // No pairs were found, so record what does not exist, using filepath or path
                    // depending on which one drove the search.
                    if (filepath != null)
                    {
                        List<string> missingPaths = new List<string>();
                        // ReportFilePathDoesNotExist fills missingPaths, and each missing filepath
                        // becomes one item.
                        if (finder.ReportFilePathDoesNotExist(filepath, missingPaths))
                        {
                            foreach (string missing in missingPaths)
                            {
                                int id = t.GetNextItemId();
                                file_item mf = new file_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                string rPath = "";
                                string rFileName = "";
                                // SplitFilePath gives the directory and name parts of the missing
                                // filepath. A null result or a null part leaves that part as an
                                // empty string.
                                global::Common.Pair<string, string> pathSplit = Common.Common.SplitFilePath(missing, t.PathSeparator);
                                if (pathSplit != null)
                                {
                                    if (pathSplit.First != null)
                                    {
                                        rPath = pathSplit.First;
                                    }
                                    if (pathSplit.Second != null)
                                    {
                                        rFileName = pathSplit.Second;
                                    }
                                }

                                // folderType is reused as a scratch entity. It first holds the
                                // directory, to ask whether that exists, then the name, to ask
                                // whether it exists in that directory, so path and filename each
                                // get their own status.
                                EntityObjectStringType folderType = new EntityObjectStringType();

                                mf.filepath = new Oval5.Items.EntityItemStringType(missing);
                                mf.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                mf.path = new Oval5.Items.EntityItemStringType(rPath);
                                List<string> missingFiles = null;
                                folderType.text = rPath;
                                if (finder.ReportPathDoesNotExist(folderType, missingFiles))
                                {
                                    mf.path.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                }
                                else
                                {
                                    mf.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                }
                                missingFiles = null;
                                folderType.text = rFileName;
                                mf.filename = new Oval5.Items.EntityItemStringType(rFileName);
                                if (finder.ReportFileNameDoesNotExist(rPath, folderType, missingFiles))
                                {
                                    mf.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                }
                                else
                                {
                                    mf.filename.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                }
                                // The key is the id taken at the top of this iteration, the same
                                // id the item was constructed with.
                                this.CollectedItems.Add(id.ToString(), mf);
                            }
                        }
                    }
                    else
                    {
                        // For a path search, each missing directory becomes an item that carries
                        // only path, and the item status itself is set to DOES_NOT_EXIST.
                        List<string> missingPaths = new List<string>();
                        if (finder.ReportPathDoesNotExist(path, missingPaths))
                        {
                            foreach (string missing in missingPaths)
                            {
                                int id = t.GetNextItemId();
                                file_item mf = new file_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                mf.path = new Oval5.Items.EntityItemStringType(missing);
                                mf.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                this.CollectedItems.Add(id.ToString(), mf);
                            }
                        }
                    }
                   
                }   

                // Reached whether or not anything was found, so an empty collection still counts
                // as TRUE and COMPLETE.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                ret = OvalEnum.Flag.COMPLETE_FLAG;

            }
            catch (Exception e)
            {
                // Any exception during collection becomes ERROR and is logged with the target's
                // IP.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                ret = OvalEnum.Flag.ERROR_FLAG;
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
                    string.Format("file_object({0}): {1}", ut.IP, e.ToString()));
            }
            return ret;
        } // End of DoCollect method

        /// <summary>
        /// Use cache, or retrieve the stat data from the machine.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="filename"></param>
        /// <param name="ut"></param>
        /// <returns></returns>
        file_item GetFileAttributes(string path, string filename, global::Common.Target.UnixTarget ut)
        {
            // Returns null when the remote command fails or yields no usable line, and otherwise
            // returns a new EXISTS item. A directory entry (null or empty filename) is looked up
            // in PathCache under path and a file in FileCache under the joined filepath; a null
            // cached value counts as a miss.
            specifics.unix.common.StatData sd = null;
            // Make sure the leading slash is part of all cached filepaths
            string filepath = Oval5.Common.Common.BuildFilePath(path, filename, ut.PathSeparator);
            bool cached = false;
            if (filename == null || filename.Length == 0)
            {
                if (ut.PathCache.ContainsKey(path))
                {
                    sd = (specifics.unix.common.StatData)(ut.PathCache[path]);
                    cached = sd != null;
                }
            }
            else
            {
                if (ut.FileCache.ContainsKey(filepath))
                {
                    sd = (specifics.unix.common.StatData)(ut.FileCache[filepath]);
                    cached = sd != null;
                }
            }

            if (!cached)
            {
                // Load data from the target IP
                string cmd = null;
                bool ok = false;
                string data = null;
                uint ret = 0;

                // Both commands print the same seven space-separated fields: mode in hex, uid,
                // gid, access time, inode-change time, modify time and size. stat's %f is the raw
                // mode in hex and %X %Z %Y are seconds since the epoch; the Perl form prints the
                // same through File::stat, with %x for the mode.
                if (ut.Flavor == global::Common.Target.UnixTarget.UnixFlavor.LINUX) 
                    cmd = "stat --format \"%f %u %g %X %Z %Y %s\" " + QuoteShellArgument(filepath) + " 2>/dev/null";
                else
                    cmd = "perl -e 'use File::stat; $sb = stat($ARGV[0]); printf \"%x %s %s %s %s %s %s\\n\", $sb->mode, $sb->uid, $sb->gid, $sb->atime, $sb->ctime, $sb->mtime, $sb->size;' " + QuoteShellArgument(filepath);

                // A non-zero return from DoCommand is logged and yields null, and nothing is
                // cached.
                ret = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out data);
                if (ret != 0)
                {
                    pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, 
                        string.Format("file_object({0}): {1} failed.", ut.IP, cmd));
                    return null;
                }
                // Now parse the data
                char[] par = {' '};
                StringReader reader = new StringReader(data);

                // parse output into file_items
                while (!ok)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                        break;
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;
                    string[] items = line.Split(par, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length != 7)
                        continue; // Bad line - ignore
                    sd = new StatData();
                    if (sd.Load(items, 0))
                    {
                        // Bit 0x4000 of the mode decides whether the data goes to the path cache
                        // or the file cache.
                        if ((sd.Mode & 0x4000u) != 0)
                            ut.CachePath(filepath, sd);
                        else
                            ut.CacheFile(filepath, sd);
                        ok = true;
                    }
                    else
                        sd = null; // couldn't load the items
                }
                // no information could be collected
                if (!ok)
                {
                    pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
                        string.Format("file_object({0}): {1} returned no data.", ut.IP, cmd));
                    return null;
                }
            }

            // Fill it into a file_item
            int id = ut.GetNextItemId();
            file_item f = new file_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
            f.filepath = new Oval5.Items.EntityItemStringType(filepath);
            f.path = new Oval5.Items.EntityItemStringType(path);
            // A null filename leaves the filename entity unset, while an empty string still
            // produces one.
            if (filename != null)
            {
                f.filename = new Oval5.Items.EntityItemStringType(filename);
            }
            f.group_id = new EntityItemIntType(sd.Gid);
            f.user_id = new EntityItemIntType(sd.Uid);
            f.a_time = new EntityItemIntType(sd.AccessTime);
            f.c_time = new EntityItemIntType(sd.InodeChangeTime);
            f.m_time = new EntityItemIntType(sd.ModifiedTime);
            f.size = new EntityItemIntType(sd.Size);
            // The top four bits (mask 0xF000) give the file type. For example, mode 0x81A4 masks
            // to 0x8000, giving "regular"; any value not listed leaves type as an empty string.
            uint mode = sd.Mode;
            string filetype = "";
            if ((mode & 0xF000u) == 0x1000u)
                filetype = "fifo";
            else if ((mode & 0xF000u) == 0x2000u)
                filetype = "character";
            else if ((mode & 0xF000u) == 0x4000u)
                filetype = "directory";
            else if ((mode & 0xF000u) == 0x6000u)
                filetype = "block special";
            else if ((mode & 0xF000u) == 0x8000u)
                filetype = "regular";
            else if ((mode & 0xF000u) == 0xA000u)
                filetype = "symbolic link";
            else if ((mode & 0xF000u) == 0xC000u)
                filetype = "socket";
            // These type strings are the values a file_state type entity is compared against.
            f.type = new EntityItemStringType(filetype);

            // The low twelve bits are 0x800 set-user-id, 0x400 set-group-id and 0x200 sticky, then
            // read, write and execute for user, group and others. For example, mode 0x81A4 has low
            // bits 0x1A4 (octal 644), so uread, uwrite, gread and oread are true and the rest are
            // false.
            f.suid = new EntityItemBoolType((mode & 0x800u) != 0);
            f.sgid = new EntityItemBoolType((mode & 0x400u) != 0);
            f.sticky = new EntityItemBoolType((mode & 0x200u) != 0);

            f.uread = new EntityItemBoolType((mode & 0x100u) != 0);
            f.uwrite = new EntityItemBoolType((mode & 0x80u) != 0);
            f.uexec = new EntityItemBoolType((mode & 0x40u) != 0);

            f.gread = new EntityItemBoolType((mode & 0x20u) != 0);
            f.gwrite = new EntityItemBoolType((mode & 0x10u) != 0);
            f.gexec = new EntityItemBoolType((mode & 0x8u) != 0);

            f.oread = new EntityItemBoolType((mode & 0x4u) != 0);
            f.owrite = new EntityItemBoolType((mode & 0x2u) != 0);
            f.oexec = new EntityItemBoolType((mode & 0x1u) != 0);

            return f;
        }

        /// <summary>
        /// Quotes a value so the remote shell passes it as a single literal argument.
        /// </summary>
        private static string QuoteShellArgument(string value)
        {
            // Single quotes stop the shell from expanding the value, and each embedded quote
            // closes the string, adds an escaped quote and reopens it. For example, a'b becomes
            // 'a'\''b', and null becomes ''.
            return "'" + (value ?? "").Replace("'", "'\\''") + "'";
        }
    } // End of file_object class
} // End of Oval5.specifics.unix.file namespace
