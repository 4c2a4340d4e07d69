/*
 * Collects and evaluates OVAL xmlfilecontent data. xmlfilecontent_object.DoCollect asks the
 * target's file finder for files matching either a full filepath or a path, filename and
 * behaviors. GetItems then reads each found file, runs the object's XPath over it and stores one
 * item holding every selected node value. When nothing matches, DoCollect instead records items
 * marked as not existing, built from what the finder reports as missing.
 * xmlfilecontent_state.Compare later checks one such item against each entity the state sets and
 * stops at the first result that is not TRUE. Collected items live in CollectedItems, keyed by the
 * target-issued item ID, and a filled collection short-circuits later collection calls.
 */
using System;
using System.Collections.Generic;
using Diag = System.Diagnostics;
using System.Linq;
using System.Xml;

using global::Common;
using global::Common.Target;
using OvalEnum = Oval5.OvalEnum;
using Oval5.Items;
using Oval5.FileFinders;


namespace Oval5.specifics.independent.xmlfilecontent
{
    /// <summary>
    /// The object's entities select files in one of two forms, filepath alone or path with filename
    /// and behaviors, and xpath picks the values to read from each file found.
    /// </summary>
    public class xmlfilecontent_object : oval_objectType
    {
        /// <summary>
        /// Each of these entities maps one child element by name; filename, filepath and path feed
        /// the file search, while xpath drives GetItems.
        /// </summary>
        [System.Xml.Serialization.XmlElement("filename", typeof(Oval5.EntityObjectStringType))]
        public Oval5.EntityObjectStringType filename { get; set; }
        [System.Xml.Serialization.XmlElement("filepath", typeof(Oval5.EntityObjectStringType))]
        public Oval5.EntityObjectStringType filepath { get; set; }
        [System.Xml.Serialization.XmlElement("path", typeof(Oval5.EntityObjectStringType))]
        public Oval5.EntityObjectStringType path { get; set; }
        /// <summary>
        /// Unlike the other elements here, behaviors is serialized under an explicit unix
        /// definitions namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElement("behaviors", typeof(Oval5.Behaviors.FileBehaviors.FileBehaviors), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        public Oval5.Behaviors.FileBehaviors.FileBehaviors behaviors { get; set; }
        [System.Xml.Serialization.XmlElement("xpath", typeof(Oval5.EntityObjectStringType))]
        public Oval5.EntityObjectStringType xpath { get; set; }

        /// <summary>
        /// Fills CollectedItems for this object and reports COMPLETE_FLAG with TRUE_RESULT on
        /// success, or ERROR_FLAG with ERROR_RESULT if any step throws; the exception is logged
        /// with the target's IP rather than rethrown.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

