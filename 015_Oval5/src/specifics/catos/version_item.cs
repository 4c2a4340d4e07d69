/*
 * Holds what version_object extracts from show version output: the switch series, the image file
 * name, and the release. PopulateRelease splits that release into a major release, an individual
 * release number and a version id. Serialized in the catos system-characteristics namespace.
 */
using System;
using System.Xml.Serialization;

namespace Oval5.specifics.catos
    {
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos")]
    [XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos", IsNullable = false)]
    public class version_item : ItemEntity
        {
        public Items.EntityItemStringType switch_series { get; set; }
        public Items.EntityItemStringType image_name { get; set; }
        public Items.EntityItemVersionType catos_major_release { get; set; }
        public Items.EntityItemIntType catos_individual_release { get; set; }
        public Items.EntityItemStringType catos_version_id { get; set; }

        public version_item()
            {
            }

        /// <summary>
        /// Passes every argument to ItemEntity; version_object starts items as
        /// DOES_NOT_EXIST_STATUS.
        /// </summary>
        public version_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
            {
            }
        }
    }
