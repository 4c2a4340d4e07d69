/*
 * Holds a profile's attributes and its select, set-value, refine-value and refine-rule entries as
 * XmlSerializer-mapped members, and applies them to benchmark items. Process runs three passes,
 * and each looks up items by idref in the shared XCCDF_Cache.xccdfItem dictionary and changes
 * those cached objects in place. The first pass sets selection flags, the second sets the first
 * value text of value items, and the third sets weight, role and severity of rules and weight of
 * groups. Because the changes land on shared cached items, they reach ruleType.Process only if
 * Process runs before the rules are evaluated. Entries whose idref is missing or points at an item
 * of the wrong type are only logged.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro;
using pelsaTro.Common;
using System.Xml;
using xccdf.types;

namespace xccdf
{
    public class profileType : XCCDFGenericBaseType
    {
        protected string _id;
        protected string _base;
        protected bool _prohibitChanges;
        protected bool _abstract;
        protected string _note_tag;
        protected string _extends;

        [XmlAttribute(DataType = "NCName")]
        public string id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// Serialized as xml:base because the attribute sits in the XML namespace.
        /// </summary>
        [XmlAttribute("base", DataType = "string", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string mybase
        {
            get
            {
                return this._base;
            }
            set
            {
                this._base = value;
            }
        }

        [XmlAttribute("prohibitChanges", DataType = "boolean")]
        public bool prohibitChanges
        {
            get
            {
                return this._prohibitChanges;
            }
            set
            {
                this._prohibitChanges = value;
            }
        }

        [XmlAttribute("abstract", DataType = "boolean")]
        public bool myabstract
        {
            get
            {
                return this._abstract;
            }
            set
            {
                this._abstract = value;
            }
        }

        [XmlAttribute("note-tag", DataType = "NCName")]
        public string note_tag
        {
            get
            {
                return this._note_tag;
            }
            set
            {
                this._note_tag = value;
            }
        }

        [XmlAttribute(DataType = "NCName")]
        public string extends
        {
            get
            {
                return this._extends;
            }
            set
            {
                this._extends = value;
            }
        }

        /// <summary>
        /// The entry lists start empty, so the passes below run zero times rather than failing when
        /// the profile has no entries of a kind.
        /// </summary>
        private List<profileSelectType> _select = new List<profileSelectType>();

        [XmlElement("select", typeof(profileSelectType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<profileSelectType> select
        {
            get
            {
                return this._select;
            }
            set
            {
                this._select = value;
            }
        }



        private List<profileSetValueType> _set_value = new List<profileSetValueType>();

        [XmlElement("set-value", typeof(profileSetValueType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<profileSetValueType> set_value
        {
            get
            {
                return this._set_value;
            }
            set
            {
                this._set_value = value;
            }
        }

        private List<profileRefineValueType> _refine_value = new List<profileRefineValueType>();

        [XmlElement("refine-value", typeof(profileRefineValueType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<profileRefineValueType> refine_value
        {
            get
            {
                return this._refine_value;
            }
            set
            {
                this._refine_value = value;
            }
        }

        private List<profileRefineRuleType> _refine_rule = new List<profileRefineRuleType>();

        [XmlElement("refine-rule", typeof(profileRefineRuleType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<profileRefineRuleType> refine_rule
        {
            get
            {
                return this._refine_rule;
            }
            set
            {
                this._refine_rule = value;
            }
        }

        /// <summary>
        /// Copies the weight, role and severity that each refine-rule gives onto the cached rule with
        /// the same id; idrefs with no cached item are logged and skipped.
        /// </summary>
        private void ProcessProfileRefineRules()
        {
            Log.writeline(4, 4, "\tProfile: Refining " + refine_rule.Count + " rules");
            // Entries apply in list order, so when two refine-rules name the same item, the later
            // one's values win for each field it sets.
            foreach (profileRefineRuleType rr in refine_rule)
            {
                string idref = rr.idref;
                // ContainsKey guards the lookup so an unknown idref reaches the logging branch
                // instead of leaving i null.
                if (XCCDF_Cache.xccdfItem.ContainsKey(idref))
                {
                    ItemType i;
                    XCCDF_Cache.xccdfItem.TryGetValue(rr.idref, out i);
                    if (i is ruleType)
                    {
                        ruleType r = i as ruleType;
                        // Weight is copied only when weightSpecified is set, and role or severity
                        // only when non-null, so attributes the refine-rule omits leave the rule's
                        // own values, such as the constructor's weight of 1.0, untouched.
                        if (rr.weightSpecified) r.weight = rr.weight;
                        if (rr.role != null) r.role = rr.role;
                        if (rr.severity != null) r.severity = rr.severity;
                        Log.writeline(4, 4, "\t\tProfile: Refined " + r.id);
                    }
                    else if (i is groupType)
                    {
                        groupType g = i as groupType;
                        // A group takes only the weight; role and severity on a refine-rule that
                        // targets a group are ignored.
                        if (rr.weightSpecified) g.weight = rr.weight;
                        Log.writeline(4, 4, "\t\tProfile: Refined " + g.id);
                    }
                    else
                    {
                        Log.writeline(4, 4, "\tProfile: No Profile Select type match" + idref + "  " + i.GetType().ToString());
                    }
                }
                else
                {
                    Log.writeline(4, 4, "\tProfile: No Profile Select Key match " + idref);
                }
            }

        }
        //Set values
        
        private void ProcessProfileSetValues()
        {
            Log.writeline(4, 4, "\tProfile: Setting " + set_value.Count + " values");
            // Later set-values for the same idref overwrite earlier ones, because each replaces
            // the same text.
            foreach (profileSetValueType psv in set_value)
            {
                string idref = psv.idref;
                if (XCCDF_Cache.xccdfItem.ContainsKey(idref))
                {
                    ItemType i;
                    XCCDF_Cache.xccdfItem.TryGetValue(psv.idref, out i);
                    if (i is valueType)
                    {
                        valueType v = i as valueType;
                        Log.writeline(4, 4, "\t\tProfile: Setting " + v.id + " to " + psv.text);
                        // Only the first entry of the value item's value list is replaced;
                        // ruleType.Process later exports that same first entry, so this is the
                        // text a check sees.
                        v.value.ToArray()[0].text = psv.text;
                    }
                    else
                    {
                        Log.writeline(4, 4, "\tProfile: No Profile value type match " + idref + " " + i.GetType().ToString());
                    }
                }
                else
                {
                    Log.writeline(4, 4, "\tProfile: No Profile value Key match " + psv.idref);
                }
            }
        }
        //Process Profile Selections

        private void ProcessProfileSelects()
        {
            Log.writeline(4, 4, "\tProfile: Selecting " + select.Count + " items");
            foreach (profileSelectType pst in select)
            {
                string idref = pst.idref;
                if (XCCDF_Cache.xccdfItem.ContainsKey(idref))
                {
                    ItemType i;
                    XCCDF_Cache.xccdfItem.TryGetValue(pst.idref, out i);
                    // Any item deriving from selectableItemType qualifies, which includes
                    // ruleType; its selected flag decides whether ruleType.Process evaluates the
                    // rule or records it as not selected.
                    if (i is selectableItemType)
                    {
                        selectableItemType sit = i as selectableItemType;
                        // The profile's value replaces the item's flag outright, deselecting as
                        // well as selecting.
                        sit.selected = pst.selected;
                        Log.writeline(4, 4, "\t\tProfile: selected " + idref + " " + sit.selected );
                    }
                    else
                    {
                        Log.writeline(4, 4, "\tProfile: No Profile Select type match " + idref + " " + i.GetType().ToString());
                    }
                }
                else
                {
                    Log.writeline(4, 4, "\tProfile: No Profile Select Key match " + pst.idref);
                }
            }
        }

        /// <summary>
        /// Selections, value settings and refinements touch separate fields of the cached items,
        /// each applied by its own pass over the profile's lists.
        /// </summary>
        public void Process()
        {
            ProcessProfileSelects();
            ProcessProfileSetValues();
            ProcessProfileRefineRules();
        }

    }

}
