/*
 * Holds one state whose optional EntityStateStringType properties each constrain the same-named
 * property of an auditeventpolicysubcategories_itemType, and Compare checks them against a
 * collected item. Compare casts the item and then walks the properties in declaration order. A
 * null property is skipped. A set property first has ExpandVar run with the target and
 * _currentTestId, then its text is compared with the item's Value under its _operation through
 * oval_testType.StringValueCompare. The first result other than TRUE_RESULT is returned at once,
 * so the checks act as a logical AND. Exceptions raised after the cast are logged and become
 * ERROR_RESULT.
 */
using System;
using global::Common;
using global::Common.Target;
using Log=pelsaTro.Common.Log;

namespace Oval5 {

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class auditeventpolicysubcategories_stateType : oval_stateType {
        
        /// <remarks/>
        public EntityStateStringType credential_validation {
            // With no XML attributes, each property maps to a child element of the same name. When
            // that element is absent from the document the property stays null, and Compare treats
            // a null property as no constraint.
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType kerberos_authentication_service {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType kerberos_service_ticket_operations {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType kerberos_ticket_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType other_account_logon_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType application_group_management {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType computer_account_management {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType distribution_group_management {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType other_account_management_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType security_group_management {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType user_account_management {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType dpapi_activity {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType process_creation {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType process_termination {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType rpc_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType directory_service_access {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType directory_service_changes {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType directory_service_replication {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType detailed_directory_service_replication {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType account_lockout {
            // A property takes part in evaluation only through its block in Compare. A property
            // declared without a block would still be read from XML but would never be checked.
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType ipsec_extended_mode {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType ipsec_main_mode {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType ipsec_quick_mode {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType logoff {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType logon {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType network_policy_server {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType other_logon_logoff_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType special_logon {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType application_generated {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType certification_services {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType detailed_file_share {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType file_share {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType file_system {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType filtering_platform_connection {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType filtering_platform_packet_drop {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType handle_manipulation {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType kernel_object {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType other_object_access_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType registry {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType sam {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType audit_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType authentication_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType authorization_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType filtering_platform_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType mpssvc_rule_level_policy_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType other_policy_change_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType non_sensitive_privilege_use {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType other_privilege_use_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType sensitive_privilege_use {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType ipsec_driver {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType other_system_events {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType security_state_change {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType security_system_extension {
            get;
            set;
        }

        /// <remarks/>
        public EntityStateStringType system_integrity {
            get;
            set;
        }

        /// <summary>
        /// Returns TRUE_RESULT only when every non-null property matches the item. Otherwise it
        /// returns the first result other than TRUE_RESULT, or ERROR_RESULT when an exception
        /// occurs. collectedItem must be an auditeventpolicysubcategories_itemType.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity collectedItem) {
            // The cast sits before the try, so an item of any other type throws
            // InvalidCastException out of Compare instead of being turned into ERROR_RESULT and
            // logged.
            auditeventpolicysubcategories_itemType item = (auditeventpolicysubcategories_itemType)collectedItem;

            // Because result starts at TRUE_RESULT, a state with every property null compares TRUE
            // against any item of the right type: no block runs to change the value.
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // The catch below covers everything from here on: every ExpandVar call, every read of
            // an item's Value and every comparison.
            try {
				
                // A null property places no constraint on the item. With only
                // credential_validation set, this is the one block that runs, and its result
                // decides the whole comparison.
                if(credential_validation != null){
                    // ExpandVar runs before text and _operation are read, so whatever it sets up
                    // on the entity is in place for the comparison. It runs only for properties
                    // that are both set and reached, and it runs again on every call to Compare,
                    // since nothing is kept between items.
                    credential_validation.ExpandVar(t,_currentTestId);
				 	// Every block passes its arguments in the same order: the item's value, then
				 	// the state's text, then the operation. A new block should keep that order so
				 	// its operation is applied the same way round as in the others.
				 	result= oval_testType.StringValueCompare(item.credential_validation.Value,credential_validation.text,credential_validation._operation);
                    // Any result other than TRUE_RESULT ends the method here and is returned
                    // unchanged, whether it is a mismatch or an error reported by
                    // StringValueCompare. This early return is what makes the checks a logical
                    // AND.
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// This block is reached only when credential_validation was null or compared
				// TRUE_RESULT, so overwriting result here loses nothing.
				if(kerberos_authentication_service != null){
                    kerberos_authentication_service.ExpandVar(t,_currentTestId);
				 	// If the state sets this property but the item's
				 	// kerberos_authentication_service is null, reading .Value throws
				 	// NullReferenceException, which the catch turns into ERROR_RESULT. The same
				 	// holds in every block.
				 	result= oval_testType.StringValueCompare(item.kerberos_authentication_service.Value,kerberos_authentication_service.text,kerberos_authentication_service._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// From here on, each block repeats the same steps for a different property, in the
				// same order as the property declarations above.
				if(kerberos_service_ticket_operations != null){
                    kerberos_service_ticket_operations.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.kerberos_service_ticket_operations.Value,kerberos_service_ticket_operations.text,kerberos_service_ticket_operations._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(kerberos_ticket_events != null){
                    kerberos_ticket_events.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.kerberos_ticket_events.Value,kerberos_ticket_events.text,kerberos_ticket_events._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(other_account_logon_events != null){
                    other_account_logon_events.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.other_account_logon_events.Value,other_account_logon_events.text,other_account_logon_events._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// Example trace: take a state that sets application_group_management and
				// user_account_management, where the first gives anything but TRUE_RESULT. Compare
				// returns that value from this block, and user_account_management's ExpandVar and
				// comparison never happen.
				if(application_group_management != null){
                    application_group_management.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.application_group_management.Value,application_group_management.text,application_group_management._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(computer_account_management != null){
                    computer_account_management.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.computer_account_management.Value,computer_account_management.text,computer_account_management._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(distribution_group_management != null){
                    distribution_group_management.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.distribution_group_management.Value,distribution_group_management.text,distribution_group_management._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(other_account_management_events != null){
                    other_account_management_events.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.other_account_management_events.Value,other_account_management_events.text,other_account_management_events._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(security_group_management != null){
                    security_group_management.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.security_group_management.Value,security_group_management.text,security_group_management._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// Each block names its property four times, and once on the item side. If one of
				// those names points at a different property, the state's text is checked against
				// the wrong item value without raising any error.
				if(user_account_management != null){
                    user_account_management.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.user_account_management.Value,user_account_management.text,user_account_management._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// Example trace: a state sets only dpapi_activity and process_creation, and the
				// item passes on dpapi_activity but not on process_creation. This block leaves
				// result at TRUE_RESULT, and the next block returns process_creation's result.
				if(dpapi_activity != null){
                    dpapi_activity.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.dpapi_activity.Value,dpapi_activity.text,dpapi_activity._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(process_creation != null){
                    process_creation.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.process_creation.Value,process_creation.text,process_creation._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(process_termination != null){
                    process_termination.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.process_termination.Value,process_termination.text,process_termination._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// Because a later block runs only after the earlier ones pass, ExpandVar on a
				// later property is never called for items that fail an earlier check. Any effect
				// ExpandVar has on later properties therefore depends on how the earlier ones
				// compared.
				if(rpc_events != null){
                    rpc_events.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.rpc_events.Value,rpc_events.text,rpc_events._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(directory_service_access != null){
                    directory_service_access.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.directory_service_access.Value,directory_service_access.text,directory_service_access._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(directory_service_changes != null){
                    directory_service_changes.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.directory_service_changes.Value,directory_service_changes.text,directory_service_changes._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(directory_service_replication != null){
                    directory_service_replication.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.directory_service_replication.Value,directory_service_replication.text,directory_service_replication._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(detailed_directory_service_replication != null){
                    detailed_directory_service_replication.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.detailed_directory_service_replication.Value,detailed_directory_service_replication.text,detailed_directory_service_replication._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// Given the same result for each property, reordering the blocks cannot change
				// whether the outcome is TRUE_RESULT. It can change which non-TRUE result, or
				// whether ERROR_RESULT, is reported when several properties fail.
				if(account_lockout != null){
                    account_lockout.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.account_lockout.Value,account_lockout.text,account_lockout._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(ipsec_extended_mode != null){
                    ipsec_extended_mode.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.ipsec_extended_mode.Value,ipsec_extended_mode.text,ipsec_extended_mode._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(ipsec_main_mode != null){
                    ipsec_main_mode.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.ipsec_main_mode.Value,ipsec_main_mode.text,ipsec_main_mode._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(ipsec_quick_mode != null){
                    ipsec_quick_mode.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.ipsec_quick_mode.Value,ipsec_quick_mode.text,ipsec_quick_mode._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(logoff != null){
                    logoff.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.logoff.Value,logoff.text,logoff._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// The value _currentTestId holds when Compare starts is passed to every ExpandVar
				// call in this method. Compare itself never changes it.
				if(logon != null){
                    logon.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.logon.Value,logon.text,logon._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(network_policy_server != null){
                    network_policy_server.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.network_policy_server.Value,network_policy_server.text,network_policy_server._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(other_logon_logoff_events != null){
                    other_logon_logoff_events.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.other_logon_logoff_events.Value,other_logon_logoff_events.text,other_logon_logoff_events._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(special_logon != null){
                    special_logon.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.special_logon.Value,special_logon.text,special_logon._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(application_generated != null){
                    application_generated.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.application_generated.Value,application_generated.text,application_generated._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(certification_services != null){
                    certification_services.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.certification_services.Value,certification_services.text,certification_services._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(detailed_file_share != null){
                    detailed_file_share.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.detailed_file_share.Value,detailed_file_share.text,detailed_file_share._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(file_share != null){
                    file_share.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.file_share.Value,file_share.text,file_share._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// t is passed unchanged to each ExpandVar call, and Compare itself reads nothing
				// from it.
				if(file_system != null){
                    file_system.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.file_system.Value,file_system.text,file_system._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(filtering_platform_connection != null){
                    filtering_platform_connection.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.filtering_platform_connection.Value,filtering_platform_connection.text,filtering_platform_connection._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(filtering_platform_packet_drop != null){
                    filtering_platform_packet_drop.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.filtering_platform_packet_drop.Value,filtering_platform_packet_drop.text,filtering_platform_packet_drop._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// The try wraps all blocks as one unit. An exception in any single block abandons
				// every remaining check instead of skipping just that property.
				if(handle_manipulation != null){
                    handle_manipulation.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.handle_manipulation.Value,handle_manipulation.text,handle_manipulation._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(kernel_object != null){
                    kernel_object.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.kernel_object.Value,kernel_object.text,kernel_object._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(other_object_access_events != null){
                    other_object_access_events.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.other_object_access_events.Value,other_object_access_events.text,other_object_access_events._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(registry != null){
                    registry.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.registry.Value,registry.text,registry._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// A new property needs a block of this shape. Placing the block at the matching
				// point keeps evaluation order equal to declaration order, which all the other
				// blocks follow.
				if(sam != null){
                    sam.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.sam.Value,sam.text,sam._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(audit_policy_change != null){
                    audit_policy_change.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.audit_policy_change.Value,audit_policy_change.text,audit_policy_change._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(authentication_policy_change != null){
                    authentication_policy_change.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.authentication_policy_change.Value,authentication_policy_change.text,authentication_policy_change._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(authorization_policy_change != null){
                    authorization_policy_change.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.authorization_policy_change.Value,authorization_policy_change.text,authorization_policy_change._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(filtering_platform_policy_change != null){
                    filtering_platform_policy_change.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.filtering_platform_policy_change.Value,filtering_platform_policy_change.text,filtering_platform_policy_change._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// Only Value is read from the item's property, so no other data the
				// EntityItemAuditType carries plays any part in the comparison.
				if(mpssvc_rule_level_policy_change != null){
                    mpssvc_rule_level_policy_change.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.mpssvc_rule_level_policy_change.Value,mpssvc_rule_level_policy_change.text,mpssvc_rule_level_policy_change._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(other_policy_change_events != null){
                    other_policy_change_events.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.other_policy_change_events.Value,other_policy_change_events.text,other_policy_change_events._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(non_sensitive_privilege_use != null){
                    non_sensitive_privilege_use.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.non_sensitive_privilege_use.Value,non_sensitive_privilege_use.text,non_sensitive_privilege_use._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(other_privilege_use_events != null){
                    other_privilege_use_events.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.other_privilege_use_events.Value,other_privilege_use_events.text,other_privilege_use_events._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(sensitive_privilege_use != null){
                    sensitive_privilege_use.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.sensitive_privilege_use.Value,sensitive_privilege_use.text,sensitive_privilege_use._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(ipsec_driver != null){
                    ipsec_driver.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.ipsec_driver.Value,ipsec_driver.text,ipsec_driver._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(other_system_events != null){
                    other_system_events.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.other_system_events.Value,other_system_events.text,other_system_events._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(security_state_change != null){
                    security_state_change.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.security_state_change.Value,security_state_change.text,security_state_change._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				if(security_system_extension != null){
                    security_system_extension.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.security_system_extension.Value,security_system_extension.text,security_system_extension._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// This is the last block. When it passes or is skipped, control falls through to
				// the final return.
				if(system_integrity != null){
                    system_integrity.ExpandVar(t,_currentTestId);
				 	result= oval_testType.StringValueCompare(item.system_integrity.Value,system_integrity.text,system_integrity._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
				// Every assignment to result is followed by a return unless the new value is
				// TRUE_RESULT. This line therefore always returns TRUE_RESULT, either the starting
				// value or the last comparison's.
				return result;
            } catch (Exception ex) {
                // Logs under the Evaluation area at Error level, with the class name, this state's
                // id and the full exception, so a failure can be traced back to the state that
                // raised it.
                Log.writeline(Log.LogArea.Evaluation, System.Diagnostics.TraceLevel.Error,
                              string.Format("Error comparing value:{0}:{1}:{2}", "auditeventpolicysubcategories_stateType",this.id,ex));
                // Failures from ExpandVar, from a null item property and from StringValueCompare
                // all end here. The caller cannot tell them apart from the returned value alone.
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
        }
        
    }
}
