/*
 * Holds the properties of one collected Windows file as a system-characteristics item, serialized
 * with each property as an element in the windows system-characteristics namespace. The working
 * constructor passes the id, value, datatype, object-entity flag and status to ItemEntity and
 * gives path and filename empty values. Every other property stays null until a collector sets it.
 * file_stateType.Compare reads these properties by name, so a checked property that is still null
 * makes that comparison end in ERROR.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;

// ReSharper disable once CheckNamespace
namespace Oval5
{
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    [Serializable]
    public class file_itemType : ItemEntity
    {
        public file_itemType()
        {
            // XmlSerializer needs a public parameterless constructor to build a serializer for
            // this type. Because this one throws, deserializing into it fails, and items come only
            // from the other constructor.
            throw new NotImplementedException("This is only here to satisfy XML serialization requirement.");
        }

        public file_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status) :
            base(id, value, datatype, isObjectEntity, status)
        {
            // Only path and filename get non-null defaults, so a state that tests either of them
            // still has a value to compare before a collector fills them.
            path = new EntityItemStringType("");
            filename = new EntityItemStringType("");
            filename = new EntityItemStringType("");
        }

        /// <summary>
        /// Each property serializes as a child element named like the property, in the windows
        /// system-characteristics namespace.
        /// </summary>
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType path { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType filename { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType owner { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType size { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType a_time { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType c_time { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType m_time { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType ms_checksum { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType version { get; set; }
        /// <summary>
        /// type is the only property with its own entity type, EntityItemFileTypeType; all the
        /// others are string entities.
        /// </summary>
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemFileTypeType type { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType development_class { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType company { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType internal_name { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType language { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType original_filename { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType product_name { get; set; }
        [XmlElement(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        public EntityItemStringType product_version { get; set; }
    }
}
