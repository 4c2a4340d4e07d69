using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Oval5
{
    [System.SerializableAttribute()]
    [XmlTypeAttribute()]
    public class VariablesType
    {
        List<oval_variableType> _oval_variables;

        /// <summary>
        /// Element names select the concrete variable type during deserialization.
        /// </summary>
        [XmlElement("external_variable", Type = typeof(external_variableType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("constant_variable", Type = typeof(constant_variableType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("local_variable", Type = typeof(local_variableType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public oval_variableType[] oval_variables
        {
            // Returns a copy, so changes to the returned array do not reach the stored list.
            get
            {
                if (_oval_variables == null)
                {
                    _oval_variables = new List<oval_variableType>();
                }

                return _oval_variables.ToArray();
            }
            // Setting appends instead of replacing, so assigning twice keeps both sets; null is
            // ignored.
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
