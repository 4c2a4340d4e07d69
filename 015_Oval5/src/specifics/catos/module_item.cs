/*
 * Holds one collected module's fields for XML serialization in the catos system-characteristics
 * namespace. module_object fills it from one command's output: the type table sets module_number,
 * type and model, and the release table sets the hardware, firmware and software fields.
 * module_state reads these fields back in Compare.
 */
using System;
using System.Xml.Serialization;

namespace Oval5.specifics.catos
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos")]
    [XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos", IsNullable = false)]
    public class module_item : ItemEntity
    {
        public Items.EntityItemIntType module_number { get; set; }
        public Items.EntityItemStringType type { get; set; }
        public Items.EntityItemStringType model { get; set; }
        public Items.EntityItemVersionType software_major_release { get; set; }
        public Items.EntityItemIntType software_individual_release { get; set; }
        public Items.EntityItemStringType software_version_id { get; set; }
        public Items.EntityItemVersionType hardware_major_release { get; set; }
        public Items.EntityItemIntType hardware_individual_release { get; set; }
        public Items.EntityItemVersionType firmware_major_release { get; set; }
        public Items.EntityItemIntType firmware_individual_release { get; set; }

        public module_item()
        {
        }

        /// <summary>
        /// Passes every argument to ItemEntity. module_object calls this with an empty value,
        /// STRING_TYPE, true and DOES_NOT_EXIST_STATUS, and raises the status only once a module
        /// number is parsed.
        /// </summary>
        public module_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
        }
    }
}
