/*
 * Implements textfilecontent54 collection and evaluation. textfilecontent54_object finds files
 * through the target's file finder, reads them, and turns regular-expression matches into
 * textfilecontent54_item records; textfilecontent54_state then compares those items against
 * expected values. DoCollect chooses files by filepath or by path plus filename, records
 * DOES_NOT_EXIST items for anything the finder reports as missing, and hands each file it finds to
 * GetItems. Depending on the Multiline option built from the behaviors, GetItems matches the
 * pattern per trimmed line or across the whole text. Matches are numbered from 1, and only those
 * whose number passes the instance filter are added to the inherited CollectedItems, keyed by item
 * id.
 */
#region Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

using global::Common;
using global::Common.Target;

using pelsaTro.Common;

using Oval5.Behaviors.FileBehaviors;
using Oval5.Common;
using Oval5.FileFinders;
using Oval5.Items;


#endregion

namespace Oval5
{
    #region textfilecontent54_item

    /// <summary>
    /// Serializable record for either one pattern match or one missing file or directory; DoCollect
    /// and the match methods fill it, and textfilecontent54_state.Compare reads it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent", IsNullable = false)]
    public class textfilecontent54_item : ItemEntity
    {
        public textfilecontent54_item()
            : base()
        {
        }

        /// <summary>
        /// The collectors in this file always pass an empty value, STRING_TYPE and true here, with
        /// EXISTS_STATUS for matches and DOES_NOT_EXIST_STATUS for missing files.
        /// </summary>
        public textfilecontent54_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
        }

        /// <summary>
        /// filepath, path and filename name the file a match came from; on missing-file items some
        /// of them stay null, depending on which branch of DoCollect built the item.
        /// </summary>
        private EntityItemStringType m_filepath;

        private EntityItemStringType m_path;

        private EntityItemStringType m_filename;

        private EntityItemStringType m_pattern;

        /// <summary>
        /// The 1-based position of this match among the matches counted in its file, taken from the
        /// running counter in the match methods.
        /// </summary>
        private EntityItemIntType m_instance;

        /// <summary>
        /// The whole text matched by the pattern, which is the single capture of group 0.
        /// </summary>
        private EntityItemStringType m_text;

        /// <summary>
        /// Captures of groups 1 and up, in group order and, for a group repeated by a quantifier,
        /// in capture order; the list stays null when no such capture exists.
        /// </summary>
        private List<EntityItemStringType> m_subexpression;

        public EntityItemStringType filepath
        {
            get
            {
                return this.m_filepath;
            }
            set
            {
                this.m_filepath = value;
            }
        }

        public EntityItemStringType path
        {
            get
            {
                return this.m_path;
            }
            set
            {
                this.m_path = value;
            }
        }

        public EntityItemStringType filename
        {
            get
            {
                return this.m_filename;
            }
            set
            {
                this.m_filename = value;
            }
        }

        public EntityItemStringType pattern
        {
            get
            {
                return this.m_pattern;
            }
            set
            {
                this.m_pattern = value;
            }
        }

        public EntityItemIntType instance
        {
            get
            {
                return this.m_instance;
            }
            set
            {
                this.m_instance = value;
            }
        }

        public EntityItemStringType text
        {
            get
            {
                return this.m_text;
            }
            set
            {
                this.m_text = value;
            }
        }

