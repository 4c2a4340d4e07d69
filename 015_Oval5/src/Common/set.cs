using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Oval5.specifics.win.enums;

namespace Oval5.Common
{
    [Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public class @set
    {
        private object[] itemsField;
        private ItemsChoiceType3[] itemsElementNameField;
        private SetOperatorEnumeration set_operatorField;

        public @set()
        {
            set_operatorField = SetOperatorEnumeration.UNION;
        }

        [XmlElement("filter", typeof(string))]
        [XmlElement("object_reference", typeof(string))]
        [XmlElement("set", typeof(@set))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items
        {
            get { return itemsField; }
            set { itemsField = value; }
        }

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType3[] ItemsElementName
        {
            get { return itemsElementNameField; }
            set { itemsElementNameField = value; }
        }

        [XmlAttribute]
        [DefaultValue(SetOperatorEnumeration.UNION)]
        public SetOperatorEnumeration set_operator
        {
            get { return set_operatorField; }
            set { set_operatorField = value; }
        }
    }
}
