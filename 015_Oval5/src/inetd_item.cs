/*
 * Holds one collected inetd service entry for the unix system-characteristics namespace, with one
 * typed item entity per inetd.conf column. inetd_object fills these entities and
 * inetd_state.Compare later reads them. The fields are plain storage behind the properties, and
 * nothing here validates or derives a value.
 */
namespace Oval5
{
    using System.Xml.Serialization;
    using Oval5;
    using Oval5.Items;
    using System;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    [System.Xml.Serialization.XmlRootAttribute("inetd_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false)]
    public class inetd_item : ItemEntity
    {
        private Oval5.Items.EntityItemStringType m_protocol;
        private Oval5.Items.EntityItemStringType m_service_name;
        private Oval5.Items.EntityItemStringType m_server_program;
        /// <summary>
        /// inetd_object leaves server_arguments null when the config line has exactly six columns,
        /// so readers must allow for a missing value here.
        /// </summary>
        private Oval5.Items.EntityItemStringType m_server_arguments;
        private Oval5.Items.EntityItemEndpointType m_endpoint_type;
        private Oval5.Items.EntityItemStringType m_exec_as_user;
        private Oval5.Items.EntityItemWaitStatusType m_wait_status;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to rebuild the item; every entity then
        /// starts as null.
        /// </summary>
        public inetd_item() { }

        /// <summary>
        /// Passes id, value, datatype, object-entity flag and status straight to ItemEntity.
        /// inetd_object calls it with an empty value, STRING_TYPE and EXISTS_STATUS, then sets the
        /// entities one by one.
        /// </summary>
        public inetd_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        { }

        public Oval5.Items.EntityItemStringType protocol
        {
            get { return m_protocol; }
            set { m_protocol = value; }
        }

        public Oval5.Items.EntityItemStringType service_name
        {
            get { return m_service_name; }
            set { m_service_name = value; }
        }

        public Oval5.Items.EntityItemStringType server_program
        {
            get { return m_server_program; }
            set { m_server_program = value; }
        }

        public Oval5.Items.EntityItemStringType server_arguments
        {
            get { return m_server_arguments; }
            set { m_server_arguments = value; }
        }

        public Oval5.Items.EntityItemEndpointType endpoint_type
        {
            get { return m_endpoint_type; }
            set { m_endpoint_type = value; }
        }

        public Oval5.Items.EntityItemStringType exec_as_user
        {
            get { return m_exec_as_user; }
            set { m_exec_as_user = value; }
        }

        public Oval5.Items.EntityItemWaitStatusType wait_status
        {
            get { return m_wait_status; }
            set { m_wait_status = value; }
        }

    }
}
