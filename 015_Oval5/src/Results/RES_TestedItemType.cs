/*
 * Records one collected item's outcome within a test result, as an item_id attribute and a result
 * string converted to and from the internal enum.
 */
using System;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.Results
{
    [Serializable]
    [XmlType]
    public class RES_TestedItemType
    {
        /// <summary>
        /// Starts as not evaluated, and is internal so evaluation code in the assembly can set it
        /// without parsing strings.
        /// </summary>
        internal OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

        public RES_TestedItemType()
        {
            Id = 0;
        }

        public RES_TestedItemType(int id)
        {
            Id = id;
        }

        [XmlAttribute("item_id", DataType = "int")]
        public int Id { get; set; }

        [XmlAttribute("result", DataType = "string")]
        public string Result
        {
            get { return StringEnum.GetStringValue(result); }
            set { result = (OvalEnum.ResultEnumeration)StringEnum.Parse(typeof(OvalEnum.ResultEnumeration), value, true); }
        }
    }
}