            try
            {
                // Items from an earlier call are reused: once anything is collected, the search
                // and the file reads are skipped entirely.
                if (CollectedItems.Count > 0)
                {
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    return OvalEnum.Flag.COMPLETE_FLAG;
                }

                dr.result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

                /**
                 * 1. Find the file(s)
                 * 2. Check if the file exists in the system. If not, return DNE
                 * 3. Open up the xml file
                 * 4. Parse the xml file for the given xpath
                 * 5. Return the value for the given xpath
                 * */
                /******************* STEP 1 ********************************/
                BaseFileFinder finder = null;
                List<Pair<string, string>> files = null;

                // The cast requires the target's finder to derive from BaseFileFinder; any other
                // finder throws InvalidCastException, which the catch turns into ERROR_FLAG.
                finder = (BaseFileFinder)t.FileFinder;

                // A non-null filepath wins, so path, filename and behaviors are ignored for the
                // search even if they are also set.
                if (this.filepath != null)
                {
                    // Each Pair holds a directory in First and a file name in Second; an empty
                    // Second marks a match on a directory only.
                    files = finder.SearchFiles(this.filepath);
                }
                else
                {
                    files = finder.SearchFiles(this.path, this.filename, this.behaviors);
                }

                /******************* STEP 2 ********************************/
                if ((files != null) && (files.Count > 0))
                {
                    foreach (Pair<string, string> file in files)
                    {
                        if (file.Second == "")
                        {
                            // This should NEVER happen
                            // How could a directory be listed in the below files list??
                            List<string> fileNames = new List<string>();
                            // For a directory-only match the finder fills fileNames with the names
                            // missing under that directory, and each becomes a DOES_NOT_EXIST item
                            // whose path entity still reads EXISTS because the directory itself
                            // was found.
                            if ((finder.ReportFileNameDoesNotExist(file.First, this.filename, fileNames)))
                            {
                                foreach (string fileName in fileNames)
                                {
                                    //
                                    //Set up the collected object
                                    //
                                    int nextItemID = t.GetNextItemId();
                                    
                                    xmlfilecontent_item item = new xmlfilecontent_item(nextItemID, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                    item.filepath = new EntityItemStringType(t.PathCombine(file.First, fileName));
                                    item.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    item.path = new EntityItemStringType(file.First);
                                    item.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    item.filename = new EntityItemStringType(fileName);
                                    item.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    item.xpath = new EntityItemStringType(xpath.text);
                                    item.xpath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;

                                    // Items are keyed by the decimal text of their ID, for example
                                    // ID 7 is stored under "7".
                                    CollectedItems.Add(nextItemID.ToString(), item);
                                }
                            }
                        }
                        else
                        {
                            /******************* STEP 3, 4, 5 *****************************/
                            this.GetItems(file.First, file.Second, t);
                        }
                    } //foreach
                } // if
                else
                {
                    // No file matched; in the filepath form the finder lists each requested full
                    // path that is missing, and each gets an item recording separately whether its
                    // directory part and its name part exist.
                    if (filepath != null)
                    {
                        List<string> doesNotExist = new List<string>();

                        if ((finder.ReportFilePathDoesNotExist(this.filepath, doesNotExist)))
                        {
                            List<string> refPath = new List<string>();
                            foreach (string filePath in doesNotExist)
                            {
                                //
                                //Set up the collected object
                                //
                                int nextItemID = t.GetNextItemId();

                                //
                                //Split the missing file path into a path and filename
                                //
                                Pair<string, string> file = t.SplitFilePath(filePath);

                                xmlfilecontent_item item = new xmlfilecontent_item(nextItemID, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                item.filepath = new EntityItemStringType(filePath);
                                item.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;

                                // SplitFilePath may return null, in which case the item carries
                                // only the filepath entity, with no path or filename.
                                if (file != null)
                                {
                                    // Builds throwaway object entities with EQUALS and ALL checks
                                    // so the finder tests this exact directory and name; for
                                    // example "/etc/app/conf.xml" splits into "/etc/app" and
                                    // "conf.xml", each probed on its own.
                                    EntityObjectStringType file_path = new EntityObjectStringType();
                                    file_path.text = file.First;
                                    file_path._check = OvalEnum.Check.ALL_CHECK;
                                    file_path._operation = OvalEnum.Operation.EQUALS_OPERATION;
                                    EntityObjectStringType file_name = new EntityObjectStringType();
                                    file_name.text = file.Second;
                                    file_name._operation = OvalEnum.Operation.EQUALS_OPERATION;
                                    file_name._check = OvalEnum.Check.ALL_CHECK;

                                    item.path = new EntityItemStringType(file.First);
                                    //
                                    //First check to ensure the path and file of the filepath object exist
                                    //
                                    if ((finder.ReportPathDoesNotExist(file_path, refPath)))
                                    {
                                        item.path.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    }
                                    else
                                    {
                                        item.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    }

                                    item.filename = new EntityItemStringType(file.Second);
                                    if ((finder.ReportFileNameDoesNotExist(file.First, file_name, refPath)))
                                    {
                                        item.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                    }
                                    else
                                    {
                                        item.filename.status = OvalEnum.SCStatus.EXISTS_STATUS;
                                    }
                                }
                                CollectedItems.Add(nextItemID.ToString(), item);
                            }
                        }
                    }
                    else 
                    {
                        // In the path form only missing directories are reported, and each becomes
                        // an item carrying just a path entity, with no filename, filepath or
                        // xpath.
                        List<string> doesNotExist = new List<string>();
                        if ((finder.ReportPathDoesNotExist(this.path, doesNotExist)))
                        {
                            foreach (string pathString in doesNotExist)
                            {
                                int nextItemID = t.GetNextItemId();
                                xmlfilecontent_item item = new xmlfilecontent_item(nextItemID, "",
                                    OvalEnum.Datatype.STRING_TYPE, true,
                                    OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                                item.path = new EntityItemStringType(pathString);
                                item.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                                CollectedItems.Add(nextItemID.ToString(), item);
                            }
                        }
                    }
                }

                // Reached both when items were read and when only missing-file items were
                // recorded, so a search with nothing found also completes as TRUE.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;

                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                pelsaTro.Common.Log.Logger.TraceEvent(Diag.TraceEventType.Error, 0, "xmlfilecontent_object{0}: {1}", t.IP, e.ToString());
            }
            return flag;
        }

        /// <summary>
        /// Gets the required values from the XML file and adds them
        /// to the collected objects
        /// </summary>
        private void GetItems(string path, string filename, Target t)
        {
            bool rv = false;
            string xmlFileContent = null;
            string fileToOpen = t.PathCombine(path, filename);

            BaseFileFinder finder = (BaseFileFinder)t.FileFinder;
            
            // Reads the whole file through the finder as one string; a failed read or empty
            // content returns silently, so that file adds no item and no error reaches DoCollect.
            rv = finder.Retrieve(fileToOpen, ref xmlFileContent);
            if (!rv) return;
            if (string.IsNullOrEmpty(xmlFileContent)) return;

            if (this.xpath.var_ref != null)
            {
                this.xpath.ExpandVar(t);
            }

            try
            {
                XmlDocument xd = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                xd.XmlResolver = null;
                xd.LoadXml(xmlFileContent);
                // SelectNodes evaluates the XPath against the whole document; an invalid
                // expression or a malformed file throws, and that is only logged below.
                XmlNodeList xnl = xd.SelectNodes(this.xpath.text);

                // One item per file, not per node: an XPath matching three nodes gives one item
                // whose value_of has three entries, and a match of zero nodes still yields an item
                // with an empty value_of array.
                if (xnl != null)
                {
                    int nextItemID = t.GetNextItemId();
                
                    xmlfilecontent_item item = new xmlfilecontent_item(nextItemID, "",
                        OvalEnum.Datatype.STRING_TYPE, true,
                        OvalEnum.SCStatus.EXISTS_STATUS);
                    item.path = new EntityItemStringType(path);
                    item.filename = new EntityItemStringType(filename);
                    item.filepath = new EntityItemStringType(t.PathCombine(path, filename));
                    item.xpath = new EntityItemStringType(xpath.text);
                    item.value_of = new EntityItemAnySimpleType[xnl.Count];
                    int counter = 0;
                    foreach (XmlNode xn in xnl)
                    {
                        // XmlNode.Value is the text for attribute and text nodes but null for
                        // element nodes, so an XPath ending on an element such as /a/b stores
                        // null, while /a/b/text() stores the text.
                        item.value_of[counter] = new EntityItemAnySimpleType(xn.Value);
                        counter++;
                    }
                    CollectedItems.Add(item.Id.ToString(), item);
                }
            }
            catch (Exception e)
            {
                // Parse and XPath failures stop only this file; DoCollect continues with the next
                // file and still completes.
                pelsaTro.Common.Log.Logger.TraceEvent(Diag.TraceEventType.Error, 0,
                    "xmlfilecontent_object:GetItems:{0}: {1}", t.IP + "/" + path + "/" + filename, e.ToString());
            }
        }
    }

    /// <summary>
    /// Holds the expected values for one xmlfilecontent item; any entity left null is not checked.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent", IsNullable=false)]
    public class xmlfilecontent_state : oval_stateType
    {
        private EntityStateStringType filepathField;
        private EntityStateStringType pathField;
        private EntityStateStringType filenameField;
        private EntityStateStringType xpathField;
        /// <summary>
        /// value_of is a single state value that is compared against all of an item's collected
        /// values together.
        /// </summary>
        private EntityStateAnySimpleType value_ofField;

        /// <summary>
        /// Checks the item's entities in the order filename, filepath, path, xpath, value_of and
        /// returns the first non-TRUE result; when every state entity is null the result is TRUE.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            // Exact type match: even a subclass of xmlfilecontent_item is rejected as
            // ERROR_RESULT.
            if (item.GetType() != typeof(xmlfilecontent_item))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            try
            {
                xmlfilecontent_item inItem = (xmlfilecontent_item)item;
                if (this.filename != null)
                {
                    // An item lacking the entity being checked, such as a path-only item, throws
                    // here and ends as ERROR_RESULT through the catch.
                    result = oval_testType.StringValueCompare(inItem.filename.Value, this.filename.text, this.filename._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.filepath != null)
                {
                    result = oval_testType.StringValueCompare(inItem.filepath.Value, this.filepath.text, this.filepath._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.path != null)
                {
                    result = oval_testType.StringValueCompare(inItem.path.Value, this.path.text, this.path._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.xpath != null)
                {
                    result = oval_testType.StringValueCompare(inItem.xpath.Value, this.xpath.text, this.xpath._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                if (this.value_of != null)
                {
                    // The state's variable, if any, is expanded with the target on every call
                    // before comparing.
                    if (!string.IsNullOrEmpty(this.value_of.var_ref))
                    {
                        this.value_of.ExpandVar(t);
                    }
                    // Item values are flattened to plain strings so that StringArrayValueCompare
                    // can weigh all of them against the single state text under the state's
                    // operation.
                    string[] tmpStringArray = new string[inItem.value_of.Length];
                    int counter = 0;
                    foreach (EntityItemAnySimpleType itm in inItem.value_of)
                    {
                        tmpStringArray[counter] = itm.Value;
                        counter++;
                    }
                    result = oval_testType.StringArrayValueCompare(tmpStringArray, this.value_of.text, this.value_of._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (System.Exception ex)
            {
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                pelsaTro.Common.Log.Logger.TraceEvent(Diag.TraceEventType.Error, 0, "file_state({0}: Error Compare: StateID:{1} , Exception:{2}", t.IP, id, ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Plain pass-through properties over the private fields; null means the state does not
        /// constrain that entity.
        /// </summary>
        public EntityStateStringType filepath
        {
            get
            {
                return this.filepathField;
            }
            set
            {
                this.filepathField = value;
            }
        }

        public EntityStateStringType path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
            }
        }

        public EntityStateStringType filename
        {
            get
            {
                return this.filenameField;
            }
            set
            {
                this.filenameField = value;
            }
        }

        public EntityStateStringType xpath
        {
            get
            {
                return this.xpathField;
            }
            set
            {
                this.xpathField = value;
            }
        }
        public EntityStateAnySimpleType value_of
        {
            get
            {
                return this.value_ofField;
            }
            set
            {
                this.value_ofField = value;
            }
        }
    }
    
    /// <summary>
    /// Adds nothing to oval_testType; it exists so that XML serialization can map this test element
    /// to its own type.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class xmlfilecontent_test : oval_testType
    {
    }
}
