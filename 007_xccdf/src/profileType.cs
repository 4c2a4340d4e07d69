/*
 * Maps an XCCDF 1.1 Profile element to and from XML through XmlSerializer attributes, and applies
 * that profile to the items held in XCCDF_Cache.xccdfItem. Process runs three passes in a fixed
 * order: selections, then value overrides, then rule and group refinements. Each pass looks up
 * cached items by idref and changes those same objects in place, so the changes are visible to any
 * other code that reads the cache. An idref missing from the cache, or one that resolves to the
 * wrong kind of item, is logged and skipped rather than raising an error.
 */
namespace xccdf
{
    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the Profile type.

    using pelsaTro.Common;
    using Common.Target;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using xccdf.types;

    /// <summary>
    /// Holds the Profile's XML attributes as scalar properties and its child elements as lists.
    /// Every list starts empty, so deserialization adds to an existing list and the Process passes
    /// can loop without a null check.
    /// </summary>
    public class profileType : XCCDFGenericBaseType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        private string _id;
        /// <summary>
        /// Profile identifier, serialized as an NCName attribute, so it cannot contain a colon or
        /// start with a digit.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(DataType = "NCName")]
        public string id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        protected string _base;
        /// <summary>
        /// Bound to xml:base in the W3C XML namespace. Because base is a C# keyword, the property
        /// is named mybase while the attribute name stays "base".
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("base", DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string mybase
        {
            get { return this._base; }
            set { this._base = value; }
        }

        protected bool _prohibitChanges;
        /// <summary>
        /// When the attribute is absent from the XML, the field keeps the bool default of false.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("prohibitChanges", DataType = "boolean")]
        public bool prohibitChanges
        {
            get { return this._prohibitChanges; }
            set { this._prohibitChanges = value; }
        }

        protected bool _abstract;
        /// <summary>
        /// Serialized as the "abstract" attribute, which is also a C# keyword, hence the property
        /// name myabstract.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("abstract", DataType = "boolean")]
        public bool myabstract
        {
            get { return this._abstract; }
            set { this._abstract = value; }
        }

        protected string _note_tag;
        /// <summary>
        /// The XML name uses a hyphen, which C# identifiers cannot contain, so the property uses an
        /// underscore instead.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("note-tag", DataType = "NCName")]
        public string note_tag
        {
            get { return this._note_tag; }
            set { this._note_tag = value; }
        }

        protected string _extends;
        [System.Xml.Serialization.XmlAttribute(DataType = "NCName")]
        public string extends
        {
            get { return this._extends; }
            set { this._extends = value; }
        }

        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        private System.Collections.Generic.List<profileRefineRuleType> _refine_rule = new System.Collections.Generic.List<profileRefineRuleType>();
        /// <summary>
        /// Drives ProcessProfileRefineRules; each entry names a cached rule or group by idref.
        /// </summary>
        [System.Xml.Serialization.XmlElement("refine-rule", typeof(xccdf.types.profileRefineRuleType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.profileRefineRuleType> refine_rule
        {
            get { return _refine_rule; }
            set { this._refine_rule = value; }
        }

        private System.Collections.Generic.List<xccdf.types.statusType> _status = new System.Collections.Generic.List<xccdf.types.statusType>();
        [System.Xml.Serialization.XmlElement("status", typeof(xccdf.types.statusType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.statusType> status
        {
            get { return _status; }
            set { this._status = value; }
        }

        /// <summary>
        /// A single element rather than a list, so it stays null when the XML has no version.
        /// </summary>
        private versionType _version;
        [System.Xml.Serialization.XmlElement("version", typeof(versionType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public xccdf.types.versionType version
        {
            get { return _version; }
            set { this._version = value; }
        }

        private System.Collections.Generic.List<textType> _title = new System.Collections.Generic.List<textType>();
        [System.Xml.Serialization.XmlElement("title", typeof(xccdf.types.textType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.textType> title
        {
            get { return _title; }
            set { this._title = value; }
        }

        private System.Collections.Generic.List<htmlTextWithSubType> _description = new System.Collections.Generic.List<htmlTextWithSubType>();
        [System.Xml.Serialization.XmlElement("description", typeof(xccdf.types.htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.htmlTextWithSubType> description
        {
            get { return _description; }
            set { this._description = value; }
        }

        private System.Collections.Generic.List<referenceType> _reference = new System.Collections.Generic.List<referenceType>();
        [System.Xml.Serialization.XmlElement("reference", typeof(xccdf.types.referenceType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.referenceType> reference
        {
            get { return _reference; }
            set { this._reference = value; }
        }

        private System.Collections.Generic.List<idrefType> _platform = new System.Collections.Generic.List<idrefType>();
        /// <summary>
        /// ProcessProfileSelects passes this whole list to CheckPlatform for every select entry,
        /// together with the target.
        /// </summary>
        [System.Xml.Serialization.XmlElement("platform", typeof(xccdf.types.idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.idrefType> platform
        {
            get { return _platform; }
            set { this._platform = value; }
        }

        private System.Collections.Generic.List<profileSelectType> _select = new System.Collections.Generic.List<profileSelectType>();
        /// <summary>
        /// Drives ProcessProfileSelects; each entry carries an idref and the selected flag to
        /// apply.
        /// </summary>
        [System.Xml.Serialization.XmlElement("select", typeof(xccdf.types.profileSelectType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.profileSelectType> select
        {
            get { return _select; }
            set { this._select = value; }
        }

        private System.Collections.Generic.List<profileSetValueType> _set_value = new System.Collections.Generic.List<profileSetValueType>();
        /// <summary>
        /// Drives ProcessProfileSetValues; each entry pairs an idref with the replacement text.
        /// </summary>
        [System.Xml.Serialization.XmlElement("set-value", typeof(xccdf.types.profileSetValueType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.profileSetValueType> set_value
        {
            get { return _set_value; }
            set { this._set_value = value; }
        }

        private System.Collections.Generic.List<profileRefineValueType> _refine_value = new System.Collections.Generic.List<profileRefineValueType>();
        [System.Xml.Serialization.XmlElement("refine-value", typeof(xccdf.types.profileRefineValueType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.profileRefineValueType> refine_value
        {
            get { return _refine_value; }
            set { this._refine_value = value; }
        }

        // End class declarations

        #endregion

        #region !!! MANUALLY inserted class-specific methods for general use !!!


        /* 
        Have to weigh all the Profile updates 
        */
        private void ProcessProfileRefineRules()
        {
            // Applies each refine-rule to the cached item named by its idref. What a refinement
            // may change depends on whether the item is a rule or a group.
            Log.writeline(4, 4, "\tProfile: Refining " + this.refine_rule.Count.ToString() + " rules");
            foreach (profileRefineRuleType refineRule in this.refine_rule)
            {
                string key = refineRule.idref;
                // Only idrefs present in the cache reach the lookup below; others fall through to
                // the "Key match" log line.
                if (XCCDF_Cache.xccdfItem.ContainsKey(key))
                {
                    ItemType foundItem;
                    XCCDF_Cache.xccdfItem.TryGetValue(key, out foundItem);
                    // A rule can take weight, role and severity from the refinement, while a group
                    // takes only weight.
                    if (foundItem is ruleType)
                    {
                        ruleType foundRule = foundItem as ruleType;
                        // weightSpecified separates an absent weight from an explicit 0. For
                        // example, a refinement with weight 0 and weightSpecified true sets the
                        // rule's weight to 0, while one without the flag leaves the rule's weight
                        // unchanged. Role and severity are copied only when non-null, so any
                        // attribute the refinement omits keeps the rule's own value.
                        if (refineRule.weightSpecified) foundRule.weight = refineRule.weight;
                        if (refineRule.role != null) foundRule.role = refineRule.role;
                        if (refineRule.severity != null) foundRule.severity = refineRule.severity;
                        Log.writeline(4, 4, "\t\tProfile: Refined " + foundRule.id);
                    }
                    else if (foundItem is groupType)
                    {
                        groupType foundGroup = foundItem as groupType;
                        if (refineRule.weightSpecified) foundGroup.weight = refineRule.weight;
                        Log.writeline(4, 4, "\t\tProfile: Refined " + foundGroup.id);
                    }
                    else
                    {
                        // Reached for cached items that are neither rules nor groups; the item's
                        // runtime type is logged to aid diagnosis.
                        Log.writeline(4, 4, "\tProfile: No Profile Select type match" + key + "  " + foundItem.GetType().ToString());
                    }
                }
                else
                {
                    Log.writeline(4, 4, "\tProfile: No Profile Select Key match " + key);
                }

            }
        }

        private void ProcessProfileSetValues()
        {
            // Overwrites the text of cached value items with the profile's set-value text.
            Log.writeline(4, 4, "\tProfile: Setting " + this.set_value.Count.ToString() + " values");
            foreach (profileSetValueType setValue in this.set_value)
            {
                string key = setValue.idref;
                if (XCCDF_Cache.xccdfItem.ContainsKey(key))
                {
                    ItemType foundItem;
                    XCCDF_Cache.xccdfItem.TryGetValue(setValue.idref, out foundItem);
                    // Only valueType items are changed; any other item type found under the idref
                    // is logged.
                    if (foundItem is valueType)
                    {
                        valueType value = foundItem as valueType;
                        Log.writeline(4, 4, "\t\tProfile: Setting " + value.id + " to " + setValue.text);
                        // Writes the new text into the first entry of the value's list, so that
                        // list must hold at least one entry or indexing element 0 throws. Any
                        // later entries are left as they were.
                        value.value.ToArray()[0].text = setValue.text;
                    }
                    else
                    {
                        Log.writeline(4, 4, "\tProfile: No Profile value type match " + key + " " + foundItem.GetType().ToString());
                    }
                }
                else
                {
                    Log.writeline(4, 4, "\tProfile: No Profile value Key match " + setValue.idref);
                }
            }
        }

        private void ProcessProfileSelects(Common.Target.Target target)
        {
            // Decides selection for each referenced selectable item, gated on the profile's
            // platforms matching the target.
            Log.writeline(4, 4, "\tProfile: Selecting " + this.select.Count.ToString() + " items");
            foreach (profileSelectType selector in this.select)

            {
                string key = selector.idref;
                if (XCCDF_Cache.xccdfItem.ContainsKey(key))
                {
                    ItemType foundItem;
                    XCCDF_Cache.xccdfItem.TryGetValue(selector.idref, out foundItem);
                    // Rules, groups and any other selectableItemType are accepted here; other item
                    // types are only logged.
                    if (foundItem is selectableItemType)
                    {
                        selectableItemType select = foundItem as selectableItemType;
                        // Three outcomes: with no CPE dictionary on the target, the item is
                        // deselected; if CheckPlatform rejects the profile's platform list, it is
                        // deselected; otherwise it takes the selector's flag. For example,
                        // selector.selected true on a matching platform gives true, and the same
                        // selector on a non-matching platform gives false. The check depends only
                        // on the target and this.platform, so it gives the same answer for every
                        // selector in the loop.
                        if (target.cpe_dictionary != null)
                        {
                            CPEDictionaryDoc schemaObject = target.cpe_dictionary as CPEDictionaryDoc;
                            if (schemaObject.CheckPlatform(target, this.platform))
                            {
                                select.selected = selector.selected;
                            }
                            else
                            {
                                select.selected = false;
                            }
                        }
                        else
                        {
                            select.selected = false;
                        }
                        // Logs the value actually stored, which can differ from selector.selected
                        // when the platform check forced false.
                        Log.writeline(4, 4, "\t\tProfile: selected " + key + " " + select.selected.ToString());
                    }
                    else
                    {
                        Log.writeline(4, 4, "\tProfile: No Profile Select type match " + key + " " + foundItem.GetType().ToString());
                    }
                }
                else
                {
                    Log.writeline(4, 4, "\tProfile: No Profile Select Key match " + selector.idref);
                }

            }
        }

        /// <summary>
        /// Entry point that applies the profile to the cache: selects first, then set-values, then
        /// refine-rules. Selection needs the target for the platform check, while the other two
        /// passes use only the cache.
        /// </summary>
        public void Process(Common.Target.Target target)
        {
            ProcessProfileSelects(target);
            ProcessProfileSetValues();
            ProcessProfileRefineRules();
        }

        #endregion
    }
}
