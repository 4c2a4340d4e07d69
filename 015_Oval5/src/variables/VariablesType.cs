namespace Oval5.variables {
    #region using
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    #endregion
    /// <summary>
    /// <para>The VariablesType complex type is used by OVAL Definition documents
    /// to contain OVAL Variables. This type basically acts as a content
    /// holder for an unbounded collection of Variables.</para>
    /// </summary>
    [XmlType]
    [Serializable()]
    public class VariablesType
    {
        /// <summary>
        /// The list is null until first read or a non-null assignment. After that, the getter never
        /// returns null.
        /// </summary>
        private List<oval_variableType> _oval_variables;
        [XmlElement("local_variable", typeof(local_variableType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("external_variable", typeof(external_variableType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("constant_variable", typeof(constant_variableType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public oval_variableType[] oval_variables
        {
            // Each read returns a fresh copy, so edits to the returned array are not stored.
            get
            {
                if (_oval_variables == null)
                {
                    _oval_variables = new List<oval_variableType>();
                }
                return _oval_variables.ToArray();
            }
            // The setter appends rather than replaces. Assigning the read value back doubles the
            // content, and null is ignored.
            set
            {
                if (value != null)
                {
                    if (_oval_variables == null)
                    {
                        _oval_variables = new List<oval_variableType>();
                    }
                    _oval_variables.AddRange(value);
                }
            }
        }
    }
}
