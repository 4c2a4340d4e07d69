/*
 * Models a collected unix file item as it appears in OVAL system characteristics, with one entity
 * per file attribute. filepath, path, filename and type are string entities; group_id, user_id,
 * a_time, c_time, m_time and size are integer entities; suid, sgid, sticky, the nine read, write
 * and exec flags and has_extended_acl are boolean entities. The class only holds data: every
 * property reads or writes its backing field with no checks, so each entity stays null until it is
 * set. XmlSerializer writes each property as an element in the unix characteristics namespace.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5.specifics.unix.file
{
    /// <summary>
    /// AnonymousType keeps the schema type unnamed, while XmlRoot lets an instance be serialized as
    /// a top-level element. IsNullable false means a null root is not written with xsi:nil.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false)]
    public class file_item : ItemEntity
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create items when reading XML.
        /// </summary>
        public file_item() : base() { }
        /// <summary>
        /// Passes id, value, datatype, the object-entity flag and collection status unchanged to
        /// ItemEntity. No file-specific entity is set here, so all of them remain null.
        /// </summary>
        public file_item(int id, string value, OvalEnum.Datatype datatype,
                         bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status) { }

        /// <summary>
        /// These private fields are not serialized themselves; XmlSerializer reaches them only
        /// through the matching public properties below.
        /// </summary>
        private EntityItemStringType filepathField;
        private EntityItemStringType pathField;
        private EntityItemStringType filenameField;
        private EntityItemStringType typeField;
        private EntityItemIntType group_idField;
        private EntityItemIntType user_idField;
        private EntityItemIntType a_timeField;
        private EntityItemIntType c_timeField;
        private EntityItemIntType m_timeField;
        private EntityItemIntType sizeField;
        private EntityItemBoolType suidField;
        private EntityItemBoolType sgidField;
        private EntityItemBoolType stickyField;
        private EntityItemBoolType ureadField;
        private EntityItemBoolType uwriteField;
        private EntityItemBoolType uexecField;
        private EntityItemBoolType greadField;
        private EntityItemBoolType gwriteField;
        private EntityItemBoolType gexecField;
        private EntityItemBoolType oreadField;
        private EntityItemBoolType owriteField;
        private EntityItemBoolType oexecField;
        private EntityItemBoolType has_extended_aclField;

        /// <summary>
        /// When this or any property other than filename is null, its element is left out of the
        /// serialized output entirely.
        /// </summary>
        public EntityItemStringType filepath
        {
            get { return filepathField; }
            set { filepathField = value; }
        }

        public EntityItemStringType path
        {
            get { return pathField; }
            set { pathField = value; }
        }

        /// <summary>
        /// Unlike every other property, a null filename is still written as an element marked
        /// xsi:nil="true" instead of being omitted. A reader therefore sees the element present but
        /// nil.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public EntityItemStringType filename
        {
            get { return filenameField; }
            set { filenameField = value; }
        }

        public EntityItemStringType type
        {
            get { return typeField; }
            set { typeField = value; }
        }

        public EntityItemIntType group_id
        {
            get { return group_idField; }
            set { group_idField = value; }
        }

        public EntityItemIntType user_id
        {
            get { return user_idField; }
            set { user_idField = value; }
        }

        public EntityItemIntType a_time
        {
            get { return a_timeField; }
            set { a_timeField = value; }
        }

        public EntityItemIntType c_time
        {
            get { return c_timeField; }
            set { c_timeField = value; }
        }

        public EntityItemIntType m_time
        {
            get { return m_timeField; }
            set { m_timeField = value; }
        }

        public EntityItemIntType size
        {
            get { return sizeField; }
            set { sizeField = value; }
        }

        public EntityItemBoolType suid
        {
            get { return suidField; }
            set { suidField = value; }
        }

        public EntityItemBoolType sgid
        {
            get { return sgidField; }
            set { sgidField = value; }
        }

        public EntityItemBoolType sticky
        {
            get { return stickyField; }
            set { stickyField = value; }
        }

        public EntityItemBoolType uread
        {
            get { return ureadField; }
            set { ureadField = value; }
        }

        public EntityItemBoolType uwrite
        {
            get { return uwriteField; }
            set { uwriteField = value; }
        }

        public EntityItemBoolType uexec
        {
            get { return uexecField; }
            set { uexecField = value; }
        }

        public EntityItemBoolType gread
        {
            get { return greadField; }
            set { greadField = value; }
        }

        public EntityItemBoolType gwrite
        {
            get { return gwriteField; }
            set { gwriteField = value; }
        }

        public EntityItemBoolType gexec
        {
            get { return gexecField; }
            set { gexecField = value; }
        }

        public EntityItemBoolType oread
        {
            get { return oreadField; }
            set { oreadField = value; }
        }

        public EntityItemBoolType owrite
        {
            get { return owriteField; }
            set { owriteField = value; }
        }

        public EntityItemBoolType oexec
        {
            get { return oexecField; }
            set { oexecField = value; }
        }

        public EntityItemBoolType has_extended_acl
        {
            get { return has_extended_aclField; }
            set { has_extended_aclField = value; }
        }
    }
}
