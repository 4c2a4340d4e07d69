using System;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.Results
{
    /// <summary>
    /// Marker types with no members of their own; each only names a directive result kind.
    /// </summary>
    public class Xdirective_true : DirectiveType
    {
    }

    public class Xdirective_false : DirectiveType
    {
    }

    public class Xdirective_unknown : DirectiveType
    {
    }

    public class Xdirective_error : DirectiveType
    {
    }

    public class Xdirective_not_evaluated : DirectiveType
    {
    }

    public class Xdirective_not_applicable : DirectiveType
    {
    }

    // ComplexType: criteron
    public class RES_CritereonType
    {
        // Attribute: result; SimpleType: ResultEnumeration
        [XmlIgnoreAttribute()]
        public OvalEnum.ResultEnumeration _result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
        [XmlAttribute(AttributeName = "result", DataType = "string")]
        public string result
        {
            // NOT_SET serializes as a missing attribute rather than as a string value.
            get { if (_result == OvalEnum.ResultEnumeration.NOT_SET) return null; else return StringEnum.GetStringValue(_result); }
            // Parsing ignores case, so "true" and "TRUE" map to the same enumeration value.
            set { _result = (OvalEnum.ResultEnumeration)StringEnum.Parse(typeof(OvalEnum.ResultEnumeration), value, true); }
        }
     
        // Attribute: test-ref; SimpleType: oval:ExternalIDType
        protected string _test_ref;
        [XmlAttribute(DataType = "string")]
        public string test_ref
        {
            get { return _test_ref; }
            set { _test_ref = value; }
        }
      
        // Attribute: negate; SimpleType: boolean
        protected bool _negate;
        [XmlAttribute(DataType = "boolean")]
        public bool negate
        {
            get { return _negate; }
            set { _negate = value; }
        }
        
        // Attribute: version; SimpleType: integer
        protected int _version;
        [XmlAttribute(DataType = "int")]
        public int version
        {
            get { return _version; }
            set { _version = value; }
        }
        
        // Attribute: variable_instance; SimpleType: integer
        protected int _variable_instance = 1;
        [XmlAttribute(DataType = "int")]
        public int variable_instance
        {
            get { return _variable_instance; }
            set { _variable_instance = value; }
        }

    }
}
