using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5
{
    public abstract class oval_variableType : OvalGenericItem
    {
        [XmlIgnoreAttribute()]
        public OvalEnum.Datatype _datatype;
        [XmlIgnoreAttribute()]
        public bool resolved; 

        /// <summary>
        /// Returns null for NOT_SET so the datatype attribute is left out on write; reading parses
        /// case-insensitively.
        /// </summary>
        [XmlAttribute(AttributeName = "datatype", DataType = "string")]
        public string datatype
        {
            get { if (_datatype == OvalEnum.Datatype.NOT_SET) return null; else return StringEnum.GetStringValue(_datatype); }
            set { _datatype = (OvalEnum.Datatype)StringEnum.Parse(typeof(OvalEnum.Datatype), value, true); }
        }

        /// <summary>
        /// Each subclass yields its value as a string for the given target.
        /// </summary>
        public abstract string GetVariableValue(Target t);
    }
}
