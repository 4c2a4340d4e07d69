/*
 * Matches a collected inetlisteningserver_item against the expected values set on this state. The
 * properties are plain holders filled by XML deserialization, and each non-null one becomes a
 * condition that Compare checks in a fixed order, stopping at the first result other than
 * TRUE_RESULT. String entities go through StringValueCompare, address entities through
 * IPAddressStringValueCompare and integer entities through IntValueCompare, each with the entity's
 * own operation. Any exception raised while matching is logged and turned into ERROR_RESULT.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Diagnostics;
using Oval5.Items;
using pelsaTro.Common;
using global::Common.Target;

namespace Oval5
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable = false)]
    public class inetlisteningservers_state : oval_stateType {
        /// <summary>
        /// A null property means the state puts no condition on that entity, and Compare skips it.
        /// </summary>
        private EntityStateIPAddressStringType m_foreign_address;
        public EntityStateIPAddressStringType foreign_address {
            get { return this.m_foreign_address; }
            set { this.m_foreign_address = value; }
        }

        private EntityStateStringType m_foreign_full_address;
        public EntityStateStringType foreign_full_address {
            get { return this.m_foreign_full_address; }
            set { this.m_foreign_full_address = value; }
        }

        private EntityStateIntType m_foreign_port;
        public EntityStateIntType foreign_port {
            get { return this.m_foreign_port; }
            set { this.m_foreign_port = value; }
        }

        private EntityStateIPAddressStringType m_local_address;
        public EntityStateIPAddressStringType local_address {
            get { return this.m_local_address; }
            set { this.m_local_address = value; }
        }

        private EntityStateStringType m_local_full_address;
        public EntityStateStringType local_full_address {
            get { return this.m_local_full_address; }
            set { this.m_local_full_address = value; }
        }

        private EntityStateIntType m_local_port;
        public EntityStateIntType local_port {
            get { return this.m_local_port; }
            set { this.m_local_port = value; }
        }

        private EntityStateIntType m_pid;
        public EntityStateIntType pid {
            get { return this.m_pid; }
            set { this.m_pid = value; }
        }

        private EntityStateStringType m_program_name;
        public EntityStateStringType program_name {
            get { return this.m_program_name; }
            set { this.m_program_name = value; }
        }

        private EntityStateStringType m_protocol;
        public EntityStateStringType protocol {
            get { return this.m_protocol; }
            set { this.m_protocol = value; }
        }

        private EntityStateIntType m_user_id;
        public EntityStateIntType user_id {
            get { return this.m_user_id; }
            set { this.m_user_id = value; }
        }

        /// <summary>
        /// Returns TRUE_RESULT when every set entity matches, including when no entity is set at
        /// all, otherwise the first non-TRUE result met. Example: program_name and protocol are
        /// both set and program_name compares FALSE, so FALSE is returned and protocol is never
        /// evaluated.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item) {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // An exact runtime type match is required, so even a subclass of
            // inetlisteningserver_item gives ERROR_RESULT, and that result is not logged.
            if (item.GetType() != typeof(inetlisteningserver_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            try {
                inetlisteningserver_item temp = (inetlisteningserver_item)item;

                // Checks run in this order rather than declaration order; reordering them changes
                // which failing result is returned when several entities disagree.
                if (this.program_name != null) {
                    // Only the state side is null-checked; if the item has no program_name,
                    // reading Value throws and the catch below returns ERROR_RESULT.
                    result = oval_testType.StringValueCompare(temp.program_name.Value, this.program_name.text, this.program_name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.protocol != null) {
                    result = oval_testType.StringValueCompare(temp.protocol.Value, this.protocol.text, this.protocol._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
              }

                // Addresses use the IP-aware comparer, whereas the full-address strings below use
                // plain string comparison.
                if (this.foreign_address != null) {
                    result = oval_testType.IPAddressStringValueCompare(temp.foreign_address.Value, this.foreign_address.text, this.foreign_address._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.foreign_full_address != null) {
                    result = oval_testType.StringValueCompare(temp.foreign_full_address.Value, this.foreign_full_address.text, this.foreign_full_address._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.foreign_port != null) {
                    // The expected port is parsed from the state's text with Convert.ToInt32, so
                    // text such as "http" throws FormatException and ends in ERROR_RESULT, while
                    // "8080" becomes 8080 and is compared with the item's IntValue.
                    result = oval_testType.IntValueCompare(temp.foreign_port.IntValue, Convert.ToInt32(this.foreign_port.text), this.foreign_port._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.local_address != null) {
                    result = oval_testType.IPAddressStringValueCompare(temp.local_address.Value, this.local_address.text, this.local_address._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.local_full_address != null) {
                    result = oval_testType.StringValueCompare(temp.local_full_address.Value, this.local_full_address.text, this.local_full_address._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.local_port != null) {
                    result = oval_testType.IntValueCompare(temp.local_port.IntValue, Convert.ToInt32(this.local_port.text), this.local_port._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.pid != null) {
                    result = oval_testType.IntValueCompare(temp.pid.IntValue, Convert.ToInt32(this.pid.text), this.pid._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.user_id != null) {
                    result = oval_testType.IntValueCompare(temp.user_id.IntValue, Convert.ToInt32(this.user_id.text), this.user_id._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception e) {
                // Overwrites whatever partial result had been reached, so a failure on a later
                // entity reports ERROR_RESULT even if earlier entities matched.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                // Logs the target's IP, this state's id and the full exception text at Error
                // level.
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "inetlisteningserver_state{0}: Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id, e.ToString());
            }

            // After a completed try, result holds the last comparison's TRUE_RESULT or the initial
            // TRUE_RESULT; after the catch it holds ERROR_RESULT.
            return result;
        }
    } //inetlisteningservers_state class.
} //Oval5 namespace.
