/*
 * Evaluates one XCCDF rule against a target and records the outcome in a test result. Process
 * first handles an unselected rule, then the requires and conflicts checks, and then walks the
 * rule's checks. For each check it copies exported values into the target's variables and the test
 * result, loads or reuses the OVAL definitions document that a content reference names, evaluates
 * the named definition and appends a rule-result. getResultsDoc supplies the per-target OVAL
 * results document the evaluation writes into. The target's dictionaries of definitions and
 * results documents are shared by all rules run against that target.
 */
namespace xccdf
{
    using pelsaTro.Common;
    using Common.Target;
    using System;
    using System.Collections.Generic;
    using xccdf.types;

    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the Rule type.
    
    public class ruleType : selectableItemType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected bool _multiple;
        [System.Xml.Serialization.XmlAttribute("multiple", DataType = "boolean")]
        public bool multiple
        {
            get { return this._multiple; }
            set { this._multiple = value; }
        }

        protected XCCDFEnum.roleEnum _role;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "role", DataType = "string")]
        public string role
        {

            get
            {
                if (_role == XCCDFEnum.roleEnum.FULL_ROLE)
                { return null; }
                return _role.GetStringValue();
            }
            set { this._role = (XCCDFEnum.roleEnum)StringEnum.Parse(typeof(XCCDFEnum.roleEnum), value, true); }
        }

        protected XCCDFEnum.severityEnum _severity;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "severity", DataType = "string")]
        public string severity
        {
            get
            {
                if (_severity == XCCDFEnum.severityEnum.UNKOWN_SEV)
                { return null; }
                return _severity.GetStringValue();
            }
            set { this._severity = (XCCDFEnum.severityEnum)StringEnum.Parse(typeof(XCCDFEnum.severityEnum), value, true); }
        }

        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        private System.Collections.Generic.List<htmlTextWithSubType> _profile_note = new System.Collections.Generic.List<htmlTextWithSubType>();
        [System.Xml.Serialization.XmlElement("profile-note", typeof(xccdf.types.htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.htmlTextWithSubType> profile_note
        {
            get { return _profile_note; }
            set { this._profile_note = value; }
        }

        private List<fixTextType> _fixtext = new List<fixTextType>();
        [System.Xml.Serialization.XmlElement("fixtext", typeof(xccdf.types.fixTextType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.fixTextType> fixtext
        {
            get { return _fixtext; }
            set { this._fixtext = value; }
        }

        private List<identType> _ident = new List<identType>();
        [System.Xml.Serialization.XmlElement("ident", typeof(xccdf.types.identType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.identType> ident
        {
            get { return _ident; }
            set { this._ident = value; }
        }

        private List<checkType> _checkList = new List<checkType>();
        [System.Xml.Serialization.XmlElement("check", typeof(checkType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<checkType> CheckList
        {
            get { return _checkList; }
            set { this._checkList = value; }
        }

        private List<complexCheckType> _complex_check = new List<complexCheckType>();
        [System.Xml.Serialization.XmlElement("complex-check", typeof(complexCheckType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<complexCheckType> complex_check
        {
            get { return _complex_check; }
            set { this._complex_check = value; }
        }

        // End class declarations

        #endregion

        #region !!! MANUALLY inserted class-specific methods for general use !!!

        public ruleType()
        {
            // FULL_ROLE and UNKOWN_SEV are the values whose getters return null, so a rule built
            // in code writes neither role nor severity until one is set.
            this._role = XCCDFEnum.roleEnum.FULL_ROLE;
            this._severity = XCCDFEnum.severityEnum.UNKOWN_SEV;

            //Just define the defaults for weight here.
            this._weight = 1.0M;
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
                // An unselected rule still gets a rule-result, marked not selected, so it appears
                // in the report.
                ruleResultType rrt = new ruleResultType();
                rrt.idref = this.id;
                rrt.time = DateTime.Now;
                rrt.result = XCCDFEnum.resultEnum.NOT_SELECTED_RESULT.GetStringValue();
                tr.rule_result.Add(rrt);
                // The -1 sets an unselected rule apart from the 0 and 100 returned below.
                return -1;
            }

            //check for required rules
            if (!checkRequires()) return 0;
            //check for non-conflicting rules
            if (!checkConflicts()) return 0;

            // Reached only for a selected rule whose requires and conflicts checks pass; a failure
            // there returns 0 without adding a rule-result.
            foreach (checkType c in this.CheckList)
            {
                //handle export variables from value objects
                foreach (checkExportType ce in c.check_export)
                {
                    // Exports read the value from the shared XCCDF cache by value_id. An id
                    // missing from the cache, an item that is not a valueType, or a value with no
                    // entries is skipped without a message.
                    if (XCCDF_Cache.xccdfItem.ContainsKey(ce.value_id))
                    {
                        valueType vt = XCCDF_Cache.xccdfItem[ce.value_id] as valueType;
                        if (vt != null && vt.value.Count > 0)
                        {
                            // Only the first value entry is used. It is recorded as a set-value in
                            // the test result and stored under the export name in the target's
                            // variable dictionary, replacing any earlier value for that name.
                            tr.AddSetValue(vt.value[0].text, ce.value_id);
                            t.vardict[ce.export_name] = vt.value[0].text;
                            Log.writeline(4, 3, "Exporting " + ce.export_name + " with value " + vt.value[0].text);
                        }
                    }
                }

                foreach (checkContentType cxt in c.check_content)
                {
                    Log.writeline(4, 3, "Check Content " + cxt.any);
                }

                foreach (checkContentRefType cxt in c.check_content_ref)
                {
                    Log.writeline(4, 3, "Check Ref HREF:" + cxt.href + " Name:" + cxt.name);

                    // Hrefs are relative to the folder of the benchmark; each definitions document
                    // is loaded once per target.
                    string filename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(t.docPath), cxt.href);
                    Oval5.Oval5DefDoc ovalDef;
                    // oral_CurrentDoc is set in both branches before evaluation, because
                    // process_definition below receives only the target and the definition name.
                    if (t.ovalDefDocs.ContainsKey(filename))
                    {
                        ovalDef = (Oval5.Oval5DefDoc)t.ovalDefDocs[filename];
                        t.oval_CurrentDoc = ovalDef;
                    }
                    else
                    {
                        ovalDef = new Oval5.Oval5DefDoc(filename);
                        t.oval_CurrentDoc = ovalDef;
                        // When loading fails, the document is not cached and Process returns 0
                        // with no rule-result added, although oval_CurrentDoc already points at
                        // it.
                        if (ovalDef.load(t))
                        {
                            t.ovalDefDocs.Add(filename, ovalDef);
                        }
                        else
                        {
                            return 0;
                        }
                    }

                    // All rules that use the same definitions file on this target write into one
                    // shared results document, found or created by getResultsDoc.
                    Oval5.Oval5ResDoc resDoc = getResultsDoc(t, ovalDef);
                    t.oval_CurrentResultsDoc = resDoc;
                    // The reference's name is what process_definition evaluates; its result and
                    // messages fill the rule-result below.
                    Oval5.DefinitionReturn dr = Oval5.Oval5DefDoc.process_definition(t, cxt.name);

                    ruleResultType rrt = new ruleResultType();
                    rrt.idref = this.id;
                    rrt.time = DateTime.Now;
                    // OVAL and XCCDF number their results alike (true = pass, false = fail ...).
                    rrt.result = ((XCCDFEnum.resultEnum)dr.result).GetStringValue();

                    //Extract messages
                    for (int i = 0; i != dr.MessageString.Count; i++)
                    {
                        // MessageString and MessageCode are read at the same index, so the code
                        // list must be at least as long as the string list. Each code is cast to
                        // MsgSevEnum to give the message's severity.
                        messageType m = new messageType();
                        m.text = dr.MessageString[i];
                        m.severity = StringEnum.GetStringValue((XCCDFEnum.MsgSevEnum)dr.MessageCode[i]);
                        rrt.message.Add(m);
                    }

                    //Add the check with the results file beside the report
                    checkType ck = new checkType();
                    // The copied check keeps the original system and the definition name, but
                    // points at the results file by file name only, dropping the results folder.
                    checkContentRefType ccr = new checkContentRefType();
                    ccr.name = cxt.name;
                    ccr.href = System.IO.Path.GetFileName(resDoc.FileName);
                    ck.system = c.system;
                    ck.check_content_ref.Add(ccr);
                    rrt.check.Add(ck);

                    //Add rule result to master result
                    tr.rule_result.Add(rrt);

                    // A TRUE OVAL result scores 100 and anything else scores 0. Because Process
                    // returns here, only the first content reference of the first check that has
                    // one is evaluated.
                    if (dr.result == Oval5.OvalEnum.ResultEnumeration.TRUE_RESULT) return 100;
                    return 0;
                }
            }

            // Reached when no check has a content reference, for example a rule whose checks hold
            // only inline check-content; such a rule gets no rule-result.
            return 0;
        }
        #region married methods
        
        // This is a Helper method.
        private static string getRefineValue(Common.Target.Target t, valueType vType)
        {
            string profileName = t.profileName;
            String ret = "";
            XccdfDoc xccdfDoc = (XccdfDoc)t.xccdf_doc;
            profileType foundProfile = null;

            foreach (profileType profile in xccdfDoc.bm.Profile)
                if(profile.id == profileName)
                    foundProfile = profile;

            if (foundProfile != null)
            {
                profileRefineValueType RefineValue2 = foundProfile.refine_value.Find(delegate(profileRefineValueType refineValue) { if (refineValue.idref == vType.id) { return true; } else { return false; } });
                if (RefineValue2 != null)
                {
                    ret = vType.GetValue(RefineValue2.selector);
                }
            }
            return ret;
        }


        // This is a Helper method: the target's results document for a definitions document,
        // named and kept as CPEDictionaryDoc keeps its own, with a system entry for the target.
        private static Oval5.Oval5ResDoc getResultsDoc(Target t, Oval5.Oval5DefDoc ovalDef)
        {
            // Example: IP fe80::1%2 and definitions file defs.xml give fe80--1s2-defs-out.xml in
            // the results folder. Colons become dashes and percent signs become s, which keeps
            // IPv6 addresses usable in a file name.
            string resultsFile = System.IO.Path.Combine(t.resultsPath,
                string.Format("{0}-{1}-out.xml",
                    t.IP.Replace(':', '-').Replace('%', 's'),
                    System.IO.Path.GetFileNameWithoutExtension(ovalDef.FileName)));
            Oval5.Oval5ResDoc resDoc;
            // Each results file is created once per target and then reused, so later rules add to
            // the same document.
            if (t.ovalResultDocs.ContainsKey(resultsFile))
            {
                resDoc = (Oval5.Oval5ResDoc)t.ovalResultDocs[resultsFile];
            }
            else
            {
                resDoc = new Oval5.Oval5ResDoc(resultsFile);
                resDoc.Create();
                t.ovalResultDocs.Add(resultsFile, resDoc);
            }
            // A system entry keyed by the target's IP is added on first use, carrying the target's
            // system info. If systemInfo is not an sc_sytem_infoType, the as-cast leaves that info
            // null.
            if (!resDoc.o_res.results.SystemList.ContainsKey(t.IP))
            {
                Oval5.Results.SystemType systemResults = new Oval5.Results.SystemType();
                systemResults.SystemCharacteristics.system_info = t.systemInfo as Oval5.sc.sc_sytem_infoType;
                resDoc.o_res.results.SystemList.Add(t.IP, systemResults);
            }
            return resDoc;
        }
        #endregion
        #endregion
    }
}
