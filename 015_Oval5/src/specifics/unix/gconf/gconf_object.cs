/*
 * Collects one gconf entry from a Unix target into a single gconf_item. When source is non-empty
 * it reads a gconf XML file through the target's file finder; otherwise it runs gconftool-2 --get
 * over SSH. DoCollect first fills the item's id, key and source, then hands the item to one of the
 * two helpers, which set its value array and sometimes its status. It then stores the item in
 * collectedItems under its id, whatever the helper reported. The returned flag is the helper's,
 * replaced by ERROR_FLAG if anything throws.
 */
namespace Oval5.specifics.unix.gconf
{
    using System.Xml.Serialization;
    using Oval5;
    using Oval5.Items;
    using pelsaTroTrace = pelsaTro.Common.Log;
    using System.Diagnostics;
    using System.IO;
    using System.Collections.Generic;
    using System;
    using global::Common;
    using global::Common.Target;

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [System.Xml.Serialization.XmlRootAttribute("gconf_object", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
    public class gconf_object : oval_objectType
    {
        [System.Xml.Serialization.XmlElementAttribute("key", typeof(EntityObjectStringType))]
        public EntityObjectStringType key { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("source", typeof(EntityObjectStringType))]
        public EntityObjectStringType source { get; set; }

        /// <summary>
        /// key and source are both dereferenced before the try block, so an object lacking either
        /// one throws to the caller instead of returning ERROR_FLAG.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            gconf_item gconfItem = new gconf_item(); 
           
            gconfItem.Id = t.GetNextItemId();
            gconfItem.key = new Oval5.Items.EntityItemStringType(key.text);           
            gconfItem.source = new Oval5.Items.EntityItemStringType(source.text);
            

            try
            {
                //collect item based on source string only
                if ( !string.IsNullOrEmpty(source.text) ) 
                {
                    flag = getItemFromXml(t, source.text,key.text, gconfItem);
                }
                //collect item based on key string only
                else
                {
                    flag = getItemFromCommand(t, key.text, gconfItem);
                }

                //store the collected items
                this.collectedItems.Add(gconfItem.Id.ToString(), (ItemEntity)gconfItem);
            }
            catch (Exception ex)
            {
                // Only this path sets dr.result; the normal paths leave it unchanged.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "gconf_object{0}: {1}", t.IP, ex.ToString());
            }

            return flag;
        }

        // retrieve gconf item based on the xml source file
        private OvalEnum.Flag getItemFromXml(Target t, string filePath, string entry, gconf_item gconfItem)
        {
            OvalEnum.Flag collectFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            string strXml = null;
            bool exists = false;
            List<EntityItemAnySimpleType> entryValues = new List<EntityItemAnySimpleType>();

            // The cast requires the target's FileFinder to be a BaseFileFinder. Retrieve reports
            // whether the path exists and hands back the file text through strXml.
            Oval5.FileFinders.BaseFileFinder finder = (Oval5.FileFinders.BaseFileFinder)t.FileFinder;
            exists = finder.Retrieve(filePath, ref strXml);
            if (!exists)
            {
                gconfItem.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
            }
            else
            {
                if (string.IsNullOrEmpty(strXml))
                {
                    gconfItem.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                }
                else
                {
                    try
                    {
                        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                        // With XmlResolver set to null, LoadXml does not fetch external DTDs or
                        // entities that the document refers to.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(strXml);

                        // Selects the first entry element directly under the gconf root whose name
                        // attribute equals the key. For example, key /apps/foo/bar finds <entry
                        // name='/apps/foo/bar'>, and any later duplicates are ignored.
                        string xpathExpression = string.Format("/gconf/entry[@name='{0}']", entry);
                        System.Xml.XmlNode node = xmlDoc.SelectSingleNode(xpathExpression);
                        if (node != null)
                        {
                            foreach (System.Xml.XmlNode child in node.ChildNodes)
                            {
                                // Every direct child whose element name ends in "value", compared
                                // case-insensitively, contributes its inner text. For example,
                                // <stringvalue>on</stringvalue> gives the single value "on"; other
                                // elements and text nodes are skipped.
                                if ( child.Name.EndsWith("value", true, System.Globalization.CultureInfo.InvariantCulture) )
                                {
                                    EntityItemAnySimpleType item = new EntityItemAnySimpleType(child.InnerText);
                                    entryValues.Add(item);
                                }
                            }
                        }
                        // When no entry matches, value becomes an empty array rather than null,
                        // and the status is left as it was.
                        gconfItem.value = entryValues.ToArray();
                    }
                    catch (Exception ex)
                    {
                        collectFlag = OvalEnum.Flag.ERROR_FLAG;
                        pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "gconf_object{0}: {1}", t.IP, ex.ToString());
                    }
                }
            }
            return collectFlag;
        }

        /// <summary>
        /// Returns ERROR_FLAG if the sudo check or the command fails, and NOT_COLLECTED otherwise.
        /// Neither failure stops the method, so the command still runs and its output is still
        /// parsed into values.
        /// </summary>
        private OvalEnum.Flag getItemFromCommand(Target t, string entry, gconf_item gconfItem)
        {
            OvalEnum.Flag collectFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            UnixTarget target = (UnixTarget)t;

            //check for SUDO access
            if (!target.SSH_Session.CheckForSUDO())
            {
                pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "gconf_object({0}): SUDO Access not available.", t.IP);
                gconfItem.Status = OvalEnum.SCStatus.ERROR_STATUS;
                collectFlag = OvalEnum.Flag.ERROR_FLAG;
            }

            //query the gconf value
            string command = string.Format("gconftool-2 --get '{0}'", (entry ?? string.Empty).Replace("'", "'\\''"));
            uint returnValue;
            string commandReturn = null;

            // Passes a fixed mode of 3 instead of the session's CommandMode used elsewhere.
            returnValue = target.SSH_Session.DoCommand(command, 3, out commandReturn);
            if (returnValue != 0)
            {
                pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "gconftool-2 --get {0} failed.", entry);
                gconfItem.Status = OvalEnum.SCStatus.ERROR_STATUS;
                collectFlag = OvalEnum.Flag.ERROR_FLAG;
            }

            StringReader reader = new StringReader(commandReturn);
            List<EntityItemAnySimpleType> entryValues = new List<EntityItemAnySimpleType>();
            string strValue;   

            // Each non-blank line of output, trimmed, becomes one value. For example, output
            // "true\n\n" yields the single value "true".
            while ((strValue = reader.ReadLine()) != null)
            {                
                strValue = strValue.Trim();
                if (strValue.Length != 0)
                {
                    entryValues.Add(new Oval5.Items.EntityItemAnySimpleType(strValue));
                }
            }
            gconfItem.value = entryValues.ToArray();

            return collectFlag;
        }    

    } //end class
}
