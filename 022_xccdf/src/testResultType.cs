/*
 * Maps one test result of a benchmark run: identity and timing attributes, benchmark reference,
 * titles and remarks, and profile and platform references. It also holds target details and facts,
 * followed by the values used, per-rule results and scores. ruleType.Process fills it during
 * evaluation, adding a rule-result for each rule it reports on. It also adds a set-value, through
 * AddSetValue, for each value a check exports. Members map onto XmlSerializer attributes and
 * elements, so the object is both what is built during a run and what is written out.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro.Common;
using xccdf.types;


namespace xccdf
{
    public class testResultType
    {
        protected string _id;
        protected string _test_system;
        protected string _version;
        protected DateTime _start_time;
        protected DateTime _end_time;
       

        [XmlAttribute("id", DataType = "NCName")]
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
        /// test-system and version give no DataType, so they serialize as plain strings.
        /// </summary>
        [XmlAttribute("test-system")]
        public string test_system
        {
            get
            {
                return this._test_system;
            }
            set
            {
                this._test_system = value;
            }
        }

        [XmlAttribute("version")]
        public string version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }

        /// <summary>
        /// Both times are DateTime value types, so they are always serialized even when never
        /// assigned; an unassigned one holds DateTime.MinValue.
        /// </summary>
        [XmlAttribute("start-time", DataType = "dateTime")]
        public DateTime start_time
        {
            get
            {
                return this._start_time;
            }
            set
            {
                this._start_time = value;
            }
        }

        [XmlAttribute("end-time", DataType = "dateTime")]
        public DateTime end_time
        {
            get
            {
                return this._end_time;
            }
            set
            {
                this._end_time = value;
            }
        }

        private HrefStringType _benchmark;

        /// <summary>
        /// Unlike the other elements here, benchmark names no namespace in its XmlElement
        /// attribute.
        /// </summary>
        [XmlElement("benchmark", typeof(HrefStringType))]
        public HrefStringType benchmark
        {
            get
            {
                return this._benchmark;
            }
            set
            {
                this._benchmark = value;
            }
        }

        private List<textType> _title = new List<textType>();

        [XmlElement("title", typeof(textType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<textType> title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
            }
        }

        private List<textType> _remark = new List<textType>();

        [XmlElement("remark", typeof(textType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<textType> remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
            }
        }

        /// <summary>
        /// profile, platform, benchmark and target_facts start null, and XmlSerializer leaves a
        /// null element out of the output.
        /// </summary>
        private idrefType _profile;

        [XmlElement("profile", typeof(idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public idrefType profile
        {
            get
            {
                return this._profile;
            }
            set
            {
                this._profile = value;
            }
        }

        private idrefType _platform;

        [XmlElement("platform", typeof(idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public idrefType platform
        {
            get
            {
                return this._platform;
            }
            set
            {
                this._platform = value;
            }
        }

        private string _target;

        [XmlElement("target", typeof(string), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public string target
        {
            get
            {
                return this._target;
            }
            set
            {
                this._target = value;
            }
        }

        private string _target_address;

        [XmlElement("target-address", typeof(string), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public string target_address
        {
            get
            {
                return this._target_address;
            }
            set
            {
                this._target_address = value;
            }
        }

        private target_factsType _target_facts;

        [XmlElement("target-facts", typeof(target_factsType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public target_factsType target_facts
        {
            get
            {
                return this._target_facts;
            }
            set
            {
                this._target_facts = value;
            }
        }

        /// <summary>
        /// Records the values actually applied; ruleType.Process appends here for every exported
        /// value, so the list starts empty and grows during a run.
        /// </summary>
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

        /// <summary>
        /// Appends without checking for an existing entry with the same id, so a value exported by
        /// two rules appears twice; id goes into idref and the value into text.
        /// </summary>
        public void AddSetValue(string value, string id)
        {
            profileSetValueType psvt = new profileSetValueType();
            psvt.idref = id;
            psvt.text = value;
            this.set_value.Add(psvt);
        }

        /// <summary>
        /// Each rule that reaches a result, whether evaluated or deselected, adds one entry, in
        /// processing order.
        /// </summary>
        private List<ruleResultType> _rule_result = new List<ruleResultType>();

        [XmlElement("rule-result", typeof(ruleResultType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<ruleResultType> rule_result
        {
            get
            {
                return this._rule_result;
            }
            set
            {
                this._rule_result = value;
            }
        }

        /// <summary>
        /// Each scoreType carries a scoring system, a maximum and the score as invariant-culture
        /// text.
        /// </summary>
        private List<scoreType> _score = new List<scoreType>();

        [XmlElement("score", typeof(scoreType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<scoreType> score
        {
            get
            {
                return this._score;
            }
            set
            {
                this._score = value;
            }
        }
    }
}
