/*
 * Abstract base for OVAL variables. It maps the datatype attribute to the Datatype enumeration and
 * holds optional notes. Each subclass must supply its value, operator and list of values for a
 * target.
 */
using System.Xml.Serialization;
using static Oval5.OvalEnum;
using System.Collections.Generic;

namespace Oval5.variables
{
    /// <summary>
    /// XmlInclude lets XmlSerializer read and write the constant and local subclasses wherever the
    /// base type is declared.
    /// </summary>
    [XmlInclude(typeof(constant_variableType))]
    [XmlInclude(typeof(local_variableType))]
    public abstract class oval_variableType : OvalGenericItem
    {
        #region Private-member Declarations
        // Private members
        [XmlIgnore]
        public Datatype _datatype;
        private NotesType _notes;
        public abstract string GetVariableValue(global::Common.Target.Target t);
        public abstract string GetVariableOperator(global::Common.Target.Target t);
        public abstract List<VariableValueType> GetVariableValues(global::Common.Target.Target t);
        /// <summary>
        /// Excluded from XML; subclasses set it to mark a variable as already resolved.
        /// </summary>
        [XmlIgnore]
        public bool resolved;
        #endregion

        #region XML Properties 
        [XmlAttribute(AttributeName = "datatype", DataType = "string")]
        public string datatype
        {
            get
            {
                // NIL maps to null, so the datatype attribute is omitted on output.
                return _datatype != Datatype.NIL ? pelsaTro.Common.StringEnum.GetStringValue(_datatype) : null;
            }
            set
            {
                // The attribute text is turned back into a Datatype value through
                // StringEnum.Parse.
                _datatype = (Datatype)pelsaTro.Common.StringEnum.Parse(typeof(Datatype), value, true);
            }
        }
        [XmlElement("notes", typeof(NotesType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public NotesType notes
        {
            get { return _notes; }
            set { _notes = value; }
        }
        #endregion

    }
}
