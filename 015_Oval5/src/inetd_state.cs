/*
 * Describes expected inetd service values and checks a collected inetd_item against them. Compare
 * visits protocol, service_name, server_program, server_arguments, endpoint_type, exec_as_user and
 * wait_status in that order, skipping any entity the state leaves null. It returns the first
 * result that is not TRUE, and an item matches when every entity is null. Each check passes the
 * item's string value, the state's text and the state's operation to
 * oval_testType.StringValueCompare.
 */
namespace Oval5
{
    using System.Xml.Serialization;
    using Oval5;
    using global::Common;
    using global::Common.Target;
    using System;
    using System.Diagnostics;
    using pelsaTroTrace = pelsaTro.Common.Log;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [System.Xml.Serialization.XmlRootAttribute("inetd_state", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
    public class inetd_state : oval_stateType
    {
        /// <summary>
        /// A field left null means that column is not checked at all.
        /// </summary>
        private Oval5.EntityStateStringType m_protocol;
        private Oval5.EntityStateStringType m_service_name;
        private Oval5.EntityStateStringType m_server_program;
        private Oval5.EntityStateStringType m_server_arguments;
        private Oval5.EntityStateEndpointType m_endpoint_type;
        private Oval5.EntityStateStringType m_exec_as_user;
        private Oval5.EntityStateWaitStatusType m_wait_status;

        public EntityStateStringType protocol
        {
            get { return m_protocol; }
            set { m_protocol = value; }
        }

        public EntityStateStringType service_name
        {
            get { return m_service_name; }
            set { m_service_name = value; }
        }

        public EntityStateStringType server_program
        {
            get { return m_server_program; }
            set { m_server_program = value; }
        }

        public EntityStateStringType server_arguments
        {
            get { return m_server_arguments; }
            set { m_server_arguments = value; }
        }

        public EntityStateEndpointType endpoint_type
        {
            get { return m_endpoint_type; }
            set { m_endpoint_type = value; }
        }

        public EntityStateStringType exec_as_user
        {
            get { return m_exec_as_user; }
            set { m_exec_as_user = value; }
        }

        public EntityStateWaitStatusType wait_status
        {
            get { return m_wait_status; }
            set { m_wait_status = value; }
        }

        /// <summary>
        /// An item whose runtime type is not exactly inetd_item, a subclass included, yields
        /// ERROR_RESULT before any comparison.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            if (item.GetType() != typeof(inetd_item))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            try
            {
                // Example: a state with protocol tcp and service_name ftp, checked against an item
                // whose protocol is udp, returns the non-TRUE protocol result at once, and
                // service_name is never compared.
                inetd_item inetdxItem = (inetd_item)item;

                if( protocol != null )
                {
                    result = oval_testType.StringValueCompare(inetdxItem.protocol.Value, protocol.text, protocol._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if( service_name != null )
                {
                    result = oval_testType.StringValueCompare(inetdxItem.service_name.Value, service_name.text, service_name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (server_program != null)
                {
                    result = oval_testType.StringValueCompare(inetdxItem.server_program.Value, server_program.text, server_program._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (server_arguments != null)
                {
                    // inetd_object leaves the item's server_arguments unset for six-column lines,
                    // so a missing value is compared as the empty string instead of being
                    // dereferenced.
                    result = oval_testType.StringValueCompare(inetdxItem.server_arguments != null ? inetdxItem.server_arguments.Value : "", server_arguments.text, server_arguments._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (endpoint_type != null)
                {
                    // endpoint_type and wait_status have their own entity types but are compared
                    // as plain strings, for example "stream" or "nowait".
                    result = oval_testType.StringValueCompare(inetdxItem.endpoint_type.Value, endpoint_type.text, endpoint_type._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (exec_as_user != null)
                {
                    result = oval_testType.StringValueCompare(inetdxItem.exec_as_user.Value, exec_as_user.text, exec_as_user._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (wait_status != null)
                {
                    result = oval_testType.StringValueCompare(inetdxItem.wait_status.Value, wait_status.text, wait_status._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
            }
            catch (Exception ex)
            {
                // A null item entity other than server_arguments, or a failure inside a
                // comparison, ends here. It is logged with the target IP and this state's id and
                // reported as ERROR_RESULT.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "inetd_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, id, ex.ToString());
            }
            return result;
        }
    }
}
