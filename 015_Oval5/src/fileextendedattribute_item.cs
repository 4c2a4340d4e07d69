/*
 * Holds one extended attribute of a file on a Unix target as an OVAL system-characteristics item.
 * It records the file's full path, its directory and name, the attribute's name, and the
 * attribute's value typed as any simple type. The class only stores values for XML serialization
 * and contains no collection or comparison logic.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;
using Oval5.Common;

namespace Oval5
{
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false)]
    public class fileextendedattribute_item : ItemEntity
    {
        private EntityItemStringType m_filepath;
        private EntityItemStringType m_path;
        private EntityItemStringType m_filename;
        private EntityItemStringType m_attribute_name;
        private EntityItemAnySimpleType m_value;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild the item.
        /// </summary>
        public fileextendedattribute_item()
            : base()
        {
        }

        /// <summary>
        /// Passes id, value, datatype, the object-entity flag and status unchanged to ItemEntity.
        /// </summary>
        public fileextendedattribute_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
        }

        public EntityItemStringType filepath
        {
            get { return m_filepath; }
            set { m_filepath = value; }
        }

        public EntityItemStringType path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        public EntityItemStringType filename
        {
            get { return m_filename; }
            set { m_filename = value; }
        }

        public EntityItemStringType attribute_name
        {
            get { return m_attribute_name; }
            set { m_attribute_name = value; }
        }

        public EntityItemAnySimpleType value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
