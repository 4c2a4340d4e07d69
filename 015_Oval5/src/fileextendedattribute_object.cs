/*
 * Gathers the value of one named extended attribute from files on a Unix target and records each
 * result as an item in CollectedItems. DoCollect resolves the file set through the target's file
 * finder, using filepath if set or else path, filename and behaviors. It hands each found file to
 * GetAttributeValue, which runs a shell command over the target's SSH session and parses
 * "name=value" lines. When a search turns up nothing, DoCollect adds items marked does-not-exist
 * for the missing file paths, paths or file names. Items are keyed by the string form of an id
 * drawn from the target's item counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using global::Common;
using global::Common.Target;
using pelsaTro.Common;
using Oval5;
using Oval5.Common;
using Oval5.Items;
using Oval5.Behaviors.FileBehaviors;
using Oval5.FileFinders;

namespace Oval5
{
    /// <summary>
    /// Object entities are plain settable properties; filepath and the path/filename pair are
    /// alternative ways to pick files, and attribute_name names the attribute to read.
    /// </summary>
    public class fileextendedattribute_object : oval_objectType
    {
        private FileBehaviors m_behaviors;
        [XmlElement("behaviors", typeof(FileBehaviors), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        public FileBehaviors behaviors
        {
            get { return m_behaviors; }
            set { m_behaviors = value; }
        }
        private EntityObjectStringType m_filepath;
        public EntityObjectStringType filepath
        {
            get { return m_filepath; }
            set { m_filepath = value; }
        }
        private EntityObjectStringType m_path;
        public EntityObjectStringType path
        {
            get { return m_path; }
            set { m_path = value; }
        }
        private EntityObjectStringType m_filename;
        public EntityObjectStringType filename
        {
            get { return m_filename; }
            set { m_filename = value; }
        }
        private EntityObjectStringType m_attribute_name;
        public EntityObjectStringType attribute_name
        {
            get { return m_attribute_name; }
            set { m_attribute_name = value; }
        }

        /// <summary>
        /// Returns NOT_COLLECTED_FLAG on bad input, COMPLETE_FLAG once the search and reporting
        /// finish, and ERROR_FLAG if anything throws, setting dr.result to match.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

            try
            {
                // A non-empty CollectedItems means an earlier call already ran, so collection is
                // skipped and nothing is searched again.
                if (this.CollectedItems.Count > 0)
                {
                    // already collected, just return TRUE_RESULT and COMPLETE_FLAG
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    return OvalEnum.Flag.COMPLETE_FLAG;
                }

                dr.result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

                // Without an attribute name there is nothing to query, so the call stops with
                // dr.result left at NOT_EVALUATED_RESULT.
                if (attribute_name == null)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0,
                        "fileextendedattribute_object({0}): Attribute name not specified.", t.IP);
                    return flag;
                }

                // The commands built later are Unix shell commands sent over the SSH session of a
                // UnixTarget, so other target kinds are rejected here.
                if (!(t is UnixTarget))
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0,
                       "fileextendedattribute_object({0}): Non-Unix Target", t.IP);
                    return flag;
                }

                UnixTarget ut = (UnixTarget)t;

                //
                // buildup file list
                //
                BaseFileFinder unixFileFinder = null;
                List<Pair<string, string>> pathFilenameList = null;
                // The target's finder is cast to BaseFileFinder; a finder of any other type makes
                // the cast throw, which the catch block turns into ERROR_FLAG.
                unixFileFinder = (BaseFileFinder)t.FileFinder;
                // filepath wins when both forms are set; path, filename and behaviors are only
                // used when filepath is null.
                if (this.filepath != null)
                {
                    pathFilenameList = unixFileFinder.SearchFiles(this.filepath);
                }
                else
                {
                    pathFilenameList = unixFileFinder.SearchFiles(this.path, this.filename, this.behaviors);
                }

                if (pathFilenameList != null && pathFilenameList.Count > 0)
                {
                    // now, collect the attribute for all files in the list one by one
                    foreach (Pair<string, string> path_filename_str in pathFilenameList)
                    {
                        // An empty file name in a pair means the path matched but no file was
                        // found in it, so missing names are reported instead of queried.
                        if (path_filename_str.Second == "")
                        {
                            // report missing file
                            List<string> non_existing_matched_path_filenames = new List<string>();
                            // The finder fills the list with the file names that do not exist
                            // under this path; each gets its own item whose path exists but whose
                            // filepath and filename do not.
                            if (unixFileFinder.ReportFileNameDoesNotExist(path_filename_str.First, this.filename, non_existing_matched_path_filenames))
                            {
                                foreach (string non_existing_filename_str in non_existing_matched_path_filenames)
                                {
                                    int itemId = t.GetNextItemId();
                                    fileextendedattribute_item item = new fileextendedattribute_item(
                                        itemId,
                                        "",
                                        OvalEnum.Datatype.STRING_TYPE,
                                        true /* is object entity */,
                                        OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                    item.filepath = new EntityItemStringType(
                                        Common.Common.BuildFilePath(path_filename_str.First, non_existing_filename_str, t.PathSeparator));
                                    item.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    item.path = new EntityItemStringType(path_filename_str.First);
                                    item.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    item.filename = new EntityItemStringType(non_existing_filename_str);
                                    item.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    this.CollectedItems.Add(itemId.ToString(), item);
                                }
                            }
                        }
                        else
                        {
                            // A real file: the attribute lookup adds at most one item and does not
                            // report failure back here.
                            GetAttributeValue(path_filename_str.First, path_filename_str.Second, ut);
                        }
                    }
                } // if(PathFilenameList != null && PathFilenameList.Count > 0)
                else
                {
                    // report missing paths/files
                    if (this.filepath != null)
                    {
                        List<string> NonExistingMatchedFilePaths = new List<string>();
                        // No file matched, so the finder lists the file paths that do not exist;
                        // the items built below carry their full path plus split parts when a
                        // split is possible.
                        if (unixFileFinder.ReportFilePathDoesNotExist(this.filepath, NonExistingMatchedFilePaths))
                        {
                            // This list is created once and shared by every loop pass, so entries
                            // written by the finder accumulate across file paths.
                            List<string> NonExistingMatchedPathFilenames = new List<string>();
                            foreach (string filePathStr in NonExistingMatchedFilePaths)
                            {
                                int itemId = t.GetNextItemId();
                                // SplitFilePath may return null, in which case the item keeps only
                                // its filepath and gets no path or filename entities.
                                Pair<string, string> pathFilenamePair = t.SplitFilePath(filePathStr);
                                fileextendedattribute_item item = new fileextendedattribute_item(itemId, "", OvalEnum.Datatype.STRING_TYPE, true,
                                    OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                item.filepath = new EntityItemStringType(filePathStr);
                                item.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                if (pathFilenamePair != null)
                                {
                                    // Equality checks with ALL_CHECK are built from the split
                                    // parts so the finder can test this exact directory and exact
                                    // name for existence.
                                    EntityObjectStringType objPathStr = new EntityObjectStringType();
                                    objPathStr.text = pathFilenamePair.First;
                                    objPathStr._check = OvalEnum.Check.ALL_CHECK;
                                    objPathStr._operation = OvalEnum.Operation.EQUALS_OPERATION;

                                    EntityObjectStringType objFileNameStr = new EntityObjectStringType();
                                    objFileNameStr.text = pathFilenamePair.Second;
                                    objFileNameStr._operation = OvalEnum.Operation.EQUALS_OPERATION;
                                    objFileNameStr._check = OvalEnum.Check.ALL_CHECK;

                                    item.path = new EntityItemStringType(pathFilenamePair.First);

                                    // The path part may exist even though the full file path does
                                    // not; its status records which of the two is missing.
                                    if (unixFileFinder.ReportPathDoesNotExist(objPathStr, NonExistingMatchedPathFilenames))
                                    {
                                        item.path.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    }
                                    else
                                    {
                                        item.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    }

                                    item.filename = new EntityItemStringType(pathFilenamePair.Second);
                                    if (unixFileFinder.ReportFileNameDoesNotExist(pathFilenamePair.First, objFileNameStr, NonExistingMatchedPathFilenames))
                                    {
                                        item.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    }
                                    else
                                    {
                                        item.filename.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    }
                                }
                                CollectedItems.Add(itemId.ToString(), item);
                            }//foreach (string filePathStr in NonExistingMatchedFilePaths)
                        }
                    }
                    else
                    {
                        // With path/filename selection and no match, only the missing paths are
                        // reported; these items set the item's own Status and fill in only path.
                        List<string> NonExistingMatchedPaths = new List<string>();
                        if (unixFileFinder.ReportPathDoesNotExist(this.path, NonExistingMatchedPaths))
                        {
                            foreach (string pathStr in NonExistingMatchedPaths)
                            {
                                int itemId = t.GetNextItemId();
                                fileextendedattribute_item item = new fileextendedattribute_item(itemId, "", OvalEnum.Datatype.STRING_TYPE, true,
                                    OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                item.path = new EntityItemStringType(pathStr);
                                item.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                CollectedItems.Add(itemId.ToString(), item);
                            }
                        }
                    }
                }

                // Reaching here counts as complete even if no item was added, for example when
                // every attribute lookup found no value.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0,
                    "fileextendedattribute_object({0}): {1}", t.IP, e.ToString());
            }

            return flag;
        }

        /// <summary>
        /// Wraps a value in single quotes so the shell takes it literally; an embedded quote
        /// becomes '\'' so O'Brien yields 'O'\''Brien', and null yields the empty quoted string ''.
        /// </summary>
        private static string ShellQuote(string value)
        {
            if (value == null)
            {
                return "''";
            }
            return "'" + value.Replace("'", "'\\''") + "'";
        }

        private void GetAttributeValue(string path, string filename, UnixTarget ut)
        {
            string cmd = "";
            // The full path is reused both in the command and as the item's filepath entity.
            string fullFilePath = ut.PathCombine(path, filename);
            string output = null;
            //We need to post-process the output (to add the leading "<key>="), 
            //so we can't rely on plug-in.
            if (ut.Flavor == UnixTarget.UnixFlavor.LINUX)
            {
                // On Linux, getfattr errors are discarded, grep keeps only lines that start with
                // the attribute name followed by "=", and sed strips double quotes around the
                // printed value.
                cmd = "getfattr -n " + ShellQuote(attribute_name.text) + " " + ShellQuote(fullFilePath) +
                           " 2>/dev/null | grep " + ShellQuote("^" + attribute_name.text + "=") + " | sed s/\\\"//g";
            }
            else if (ut.Flavor == UnixTarget.UnixFlavor.SOLARIS)
            {
                // On Solaris a Perl one-liner reads the attribute via File::ExtAttr and prints
                // "name=value" only when the attribute is defined; file and name reach the script
                // as quoted arguments, not pasted into the Perl code.
                cmd = "perl -e 'use File::ExtAttr \":all\"; use IO::File; my $attr = getfattr($ARGV[0], $ARGV[1]); " +
                    "if (defined($attr)) { print $ARGV[1], \"=\", $attr, \"\\n\"; }' " +
                    ShellQuote(fullFilePath) + " " + ShellQuote(attribute_name.text);
            }
            else
            {
                // Any other flavor adds no item and logs nothing.
                return;//unknown flavor
            }

            // A non-zero return value covers failure of the whole pipeline; in that case the
            // output is not parsed and no item is added.
            uint retVal = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out output);
            if (retVal != 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0,
                    "fileextendedattribute_object({0}): Cannot execute: '{1}', retval = {2}", ut.IP, cmd, retVal);
                return;
            }

            //look for desired attribute in output:
            StringReader sr = new StringReader(output);
            // Each line must split into exactly two parts on "="; for "user.comment=hello" the
            // tokens are "user.comment" and "hello", while a value holding another "=" gives three
            // tokens and the line is skipped.
            char[] delim = { '=' };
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
                string[] tokens = line.Split(delim);
                if (tokens.Length != 2)
                {
                    continue;
                }
                // A line whose value is empty after trimming is skipped, so an attribute with an
                // empty value is treated as not found.
                string value = tokens[1].Trim();
                if (value.Length < 1)
                {
                    continue;
                }

                //found value
                int itemId = ut.GetNextItemId();
                // Only the value text from the line is stored; the name entity comes from
                // attribute_name, not from the left-hand token.
                fileextendedattribute_item item = new fileextendedattribute_item(itemId, "", OvalEnum.Datatype.STRING_TYPE, true,
                    OvalEnum.SCStatus.EXISTS_STATUS);
                item.filepath = new EntityItemStringType(fullFilePath);
                item.path = new EntityItemStringType(path);
                item.filename = new EntityItemStringType(filename);
                item.attribute_name = new EntityItemStringType(attribute_name.text);
                item.value = new EntityItemAnySimpleType(value);
                CollectedItems.Add(itemId.ToString(), item);
                // The first usable line ends the method, so at most one item is added per file.
                return;
            }

            // Reached when the output has no usable "name=value" line; a warning is logged and no
            // does-not-exist item is added.
            Log.Logger.TraceEvent(TraceEventType.Warning, 0,
                    "fileextendedattribute_object({0}): Cannot obtain value for attribute: '{1}', from file: {2}",
                    ut.IP, attribute_name.text, fullFilePath);
        }
    }
}
