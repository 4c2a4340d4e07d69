/*
 * Holds one rule-result entry of a test result: which rule it is for, its role, severity, time and
 * version, the result, and lists of overrides, identifiers, messages, instances, fixes and checks.
 * The role and severity attributes and the result element keep enums internally and convert them
 * to and from strings. Each returns null for one chosen value, so XmlSerializer leaves that item
 * out. ruleType.Process fills idref, time, result, message and check, then appends the entry to
 * testResultType.rule_result.
 */
namespace xccdf
{
    using pelsaTro.Common;
    using System;
    using System.Collections.Generic;

    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the ruleResult type.
    
    public class ruleResultType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected string _idref;
        /// <summary>
        /// Carries the id of the rule this result belongs to; the DataType marks it as an NCName
        /// for the serializer.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("idref", DataType = "NCName")]
        public string idref
        {
            get { return this._idref; }
            set { this._idref = value; }
        }

        protected XCCDFEnum.roleEnum _role;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "role", DataType = "string")]
        public string role
        {

            get
            {
                // FULL_ROLE maps to null, so the role attribute is omitted for that value; any
                // other role is written with its StringEnum string.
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
                // UNKOWN_SEV likewise maps to null and drops the severity attribute.
                if (_severity == XCCDFEnum.severityEnum.UNKOWN_SEV)
                { return null; }
                return _severity.GetStringValue();
            }
            set { this._severity = (XCCDFEnum.severityEnum)StringEnum.Parse(typeof(XCCDFEnum.severityEnum), value, true); }
        }

        protected System.DateTime _time;
        /// <summary>
        /// Set from DateTime.Now in ruleType.Process, so the written time is the local time at
        /// which the entry was built.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("time", DataType = "dateTime")]
        public System.DateTime time
        {
            get { return this._time; }
            set { this._time = value; }
        }

        protected string _version;
        [System.Xml.Serialization.XmlAttribute("version")]
        public string version
        {
            get { return this._version; }
            set { this._version = value; }
        }

        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        private System.Collections.Generic.List<overrideType> _oride = new System.Collections.Generic.List<overrideType>();
        /// <summary>
        /// Named oride because override is a C# keyword; the element name stays override.
        /// </summary>
        [System.Xml.Serialization.XmlElement("override", typeof(overrideType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<overrideType> oride
        {
            get { return _oride; }
            set { this._oride = value; }
        }

        private System.Collections.Generic.List<xccdf.types.identType> _ident = new System.Collections.Generic.List<xccdf.types.identType>();
        [System.Xml.Serialization.XmlElement("ident", typeof(xccdf.types.identType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.identType> ident
        {
            get { return _ident; }
            set { this._ident = value; }
        }

        private System.Collections.Generic.List<messageType> _message = new System.Collections.Generic.List<messageType>();
        [System.Xml.Serialization.XmlElement("message", typeof(messageType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<messageType> message
        {
            get { return _message; }
            set { this._message = value; }
        }

        private System.Collections.Generic.List<instanceResultType> _instance = new System.Collections.Generic.List<instanceResultType>();
        [System.Xml.Serialization.XmlElement("instance", typeof(instanceResultType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<instanceResultType> instance
        {
            get { return _instance; }
            set { this._instance = value; }
        }

        private System.Collections.Generic.List<xccdf.types.fixTextType> _fix = new System.Collections.Generic.List<xccdf.types.fixTextType>();
        [System.Xml.Serialization.XmlElement("fix", typeof(xccdf.types.fixTextType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.fixTextType> fix
        {
            get { return _fix; }
            set { this._fix = value; }
        }

        /// <summary>
        /// ruleType.Process puts one check here per entry, and its content reference names the OVAL
        /// results file by file name only.
        /// </summary>
        private System.Collections.Generic.List<checkType> _check = new System.Collections.Generic.List<checkType>();
        [System.Xml.Serialization.XmlElement("check", typeof(checkType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<checkType> check
        {
            get { return _check; }
            set { this._check = value; }
        }

        protected XCCDFEnum.resultEnum _result;
        /// <summary>
        /// Although stored as an enum, the result is written as an element with text rather than as
        /// an attribute.
        /// </summary>
        [System.Xml.Serialization.XmlElement("result", typeof(string), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public string result
        {
            get
            {
                // Invalid maps to null, so no result element is written for it.
                if (_result == XCCDFEnum.resultEnum.Invalid)
                { return null; }
                return _result.GetStringValue();
            }
            // Process passes in strings made by GetStringValue, and this setter parses them back,
            // so each enum value's string must round-trip through StringEnum.
            set { this._result = (XCCDFEnum.resultEnum)StringEnum.Parse(typeof(XCCDFEnum.resultEnum), value, true); }
        }

        // End class declarations

        #endregion
    }
}
