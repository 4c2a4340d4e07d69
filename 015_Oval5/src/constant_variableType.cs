using System;
using System.Xml.Serialization;

namespace Oval5
{
    public class constant_variableType : oval_variableType
    {
        string _value;
        /// <summary>
        /// Bound to the value element in the definitions-5 namespace.
        /// </summary>
        [XmlElement("value",Type=typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
		public string value
		{
			get{ return _value;}
			set{ _value = value;}
		}

		/// <summary>
		/// Marked resolved from construction, since nothing needs looking up.
		/// </summary>
		public constant_variableType()
        {
            resolved = true;
        }

        /// <summary>
        /// Always returns an empty string, regardless of value.
        /// </summary>
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            return "";
        }
	}
}
