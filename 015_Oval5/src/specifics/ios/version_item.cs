/*
 * Stores the IOS version fields collected by version_object: major release, train number, train
 * identifier and the full version line. Each is an item entity behind a plain property over its
 * field.
 */
using System;
using System.Xml.Serialization;
using global::Common.Target;
using Oval5.Items;

namespace Oval5.specifics.ios
{
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios", IsNullable = false)]
    public class version_item : ItemEntity
    {
        /// <summary>
        /// The collector fills this with the version text up to the first comma, e.g. "12.4(15)T7".
        /// </summary>
        private EntityItemStringType m_major_release;
        private EntityItemStringType m_train_number;
        /// <summary>
        /// Backs the train_identifier property; the collector stores a single character here, e.g.
        /// "T".
        /// </summary>
        private EntityItemStringType m_train_identfier;
        private EntityItemIOSVersionType m_version_string;

        /// <summary>
        /// Parameterless constructor used by XmlSerializer.
        /// </summary>
        public version_item() { }
        public version_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status) :
            base(id, value, datatype, isObjectEntity, status) { }

        public EntityItemStringType major_release
        {
            get { return m_major_release; }
            set { m_major_release = value; }
        }

        public EntityItemStringType train_number
        {
            get { return m_train_number; }
            set { m_train_number = value; }
        }

        public EntityItemStringType train_identifier
        {
            get { return m_train_identfier; }
            set { m_train_identfier = value; }
        }

        public EntityItemIOSVersionType version_string
        {
            get { return m_version_string; }
            set { m_version_string = value; }
        }
    }
}
