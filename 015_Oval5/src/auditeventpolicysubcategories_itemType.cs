/*
 * Holds one collected item whose values sit in many EntityItemAuditType properties. During
 * comparison, auditeventpolicysubcategories_stateType reads each of these properties by name
 * through its Value. Items are built through the five-argument constructor, which passes the id,
 * value, datatype, object-entity flag and status to ItemEntity. The parameterless constructor
 * exists only for the serializer and throws when called. Every property starts out null and keeps
 * that value until something assigns it after construction.
 */
using System;
using Oval5.Items;


namespace Oval5 {

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class auditeventpolicysubcategories_itemType : ItemEntity {
        
        /// <remarks/>
        public auditeventpolicysubcategories_itemType() {
            // XmlSerializer needs a public parameterless constructor before it accepts the type.
            // Because this one throws, deserializing into this class or writing new
            // auditeventpolicysubcategories_itemType() fails with NotImplementedException, so
            // items must be created through the other constructor.
            throw new NotImplementedException("This is only here to satisfy XML serialization requirement.");
        }
        /// <summary>
        /// Adds nothing to ItemEntity's construction, so every property below is still null when
        /// this constructor returns.
        /// </summary>
        public auditeventpolicysubcategories_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status )
            : base(id, value, datatype, isObjectEntity, status) {
        }

        /// <remarks/>
        public EntityItemAuditType credential_validation {
            // These auto-properties carry no XML attributes, so the serializer maps each one to a
            // child element named after the property. Renaming a property changes that element
            // name and also breaks the by-name pairing in the state type's Compare.
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType kerberos_authentication_service {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType kerberos_service_ticket_operations {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType kerberos_ticket_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType other_account_logon_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType application_group_management {
            // The state type reads only Value from each of these properties and compares it as a
            // string against its own EntityStateStringType text under that entity's _operation.
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType computer_account_management {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType distribution_group_management {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType other_account_management_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType security_group_management {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType user_account_management {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType dpapi_activity {
            // The state's Compare reads this property only when the state sets its own
            // dpapi_activity. A null here therefore matters only for states that test it, and for
            // those it raises an exception that Compare turns into ERROR_RESULT.
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType process_creation {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType process_termination {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType rpc_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType directory_service_access {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType directory_service_changes {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType directory_service_replication {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType detailed_directory_service_replication {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType account_lockout {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType ipsec_extended_mode {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType ipsec_main_mode {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType ipsec_quick_mode {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType logoff {
            // The blocks in the state's Compare follow this same property order. With a state that
            // sets both logoff and logon, this value is compared first, and if it fails, logon is
            // never read.
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType logon {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType network_policy_server {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType other_logon_logoff_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType special_logon {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType application_generated {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType certification_services {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType detailed_file_share {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType file_share {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType file_system {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType filtering_platform_connection {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType filtering_platform_packet_drop {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType handle_manipulation {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType kernel_object {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType other_object_access_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType registry {
            // A property added to this class plays no part in comparison until the state type
            // gains a property of the same name and a matching block in its Compare.
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType sam {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType audit_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType authentication_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType authorization_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType filtering_platform_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType mpssvc_rule_level_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType other_policy_change_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType non_sensitive_privilege_use {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType other_privilege_use_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType sensitive_privilege_use {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType ipsec_driver {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType other_system_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType security_state_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType security_system_extension {
            get;
            set;
        }

        /// <remarks/>
        public EntityItemAuditType system_integrity {
            // This is the last property and also the last one compared. The state's Compare reads
            // it only after every earlier property that the state sets has compared TRUE_RESULT.
            get;
            set;
        }
    }
}
