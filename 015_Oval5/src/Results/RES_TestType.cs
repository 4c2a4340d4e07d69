/*
 * Holds the outcome of evaluating one test, shaped for XmlSerializer as a test element with
 * attributes and nested tested_item and tested_variable children. Enum state lives in private
 * fields and is exposed through string properties that convert with StringEnum in both directions.
 * XML therefore carries the string form, while code in the assembly works with the enums.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using pelsaTro.Common;
using System.Collections.Generic;

namespace Oval5.Results
{
    [Serializable]
    [XmlType]
    public class RES_TestType
    {
        /// <summary>
        /// Existence check defaults to at-least-one, while the check field keeps the enum's default
        /// value until a setter runs.
        /// </summary>
        private OvalEnum.CheckExistence checkExistence = OvalEnum.CheckExistence.AT_LEAST_ONE;
        private OvalEnum.Check check;
        /// <summary>
        /// Internal so evaluation code in the assembly can set the outcome directly; it stays not
        /// evaluated until then.
        /// </summary>
        internal OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;


        private List<RES_TestedItemType> _itemList = new List<RES_TestedItemType>();
        private List<RES_TestedVariable> _variableList = new List<RES_TestedVariable>();

        public RES_TestType()
        {
            this.VariableInstance = 1;
        }

        /// <summary>
        /// Copies identity and check settings from a definition test; the check strings pass
        /// through the property setters and are parsed back into enums.
        /// </summary>
        public RES_TestType(oval_testType test)
        {
            TestId = test.id;
            Version = test.version;
            VariableInstance = 1;
            this.CheckExistence = test.CheckExistence;
            this.Check = test.check;
        }

        [XmlAttribute("test_id", DataType = "string")]
        public string TestId { get; set; }

        [XmlAttribute("version", DataType = "int")]
        public int Version { get; set; }

        /// <summary>
        /// With DefaultValue(1), XmlSerializer leaves the attribute out when the value is 1.
        /// </summary>
        [DefaultValue(1)]
        [XmlAttribute("variable_instance", DataType = "int")]
        public int VariableInstance { get; set; }

        [XmlAttribute("check_existence", DataType = "string")]
        public string CheckExistence
        {
            // Returning null for NOT_SET makes XmlSerializer omit the attribute; any other value
            // is written as its string form.
            get { return (checkExistence == OvalEnum.CheckExistence.NOT_SET ? null : StringEnum.GetStringValue(checkExistence)); }
            set { checkExistence = (OvalEnum.CheckExistence)StringEnum.Parse(typeof(OvalEnum.CheckExistence), value, true); }
        }

        [XmlAttribute("check", DataType = "string")]
        public string Check
        {
            get { return (check == OvalEnum.Check.NOT_SET ? null : StringEnum.GetStringValue(check)); }
            set { check = (OvalEnum.Check)StringEnum.Parse(typeof(OvalEnum.Check), value, true); }
        }

        [XmlAttribute("result", DataType = "string")]
        public string Result
        {
            get { return StringEnum.GetStringValue(result); }
            set { result = (OvalEnum.ResultEnumeration)StringEnum.Parse(typeof(OvalEnum.ResultEnumeration), value, true); }
        }

        [XmlElement("tested_item", typeof(RES_TestedItemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
        public List<RES_TestedItemType> ItemList { get { return _itemList; } set { _itemList = value; } }
        [XmlElement("tested_variable", typeof(RES_TestedVariable), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
        public List<RES_TestedVariable> VariableList { get { return _variableList; } set { _variableList = value; } }
    }
}
