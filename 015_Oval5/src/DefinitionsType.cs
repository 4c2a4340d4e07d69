/*
 * Holds the list of definition elements for XML serialization; the list starts empty, so it is
 * never null unless the setter is given null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace Oval5
{
    [Serializable]
    [XmlType]
    public class DefinitionsType
    {
        private List<DefinitionType> _definitionList = new List<DefinitionType>();

        [XmlElement("definition", typeof(DefinitionType), Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public List<DefinitionType> DefinitionList
        {
            get { return _definitionList; }
            set { _definitionList = value; }
        }
    }
}
