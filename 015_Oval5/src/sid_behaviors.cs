/*
 * Carries the two boolean attributes that control how matched groups are reported by the SID
 * collector.
 */
using System.Xml.Serialization;

namespace Oval5
{
	/// <summary>
	/// Summary description for sid_behaviors.
	/// </summary>

    public class sid_behaviors
	{
        /// <summary>
        /// Only include_group is defaulted to true; resolve_group stays false unless the attribute
        /// sets it.
        /// </summary>
        public sid_behaviors()
        {
            this.include_group = true;
        }

        [XmlAttribute(DataType = "boolean", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public bool resolve_group { get; set; }

        [XmlAttribute(DataType = "boolean", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public bool include_group { get; set; }
	}
}
