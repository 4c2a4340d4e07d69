/*
 * Models one TestResult element: when and by what a benchmark was tested, against which profile
 * and target, and the rule results and scores found. Attributes and single elements are plain
 * properties, while each repeated element is a list that starts empty. During processing,
 * ruleType.Process appends to rule_result and, through AddSetValue, to set_value, so one instance
 * gathers the outcomes of the rules run with it.
 */
namespace xccdf
{
    using System;
    using System.Collections.Generic;
    using xccdf.types;

    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the testResult type.

    public class testResultType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected string _id;
        [System.Xml.Serialization.XmlAttribute("id", DataType = "NCName")]
        public string id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// test-system, like version below, has no DataType, so it is written as an ordinary string
        /// attribute.
        /// </summary>
        protected string _test_system;
        [System.Xml.Serialization.XmlAttribute("test-system")]
        public string test_system
        {
            get { return this._test_system; }
            set { this._test_system = value; }
        }

        protected string _version;
        [System.Xml.Serialization.XmlAttribute("version")]
        public string version
        {
            get { return this._version; }
            set { this._version = value; }
        }

        protected System.DateTime _start_time;
        /// <summary>
        /// start_time and end_time are value types, so XmlSerializer always writes both; left
        /// unset, they hold DateTime.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("start-time", DataType = "dateTime")]
        public System.DateTime start_time
        {
            get { return this._start_time; }
            set { this._start_time = value; }
        }

        protected System.DateTime _end_time;
        [System.Xml.Serialization.XmlAttribute("end-time", DataType = "dateTime")]
        public System.DateTime end_time
        {
            get { return this._end_time; }
            set { this._end_time = value; }
        }

        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        private HrefStringType _benchmark;
        /// <summary>
        /// Unlike its sibling elements, benchmark names no namespace, so it takes the one the
        /// serializer applies to this type rather than the explicit one given on the others.
        /// </summary>
        [System.Xml.Serialization.XmlElement("benchmark", typeof(HrefStringType))]
        public HrefStringType benchmark
        {
            // benchmark, profile, target, target_address and target_facts have no initializer.
            // They stay null, and are left out of the output, until assigned.
            get { return _benchmark; }
            set { this._benchmark = value; }
        }

        private System.Collections.Generic.List<textType> _title = new System.Collections.Generic.List<textType>();
        [System.Xml.Serialization.XmlElement("title", typeof(xccdf.types.textType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.textType> title
        {
            get { return _title; }
            set { this._title = value; }
        }

        private System.Collections.Generic.List<textType> _remark = new System.Collections.Generic.List<textType>();
        [System.Xml.Serialization.XmlElement("remark", typeof(xccdf.types.textType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.textType> remark
        {
            get { return _remark; }
            set { this._remark = value; }
        }

        private idrefType _profile;
        [System.Xml.Serialization.XmlElement("profile", typeof(xccdf.types.idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public xccdf.types.idrefType profile
        {
            get { return _profile; }
            set { this._profile = value; }
        }

        private string _target;
        [System.Xml.Serialization.XmlElement("target", typeof(string), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public string target
        {
            get { return _target; }
            set { this._target = value; }
        }

        private string _target_address;
        [System.Xml.Serialization.XmlElement("target-address", typeof(string), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public string target_address
        {
            get { return _target_address; }
            set { this._target_address = value; }
        }

        private target_factsType _target_facts;
        [System.Xml.Serialization.XmlElement("target-facts", typeof(target_factsType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public target_factsType target_facts
        {
            get { return _target_facts; }
            set { this._target_facts = value; }
        }

        private System.Collections.Generic.List<idrefType> _platform = new System.Collections.Generic.List<idrefType>();
        [System.Xml.Serialization.XmlElement("platform", typeof(xccdf.types.idrefType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.idrefType> platform
        {
            get { return _platform; }
            set { this._platform = value; }
        }

        /// <summary>
        /// Filled by AddSetValue when a rule exports a value, recording the value each export used.
        /// </summary>
        private System.Collections.Generic.List<profileSetValueType> _set_value = new System.Collections.Generic.List<profileSetValueType>();
        [System.Xml.Serialization.XmlElement("set-value", typeof(xccdf.types.profileSetValueType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.profileSetValueType> set_value
        {
            get { return _set_value; }
            set { this._set_value = value; }
        }

        /// <summary>
        /// ruleType.Process adds one entry for an unselected rule and one for each content
        /// reference it evaluates.
        /// </summary>
        private System.Collections.Generic.List<ruleResultType> _rule_result = new System.Collections.Generic.List<ruleResultType>();
        [System.Xml.Serialization.XmlElement("rule-result", typeof(ruleResultType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<ruleResultType> rule_result
        {
            get { return _rule_result; }
            set { this._rule_result = value; }
        }

        /// <summary>
        /// scoreType writes its number with the invariant culture, so a score reads the same
        /// whatever the machine's locale.
        /// </summary>
        private System.Collections.Generic.List<scoreType> _score = new System.Collections.Generic.List<scoreType>();
        [System.Xml.Serialization.XmlElement("score", typeof(scoreType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<scoreType> score
        {
            get { return _score; }
            set { this._score = value; }
        }

        // End class declarations

        #endregion

        #region !!! MANUALLY inserted class-specific methods for general use !!!

        public void AddSetValue(string value, string id)
        {
            // Each call appends a new entry without looking for an existing one. For example, two
            // rules that export the same value id give two set-value elements with that idref.
            profileSetValueType setValue = new profileSetValueType();
            setValue.idref = id;
            setValue.text = value;
            this.set_value.Add(setValue);
        }

        #endregion
    }
}
