/*
 * Represents one benchmark rule as an XmlSerializer-mapped selectableItemType and evaluates it
 * against a target. Process first records a not-selected result for a deselected rule, then calls
 * checkRequires and checkConflicts, then walks its checks. Value exports are copied from cached
 * value items into the test result's set-values and the target's variable dictionary. A content
 * reference loads or reuses a definitions document cached on the target and evaluates the named
 * definition. The outcome becomes a ruleResultType appended to testResultType.rule_result, and the
 * returned decimal is -1, 0 or 100.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro;
using pelsaTro.Common;
using xccdf.types;

namespace xccdf
{
    public class ruleType : selectableItemType 
    {
        /// <summary>
        /// New rules start with full role, unknown severity and weight 1.0, so a rule with no such
        /// attributes keeps these unless a profile refine-rule overrides them.
        /// </summary>
        public ruleType()
        {
            this._role = XCCDFEnum.roleEnum.FULL_ROLE;
            this._severity = XCCDFEnum.severityEnum.UNKOWN_SEV;
            this._weight = 1.0M;
        }
        protected XCCDFEnum.roleEnum _role;

        [XmlAttribute(AttributeName = "role", DataType = "string")]
        public string role
        {
            get
            {
                // Null for UNKNOWN_ROLE keeps the attribute out of serialized output; since the
                // constructor starts at FULL_ROLE, a rule left unchanged still carries a role
                // attribute.
                return (_role == XCCDFEnum.roleEnum.UNKNOWN_ROLE) ? null : StringEnum.GetStringValue(_role);
            }
            set
            {
                _role = (XCCDFEnum.roleEnum)StringEnum.Parse(typeof(XCCDFEnum.roleEnum), value, true);
            }
        }
 

        protected XCCDFEnum.severityEnum _severity;

        [XmlAttribute(AttributeName = "severity", DataType = "string")]
        public string severity
        {
            get
            {
                // With the constructor's UNKOWN_SEV default this returns null, so a severity
                // attribute is only written when one was read or set.
                return (_severity == XCCDFEnum.severityEnum.UNKOWN_SEV) ? null : StringEnum.GetStringValue(_severity);
            }
            set
            {
                _severity = (XCCDFEnum.severityEnum)StringEnum.Parse(typeof(XCCDFEnum.severityEnum), value, true);
            }
        }

 
        protected bool _multiple;

        [XmlAttribute("multiple", DataType = "boolean")]
        public bool multiple
        {
            get
            {
                return this._multiple;
            }
            set
            {
                this._multiple = value;
            }
        }

        private List<htmlTextWithSubType> _profile_note = new List<htmlTextWithSubType>();

        [XmlElement("profile-note", typeof(htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<htmlTextWithSubType> profile_note
        {
            get
            {
                return this._profile_note;
            }
            set
            {
                this._profile_note = value;
            }
        } 
        private List<fixTextType> _fixtext = new List<fixTextType>();

        [XmlElement("fixtext", typeof(fixTextType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<fixTextType> fixtext
        {
            get
            {
                return this._fixtext;
            }
            set
            {
                this._fixtext = value;
            }
        }

        private List<checkType> _check = new List<checkType>();

        [XmlElement("check", typeof(checkType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<checkType> check
        {
            get
            {
                return this._check;
            }
            set
            {
                this._check = value;
            }
        }

        private List<complexCheckType> _complex_check = new List<complexCheckType>();

        [XmlElement("complex-check", typeof(complexCheckType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<complexCheckType> complex_check
        {
            get
            {
                return this._complex_check;
            }
            set
            {
                this._complex_check = value;
            }
        }
        //
        //Process the rule
        //

        public override decimal Process(Target t, testResultType tr)
        {
            Log.writeline(4, 3, "Rule processing " + this.id);

            //Determine if rule is selected for test
            if (!this.selected)
            {
                // A deselected rule still gets a rule-result, marked not selected, and the -1
                // return sets it apart from the 0 of an evaluated rule.
                ruleResultType rrt = new ruleResultType();
                rrt.idref = this.id;
                rrt.time = DateTime.Now;
                rrt.result = StringEnum.GetStringValue(XCCDFEnum.resultEnum.NOT_SELECTED_RESULT);
                tr.rule_result.Add(rrt);
                return -1;
            }

            //check for required rules
            if (!checkRequires()) return 0;
            //check for non-conflicting rules
            if (!checkConflicts()) return 0;


            //Targets Found itemType objects
            foreach (checkType c in this.check)
            {
               
                //handle export variables from value objects
                //for each check get the export objecs (name and value id)
                foreach (checkExportType ce in c.check_export)
                {
                    //if the values have already been cached find them and store
                    if (XCCDF_Cache.xccdfItem.ContainsKey(ce.value_id))
                    {
                    
                        //lookup the values (control panel settings)
                        ItemType form_item;
                        // The ContainsKey test above makes this lookup succeed; the as cast then
                        // yields null for items that aren't value items, which the next test
                        // skips.
                        XCCDF_Cache.xccdfItem.TryGetValue(ce.value_id, out form_item);
                        valueType vt = form_item as valueType;

                        // Only the first value entry is exported; with vt.value empty the export
                        // is skipped and neither the test result nor vardict changes.
                        if (vt != null && vt.value.Count > 0)
                        {
                            // The same text is recorded twice: once as a set-value in the test
                            // result keyed by the value id, and once in the target's variable
                            // dictionary under the export name.
                            tr.AddSetValue(vt.value.ToArray()[0].text, ce.value_id);
                            // A later export under the same name on this target replaces the
                            // earlier value.
                            t.vardict[ce.export_name] = vt.value.ToArray()[0].text;
                            Log.writeline(4, 3, "Exporting " + ce.export_name + " with value " + vt.value.ToArray()[0].text);

                        }
                    }

                }//end foreach check-export

                //loop through content and content-ref elements
                foreach (checkContentType cxt in c.check_content)
                {
                    Log.writeline(4, 3, "Check Content " + cxt.any);
                }

                foreach (checkContentRefType cxt in c.check_content_ref)
                {
                    Log.writeline(4, 3, "Check Ref HREF:" + cxt.href + " Name:" + cxt.name);

                    ///////////////////////////////////
                    //Get Defintions document to process
                    ///////////////////////////////////////
                    System.IO.FileInfo tmpFile = new System.IO.FileInfo(t.docPath);
                    // The definitions file is looked up next to the target's document: a docPath
                    // in some directory plus an href of defs.xml gives that directory, a backslash
                    // and defs.xml.
                    String sourceDirectory =
                    tmpFile.DirectoryName;

                    Oval5.Oval5DefDoc ovalDef;
                    string filename = sourceDirectory + "\\" + cxt.href;
                    // t.ovalDefDocs caches loaded definition documents per full path, so several
                    // rules referencing the same file load it once per target.
                    if (t.ovalDefDocs.ContainsKey(filename))
                    {
                        pelsaTro.Common.IeEyeDoc d;
                        t.ovalDefDocs.TryGetValue(filename, out d);
                        ovalDef = (Oval5.Oval5DefDoc) d;
                        t.oval_doc = ovalDef;
                    }
                    else
                    {
                        ovalDef = new Oval5.Oval5DefDoc(filename);
                        t.oval_doc = ovalDef;
                        // A failed load returns 0 for the rule without adding a rule-result, and
                        // the file isn't cached, so a later rule referencing it tries to load it
                        // again.
                        if (ovalDef.load(t)) //Load OVAL definitions document based on path
                        {
                            t.ovalDefDocs.Add(filename, ovalDef);
                        }
                        else
                        {
                            return 0;
                        }
                    }

                    if (t.oval_doc == null) return 0;

                    // Evaluates the definition named by the content-ref against the target; dr
                    // carries a numeric result plus message text and code lists indexed together
                    // below.
                    Oval5.DefinitionReturn dr = ovalDef.process_definition(t, cxt.name);

                    ruleResultType rrt = new ruleResultType();
                    rrt.idref = this.id;
                    rrt.time = DateTime.Now;
                    rrt.result = StringEnum.GetStringValue((XCCDFEnum.resultEnum)dr.result);
                    
                    //Extract messages
                    for (int i = 0; i != dr.MessageString.Count; i++)
                    {
                        // MessageCode is indexed with the same i as MessageString, so it needs at
                        // least as many entries; each code is cast to MsgSevEnum for the severity.
                        messageType m = new messageType();
                        m.text = dr.MessageString.ToArray()[i];
                        m.severity = StringEnum.GetStringValue((XCCDFEnum.MsgSevEnum)dr.MessageCode.ToArray()[i]);
                        rrt.message.Add(m);
                    }

                    //Add the checks with the report path
                    checkType ck = new checkType();
                    checkContentRefType ccr = new checkContentRefType();
                    ccr.name = cxt.name;
                    ccr.href = sourceDirectory + "\\" + t.IP + "-oval-results.xml";
                    ck.system = c.system;
                    ck.check_content_ref.Add(ccr);
                    rrt.check.Add(ck);

                    //Add rule result to master result
                    tr.rule_result.Add(rrt);
                    
                    // The method returns here after the first content reference of the first check
                    // that has one, so later references and checks add no rule-result; a
                    // definition result of 1 scores 100, anything else 0.
                    if (dr.result == 1) return 100;
                    return 0;

                }//end check-content-ref looping
            }//end check looping

            // Reached when no check has a content reference: exports may have been recorded, but
            // no rule-result is added and the score is 0.
            return 0;
        }

    }
}
