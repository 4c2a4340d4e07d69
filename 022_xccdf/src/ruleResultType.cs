/*
 * Records the outcome of evaluating one rule for a test result: the rule's id, evaluation time and
 * result. It also holds lists of overrides, identifiers, messages, instances, fixes and the checks
 * behind it. Role, severity and result are stored as enums but exposed as strings for
 * XmlSerializer, converting through StringEnum in both directions. An enum left at its unknown
 * member turns into null, so the attribute or element is left out. ruleType.Process creates these
 * and adds them to testResultType.rule_result.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro.Common;
using xccdf.types;

namespace xccdf
{
    public class ruleResultType
    {
        protected string _idref;
        protected XCCDFEnum.roleEnum _role;
        protected XCCDFEnum.severityEnum _severity;
        protected DateTime _time;
        protected string _version;

        [XmlAttribute("idref", DataType = "NCName")]
        public string idref
        {
            get
            {
                return this._idref;
            }
            set
            {
                this._idref = value;
            }
        }

        [XmlAttribute(AttributeName = "role", DataType = "string")]
        public string role
        {
            get
            {
                return (_role == XCCDFEnum.roleEnum.UNKNOWN_ROLE) ? null : StringEnum.GetStringValue(this._role);
            }
            set
            {
                _role = (XCCDFEnum.roleEnum)StringEnum.Parse(typeof(XCCDFEnum.roleEnum), value, true);
            }
        }


        [XmlAttribute(AttributeName = "severity", DataType = "string")]
        public string severity
        {
            get
            {
                return (_severity == XCCDFEnum.severityEnum.UNKOWN_SEV) ? null : StringEnum.GetStringValue(this._severity);
            }
            set
            {
                _severity = (XCCDFEnum.severityEnum)StringEnum.Parse(typeof(XCCDFEnum.severityEnum), value, true);
            }
        }


        /// <summary>
        /// DateTime is a value type, so the time attribute is always written; ruleType.Process
        /// fills it with DateTime.Now, the local clock time.
        /// </summary>
        [XmlAttribute("time", DataType = "dateTime")]
        public DateTime time
        {
            get
            {
                return this._time;
            }
            set
            {
                this._time = value;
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

        protected XCCDFEnum.resultEnum _result;

        /// <summary>
        /// Unlike role and severity, the result is a child element in the XCCDF namespace rather
        /// than an attribute.
        /// </summary>
        [XmlElement("result", typeof(string), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public string result
        {
            get
            {
                return (_result == XCCDFEnum.resultEnum.UNKNOWN_RESULT) ? null : StringEnum.GetStringValue(this._result);
            }
            set
            {
                // ruleType.Process assigns this property the output of StringEnum.GetStringValue,
                // so a result reaches _result by a round trip through its string form rather than
                // by direct enum assignment.
                _result = (XCCDFEnum.resultEnum)StringEnum.Parse(typeof(XCCDFEnum.resultEnum), value, true);
            }
        }

        /// <summary>
        /// Every list starts empty; ruleType.Process fills only message and check, leaving the
        /// others empty on the results it builds.
        /// </summary>
        private List<overrideType> _oride = new List<overrideType>();

        [XmlElement("override", typeof(overrideType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<overrideType> oride
        {
            get
            {
                return this._oride;
            }
            set
            {
                this._oride = value;
            }
        }

        private List<identType> _ident = new List<identType>();

        [XmlElement("ident", typeof(identType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<identType> ident
        {
            get
            {
                return this._ident;
            }
            set
            {
                this._ident = value;
            }
        }

        private List<messageType> _message = new List<messageType>();

        /// <summary>
        /// Each message pairs text with a severity string; ruleType.Process adds one per entry in
        /// the definition result's MessageString list.
        /// </summary>
        [XmlElement("message", typeof(messageType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<messageType> message
        {
            get
            {
                return this._message;
            }
            set
            {
                this._message = value;
            }
        }

        private List<instanceResultType> _instance = new List<instanceResultType>();

        [XmlElement("instance", typeof(instanceResultType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<instanceResultType> instance
        {
            get
            {
                return this._instance;
            }
            set
            {
                this._instance = value;
            }
        }

        private List<fixTextType> _fix = new List<fixTextType>();

        [XmlElement("fix", typeof(fixTextType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<fixTextType> fix
        {
            get
            {
                return this._fix;
            }
            set
            {
                this._fix = value;
            }
        }

        /// <summary>
        /// In results built by ruleType.Process, these checks carry a content-ref pointing at the
        /// results file rather than the definitions file.
        /// </summary>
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

    }
}