        public List<EntityItemStringType> subexpression
        {
            get
            {
                return this.m_subexpression;
            }
            set
            {
                this.m_subexpression = value;
            }
        }
    }

    #endregion

    #region textfilecontent54_object

    /// <summary>
    /// Describes which files to read and what to match in them; DoCollect fills CollectedItems on
    /// its first call, and later calls return at once without searching again.
    /// </summary>
    public class textfilecontent54_object : oval_objectType
    {
        /// <summary>
        /// Optional flags: RegexOptionsFromBehaviors turns them into RegexOptions, and SearchFiles
        /// also receives them when the search uses path and filename.
        /// </summary>
        private Textfilecontent54Behaviors m_behaviors;

        /// <summary>
        /// When this is non-null, SearchFiles and the missing-path reporting use it in place of
        /// path, filename and behaviors.
        /// </summary>
        private EntityObjectStringType m_filepath;

        private EntityObjectStringType m_path;

        private EntityObjectStringType m_filename;

        /// <summary>
        /// pattern and instance must both be set, or GetMatchesSingleLine and GetMatchesMultiLine
        /// return without producing any items.
        /// </summary>
        private EntityObjectStringType m_pattern;

        private EntityObjectIntType m_instance;

        [System.Xml.Serialization.XmlElementAttribute("behaviors", typeof(Textfilecontent54Behaviors), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        public Textfilecontent54Behaviors behaviors
        {
            get
            {
                return this.m_behaviors;
            }
            set
            {
                this.m_behaviors = value;
            }
        }

        public EntityObjectStringType filepath
        {
            get
            {
                return this.m_filepath;
            }
            set
            {
                this.m_filepath = value;
            }
        }

        public EntityObjectStringType path
        {
            get
            {
                return this.m_path;
            }
            set
            {
                this.m_path = value;
            }
        }

        public EntityObjectStringType filename
        {
            get
            {
                return this.m_filename;
            }
            set
            {
                this.m_filename = value;
            }
        }

        public EntityObjectStringType pattern
        {
            get
            {
                return this.m_pattern;
            }
            set
            {
                this.m_pattern = value;
            }
        }

        public EntityObjectIntType instance
        {
            get
            {
                return this.m_instance;
            }
            set
            {
                this.m_instance = value;
            }
        }

        /// <summary>
        /// Returns the collection flag and sets dr.result. A completed search gives TRUE_RESULT
        /// even when nothing matched. Any exception gives ERROR_RESULT with ERROR_FLAG, and this
        /// includes a target whose FileFinder is not a BaseFileFinder, since the cast below throws.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            try
            {
                // Items that are already present are reused as they stand, so on a later call no
                // file is searched or read again.
                if (CollectedItems.Count > 0)
                {
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    return OvalEnum.Flag.COMPLETE_FLAG;
                }

                dr.result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
                // The options are computed once here and passed to every file, so all files are
                // matched in the same way.
                RegexOptions ro = this.RegexOptionsFromBehaviors();
                BaseFileFinder BaseFileFinder = null;
                List<Pair<string, string>> results = null;
                {
                    BaseFileFinder = (BaseFileFinder) t.FileFinder;

                    // Each result pair is used as a directory (First) and a file name (Second).
                    if (filepath != null)
                    {
                        results = BaseFileFinder.SearchFiles(filepath);
                    }
                    else
                    {
                        // Without filepath, the behaviors are passed along with path and filename
                        // so that the finder can apply them to the search.
                        results = BaseFileFinder.SearchFiles(this.path, this.filename, this.behaviors);
                    }
                }

                if (results != null && results.Count > 0)
                {
                    foreach (Pair<string, string> pair in results)
                    {
                        // An empty Second marks a directory that was found without the requested
                        // file, so the names the finder reports as missing there are recorded
                        // instead of reading content.
                        if ("" == pair.Second)
                        {
                            List<string> results0 = new List<string>();
                            if (BaseFileFinder.ReportFileNameDoesNotExist(pair.First, this.filename, results0))
                            {
                                //go through results0 list and add item for each file
                                foreach (string filename in results0)
                                {
                                    int id = t.GetNextItemId();
                                    textfilecontent54_item NotExist = new textfilecontent54_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                    // filepath joins the directory that was found with the missing
                                    // name, using the target's separator; like filename, it gets
                                    // DOES_NOT_EXIST, while path gets EXISTS.
                                    NotExist.filepath = new EntityItemStringType(Oval5.Common.Common.BuildFilePath(pair.First, filename, t.PathSeparator));
                                    NotExist.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    NotExist.path = new EntityItemStringType(pair.First);
                                    NotExist.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    NotExist.filename = new EntityItemStringType(filename);
                                    NotExist.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;

                                    CollectedItems.Add(id.ToString(), NotExist);
                                }
                            }
                        }
                        else
                        {
                            // A file was found, so it is read and one item is added for each match
                            // that is kept.
                            GetItems(pair.First, pair.Second, t, ro);
                        }
                    }
                }
                else
                {
                    // no discrete files found, then check to see if result is do not exist
                    if (filepath != null)
                    {
                        List<string> results0 = new List<string>();
                        // Nothing was found by filepath, so each path the finder reports as
                        // missing becomes an item; it is split into directory and name so that
                        // each part can get its own status.
                        if (BaseFileFinder.ReportFilePathDoesNotExist(filepath, results0))
                        {
                            List<string> results1 = new List<string>();
                            foreach (string pathstring in results0)
                            {
                                int id = t.GetNextItemId();
                                // SplitFilePath may return null; the item then carries only
                                // filepath, with no path or filename entity.
                                Pair<string, string> pair = t.SplitFilePath(pathstring);
                                textfilecontent54_item NotExist = new textfilecontent54_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                NotExist.filepath = new EntityItemStringType(pathstring);
                                NotExist.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                if (pair != null)
                                {
                                    // epath and efilename are one-off EQUALS and ALL_CHECK
                                    // entities, built only to ask the finder whether the directory
                                    // exists and whether the name exists within it.
                                    EntityObjectStringType epath = new EntityObjectStringType();
                                    epath.text = pair.First;
                                    epath._check = OvalEnum.Check.ALL_CHECK;
                                    epath._operation = OvalEnum.Operation.EQUALS_OPERATION;
                                    EntityObjectStringType efilename = new EntityObjectStringType();
                                    efilename.text = pair.Second;
                                    efilename._operation = OvalEnum.Operation.EQUALS_OPERATION;
                                    efilename._check = OvalEnum.Check.ALL_CHECK;
                                    NotExist.path = new EntityItemStringType(pair.First);
                                        
                                    // If the directory is missing, path gets DOES_NOT_EXIST;
                                    // otherwise path gets EXISTS, and the next probe decides the
                                    // status of filename.
                                    if (BaseFileFinder.ReportPathDoesNotExist(epath, results1))
                                    {
                                        NotExist.path.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    }
                                    else
                                    {
                                        NotExist.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    }
                                    NotExist.filename = new EntityItemStringType(pair.Second);

                                    if (BaseFileFinder.ReportFileNameDoesNotExist(pair.First, efilename, results1))
                                    {
                                        NotExist.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    }
                                    else
                                    {
                                        NotExist.filename.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    }
                                }

                                CollectedItems.Add(id.ToString(), NotExist);
                            }
                        }
                    }
                    else
                    {
                        List<string> results0 = new List<string>();
                        // A path-only search with no hits: each directory the finder reports as
                        // missing becomes an item with only path set, and DOES_NOT_EXIST goes on
                        // the item's own Status rather than on an entity status.
                        if (BaseFileFinder.ReportPathDoesNotExist(path, results0))
                        {
                            foreach (string pathstring in results0)
                            {
                                int id = t.GetNextItemId();
                                textfilecontent54_item NotExist = new textfilecontent54_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                NotExist.path = new EntityItemStringType(pathstring);
                                NotExist.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;

                                CollectedItems.Add(id.ToString(), NotExist);
                            }
                        }
                    }
                }
                // Reached after every branch, including those that add no items, so an empty
                // search still counts as a complete collection.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("textfilecontent54_object({0}): {1}", t.IP, e.ToString()));
            }
            return flag;
        }

        /// <summary>
        /// Retrieves the file and collects the items whose content matches the pattern.
        /// </summary>
        /// <param name="path">Input: Absolute path of file to search</param>
        /// <param name="filename">Input: filename w/o path</param>
        /// <param name="t">Target that retrieves the file.</param>
        /// <param name="ro">Regular expression options taken from the behaviors.</param>
        private void GetItems(string path, string filename, Target t, RegexOptions ro)
        {
            // Reads one file and hands its content to the line-by-line or the whole-content
            // matcher.
            bool retval = false;
            string content = null;
            // PathCombine builds the path used to read the file, while the items record the path
            // built by BuildFilePath with the target separator.
            string pathtocheck = t.PathCombine(path, filename);
            BaseFileFinder BaseFileFinder = (BaseFileFinder) t.FileFinder;
            // Retrieve fills content through the ref argument; when it returns false, the file
            // yields no items and nothing is logged here.
            retval = BaseFileFinder.Retrieve(pathtocheck, ref content);

            if (!retval)
            {
                return;
            }

            // Only the Multiline flag chooses the mode; ignore_case or singleline alone keep
            // line-by-line matching.
            if (0 == (ro & RegexOptions.Multiline))
            {
                GetMatchesSingleLine(path, filename, content, t, ro);
            }
            else
            {
                GetMatchesMultiLine(path, filename, content, t, ro);
            }
        }

        /// <summary>
        /// Matches the pattern against each trimmed, non-blank line and takes at most the first
        /// match on a line, so a line with two matches counts once. Example: lines "a=1", "" and "
        /// b=2" with pattern (\w)=(\d) give instances 1 and 2; the first has text "a=1" and
        /// subexpressions "a" and "1".
        /// </summary>
        private void GetMatchesSingleLine(string path, string filename, string content, Target t, RegexOptions ro)
        {
            if (null == this.instance || null == this.pattern)
            {
                return;
            }
            // Counts the matching lines seen so far across the whole file, and so drives instance
            // numbering.
            int i = 0;
            StringReader reader = new StringReader(content);
            while (true)
            {
                string lineinfile = reader.ReadLine();
                if (lineinfile == null)
                {
                    break;
                }
                // Because of trimming, leading and trailing whitespace never reaches the pattern,
                // so ^ matches at the first non-blank character.
                lineinfile = lineinfile.Trim();
                if ("" == lineinfile)
                {
                    continue;
                }
                Match m = null;
                try
                {
                    //Compare current line with pattern
                    m = Regex.Match(lineinfile, this.pattern.text, ro);
                }
                catch (Exception e)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0,
                        String.Format("textfilecontent54_object({0}): {1}", t.IP, e.ToString()));
                    // A pattern that cannot be parsed fails on the first non-blank line, so the
                    // error is logged once and the remaining lines are skipped.
                    break;
                }
                if (m != null && m.Success)
                {
                    #region
                    bool isFirst = false;
                    int id = 0;
                    textfilecontent54_item tempItem = null;
                    // Group 0 is always present in a successful match, so the item is created on
                    // the first pass of this loop.
                    for (int j = 0; j < m.Groups.Count; j++)
                    {
                        if (null == tempItem)
                        {
                            id = t.GetNextItemId();
                            tempItem = new textfilecontent54_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                            tempItem.filepath = new EntityItemStringType(Oval5.Common.Common.BuildFilePath(path, filename, t.PathSeparator));
                            tempItem.path = new EntityItemStringType(path);
                            tempItem.filename = new EntityItemStringType(filename);
                            tempItem.pattern = new EntityItemStringType(pattern.text);
                            tempItem.instance = new EntityItemIntType(i + 1); // instances count from 1, as the filter below
                        }
                        // The first capture seen, which is group 0's whole match, becomes text.
                        // Every later capture of groups 1 and up is appended to subexpression, so
                        // a repeated group adds each repetition and a group that took no part adds
                        // nothing.
                        foreach (Capture c in m.Groups[j].Captures)
                        {
                            if (!isFirst)
                            {
                                tempItem.text = new EntityItemStringType(c.Value);
                                isFirst = true;
                                continue;
                            }
                            if (null == tempItem.subexpression)
                            {
                                tempItem.subexpression = new List<EntityItemStringType>();
                            }

                            tempItem.subexpression.Add(new EntityItemStringType(c.Value));
                        }
                    }
                    //if we processed at least one capture into the temp Item
                    if (tempItem != null)
                    {
                        // After the increment, i equals this item's instance number; the id has
                        // already been drawn, so a match that the filter drops still uses one.
                        i++;
                        //if current instance is in the instance range, set the result to tmpItem
                        if (oval_testType.IntValueCompare(i, instance.IntValue, instance._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                        {
                            // With instance 2 and an equals operation, only the second matching
                            // line gets here; the item id, as text, is the key.
                            CollectedItems.Add(id.ToString(), tempItem);
                        }
                    }
                    #endregion
                }
            }
        }
        /// <summary>
        /// Matches the pattern across the whole content, so a single line can yield several matches
        /// and a match can span lines; instance numbering and capture handling work as in
        /// GetMatchesSingleLine.
        /// </summary>
        private void GetMatchesMultiLine(string path, string filename, string content, Target t, RegexOptions ro)
        {
            if (null == this.instance || null == this.pattern)
            {
                return;
            }
            Regex regex = null;
            try
            {
                // The Regex is built once and reused for every match, and a bad pattern is found
                // before any item is created; the error is logged, and the file then yields no
                // items.
                regex = new Regex(this.pattern.text, ro);
            }
            catch (Exception e)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("textfilecontent54_object({0}): {1}", t.IP, e.ToString()));
                return;
            }
            // Matches runs over the untrimmed content, so, unlike line mode, whitespace and blank
            // lines stay visible to the pattern.
            MatchCollection mc = regex.Matches(content);
            int i = 0;
            foreach (Match m in mc)
            {
                #region
                bool isFirst = false;
                int id = 0;
                textfilecontent54_item tempItem = null;
                for (int j = 0; j < m.Groups.Count; j++)
                {
                    if (null == tempItem)
                    {
                        id = t.GetNextItemId();
                        tempItem = new textfilecontent54_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                        tempItem.filepath = new EntityItemStringType(Oval5.Common.Common.BuildFilePath(path, filename, t.PathSeparator));
                        tempItem.path = new EntityItemStringType(path);
                        tempItem.filename = new EntityItemStringType(filename);
                        tempItem.pattern = new EntityItemStringType(pattern.text);
                        tempItem.instance = new EntityItemIntType(i + 1); // instances count from 1, as the filter below
                    }
                    foreach (Capture c in m.Groups[j].Captures)
                    {
                        if (!isFirst)
                        {
                            tempItem.text = new EntityItemStringType(c.Value);
                            isFirst = true;
                            continue;
                        }
                        if (null == tempItem.subexpression)
                        {
                            tempItem.subexpression = new List<EntityItemStringType>();
                        }

                        tempItem.subexpression.Add(new EntityItemStringType(c.Value));
                    }
                }
                //if we processed at least one capture into the temp Item
                if (tempItem != null)
                {
                    // i counts matches across the whole content, not lines, so two matches on one
                    // line get instances 1 and 2.
                    i++;
                    //if current instance is in the instance range, set the result to tmpItem
                    if (oval_testType.IntValueCompare(i, instance.IntValue, instance._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        CollectedItems.Add(id.ToString(), tempItem);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Maps the three behavior flags to RegexOptions, and a null behaviors object gives None.
        /// Example: ignore_case and multiline both set give IgnoreCase | Multiline, which also
        /// switches GetItems to whole-content matching.
        /// </summary>
        private RegexOptions RegexOptionsFromBehaviors()
        {
            RegexOptions ro = RegexOptions.None;
            if (behaviors != null)
            {
                ro = RegexOptions.None;
                if (behaviors.ignore_case)
                {
                    ro = ro | RegexOptions.IgnoreCase;
                }
                if (behaviors.multiline)
                {
                    ro = ro | RegexOptions.Multiline;
                }
                // In line mode Singleline has no visible effect, because ReadLine removes line
                // breaks before matching.
                if (behaviors.singleline)
                {
                    ro = ro | RegexOptions.Singleline;
                }
            }
            return ro;
        }
    }
    #endregion

    #region textfilecontent54_state

    /// <summary>
    /// Expected values that Compare checks against a collected textfilecontent54_item; each entity
    /// left null is not checked.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent", IsNullable = false)]
    public class textfilecontent54_state : oval_stateType
    {
        private EntityStateStringType m_filepath;

        private EntityStateStringType m_path;

        private EntityStateStringType m_filename;

        private EntityStateStringType m_pattern;

        private EntityStateIntType m_instance;

        /// <summary>
        /// text and subexpression are AnySimpleType here, but Compare still tests them with the
        /// string comparison.
        /// </summary>
        private EntityStateAnySimpleType m_text;

        private EntityStateAnySimpleType m_subexpression;

        public EntityStateStringType filepath
        {
            get
            {
                return this.m_filepath;
            }
            set
            {
                this.m_filepath = value;
            }
        }

        public EntityStateStringType path
        {
            get
            {
                return this.m_path;
            }
            set
            {
                this.m_path = value;
            }
        }

        public EntityStateStringType filename
        {
            get
            {
                return this.m_filename;
            }
            set
            {
                this.m_filename = value;
            }
        }

        public EntityStateStringType pattern
        {
            get
            {
                return this.m_pattern;
            }
            set
            {
                this.m_pattern = value;
            }
        }

        public EntityStateIntType instance
        {
            get
            {
                return this.m_instance;
            }
            set
            {
                this.m_instance = value;
            }
        }

        public EntityStateAnySimpleType text
        {
            get
            {
                return this.m_text;
            }
            set
            {
                this.m_text = value;
            }
        }

        public EntityStateAnySimpleType subexpression
        {
            get
            {
                return this.m_subexpression;
            }
            set
            {
                this.m_subexpression = value;
            }
        }

        /// <summary>
        /// Checks filepath, path, filename, pattern, instance, text and subexpression in that order
        /// and returns the first result that is not TRUE_RESULT; with no entity set, the result is
        /// TRUE_RESULT.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration ret = OvalEnum.ResultEnumeration.TRUE_RESULT;

            /// -------------------------------------------------------------------
            /// verify that the item is a textfilecontent54_item
            /// -------------------------------------------------------------------
            if (item.GetType() != typeof(textfilecontent54_item))
            {
                // Only exact textfilecontent54_item instances are compared; anything else,
                // including an instance of a subclass, gives ERROR_RESULT.
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }

            /// -------------------------------------------------------------------
            /// type-cast to a textfilecontent54_item
            /// -------------------------------------------------------------------
            try
            {
                // An entity the item lacks throws when read, such as filepath on an item built by
                // the path-only missing branch of DoCollect; the catch below then reports
                // ERROR_RESULT.
                textfilecontent54_item myItem = (textfilecontent54_item)item;

                /// -------------------------------------------------------------------
                /// compare each element
                /// -------------------------------------------------------------------
                if (filepath != null)
                {
                    ret = oval_testType.StringValueCompare(myItem.filepath.Value, filepath.text, filepath._operation);
                    if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return ret;
                    }
                }

                /// -------------------------------------------------------------------
                /// compare each element
                /// -------------------------------------------------------------------
                if (path != null)
                {
                    ret = oval_testType.StringValueCompare(myItem.path.Value, path.text, path._operation);
                    if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return ret;
                    }
                }

                /// -------------------------------------------------------------------
                /// compare each element
                /// -------------------------------------------------------------------
                if (filename != null)
                {
                    ret = oval_testType.StringValueCompare(myItem.filename.Value, filename.text, filename._operation);
                    if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return ret;
                    }
                }

                /// -------------------------------------------------------------------
                /// compare each element
                /// -------------------------------------------------------------------
                if (pattern != null)
                {
                    ret = oval_testType.StringValueCompare(myItem.pattern.Value, pattern.text, pattern._operation);
                    if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return ret;
                    }
                }

                /// -------------------------------------------------------------------
                /// compare each element
                /// -------------------------------------------------------------------
                if (instance != null)
                {
                    // instance goes through IntValueCompare on IntValue values, not through the
                    // string comparison used for the other entities.
                    ret = oval_testType.IntValueCompare(myItem.instance.IntValue, instance.IntValue, instance._operation);
                    if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return ret;
                    }
                }

                /// -------------------------------------------------------------------
                /// compare each element
                /// -------------------------------------------------------------------
                if (text != null)
                {
                    ret = oval_testType.StringValueCompare(myItem.text.Value, text.text, text._operation);
                    if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return ret;
                    }
                }

                /// -------------------------------------------------------------------
                /// compare each element
                /// -------------------------------------------------------------------
                if (subexpression != null)
                {
                    // Every subexpression of the item must satisfy the one expected value. For
                    // example, expected "80" with equals passes for ["80"] but fails on "443" in
                    // ["80","443"], and an item without subexpressions passes this check.
                    if (myItem.subexpression != null)
                    {
                        foreach (EntityItemStringType strIn2 in myItem.subexpression)
                        {
                            ret = oval_testType.StringValueCompare(strIn2.Value, subexpression.text, subexpression._operation);
                            if (ret != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            {
                                return ret;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ret = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("textfilecontent54_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, id, e.ToString()));
            }

            return ret;
        }
    }
    #endregion

    #region textfilecontent54_test

    /// <summary>
    /// Declares no members of its own; evaluation of this test comes entirely from oval_testType.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class textfilecontent54_test : oval_testType
    {
    }
    #endregion
}
