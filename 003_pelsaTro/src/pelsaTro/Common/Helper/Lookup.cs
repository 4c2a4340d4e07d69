/*
 * Translates the GUID of a Windows audit policy subcategory into a fixed lowercase,
 * underscore-separated name. The static constructor fills a private dictionary once, before the
 * first call to GetCategoryEntityName, and nothing writes to it afterward, so lookups only read
 * shared state. All 53 keys share the trailing groups -69ae-11d9-bed3-505054503030 and differ only
 * in the first group, which runs without gaps from 0cce9210 to 0cce9244 across nine category
 * blocks. A GUID outside the table yields null rather than an exception.
 */
using System;
using System.Collections.Generic;

namespace pelsaTro.Common.Helper
{
    public class Lookup
    {
        /// <summary>
        /// Keyed by Guid value equality, so any Guid with the same 128 bits finds the entry; the
        /// values are the exact strings handed back to callers.
        /// </summary>
        private static Dictionary<Guid, String> auditySubCategory;

        /// <summary>
        /// Runs once per application domain before the first static member is used; if any Add here
        /// threw, the type would fail to initialize and every later call to GetCategoryEntityName
        /// would throw TypeInitializationException.
        /// </summary>
        static Lookup()
        {
            #region Audit policy subcategories

            // Dictionary.Add rejects a key that is already present, so a repeated GUID below would
            // stop the whole table from loading instead of keeping one of the names.
            auditySubCategory = new Dictionary<Guid, String>();

            //***************************************************
            //System
            //***************************************************

            //  System
            //          System Integrity
            //          IPsec Driver
            //          Other System Events
            //          Security State Change
            //          Security System Extension


            auditySubCategory.Add(new Guid("0cce9210-69ae-11d9-bed3-505054503030"), "security_state_change");
            // Together with the entry above, the System block covers 0cce9210 through 0cce9214,
            // five entries; the names follow GUID order, not the order of the list above, so
            // 0cce9210 maps to security_state_change.
            auditySubCategory.Add(new Guid("0cce9211-69ae-11d9-bed3-505054503030"), "security_system_extension");
            auditySubCategory.Add(new Guid("0cce9212-69ae-11d9-bed3-505054503030"), "system_integrity");
            auditySubCategory.Add(new Guid("0cce9213-69ae-11d9-bed3-505054503030"), "ipsec_driver");
            auditySubCategory.Add(new Guid("0cce9214-69ae-11d9-bed3-505054503030"), "other_system_events");


            //***************************************************
            //Logon/Logoff
            //***************************************************

            //  Logon/Logoff
            //          Logon
            //          Logoff
            //          Account Lockout
            //          IPsec Main Mode
            //          IPsec Quick Mode
            //          IPsec Extended Mode
            //          Special Logon
            //          Other Logon/Logoff Events

            auditySubCategory.Add(new Guid("0cce9215-69ae-11d9-bed3-505054503030"), "logon");
            // Logon/Logoff takes the eight GUIDs 0cce9215 through 0cce921c, starting with logon on
            // the line above; the slash in the category name becomes an underscore in
            // other_logon_logoff_events.
            auditySubCategory.Add(new Guid("0cce9216-69ae-11d9-bed3-505054503030"), "logoff");
            auditySubCategory.Add(new Guid("0cce9217-69ae-11d9-bed3-505054503030"), "account_lockout");
            auditySubCategory.Add(new Guid("0cce9218-69ae-11d9-bed3-505054503030"), "ipsec_main_mode");
            auditySubCategory.Add(new Guid("0cce9219-69ae-11d9-bed3-505054503030"), "ipsec_quick_mode");
            auditySubCategory.Add(new Guid("0cce921a-69ae-11d9-bed3-505054503030"), "ipsec_extended_mode");
            auditySubCategory.Add(new Guid("0cce921b-69ae-11d9-bed3-505054503030"), "special_logon");
            auditySubCategory.Add(new Guid("0cce921c-69ae-11d9-bed3-505054503030"), "other_logon_logoff_events");

            //***************************************************
            //Object Access
            //***************************************************

            //  Object Access
            //          File System
            //          Registry
            //          Kernel Object
            //          SAM
            //          Certification Services
            //          Application Generated
            //          Handle Manipulation
            //          File Share
            //          Filtering Platform Packet Drop
            //          Filtering Platform Connection
            //          Other Object Access Events

            auditySubCategory.Add(new Guid("0cce921d-69ae-11d9-bed3-505054503030"), "file_system");
            // Object Access is the largest block, eleven GUIDs from 0cce921d to 0cce9227, with
            // file_system on the line above as its first entry.
            auditySubCategory.Add(new Guid("0cce921e-69ae-11d9-bed3-505054503030"), "registry");
            auditySubCategory.Add(new Guid("0cce921f-69ae-11d9-bed3-505054503030"), "kernel_object");
            auditySubCategory.Add(new Guid("0cce9220-69ae-11d9-bed3-505054503030"), "sam");
            auditySubCategory.Add(new Guid("0cce9221-69ae-11d9-bed3-505054503030"), "certification_services");
            auditySubCategory.Add(new Guid("0cce9222-69ae-11d9-bed3-505054503030"), "application_generated");
            auditySubCategory.Add(new Guid("0cce9223-69ae-11d9-bed3-505054503030"), "handle_manipulation");
            auditySubCategory.Add(new Guid("0cce9224-69ae-11d9-bed3-505054503030"), "file_share");
            auditySubCategory.Add(new Guid("0cce9225-69ae-11d9-bed3-505054503030"), "filtering_platform_packet_drop");
            auditySubCategory.Add(new Guid("0cce9226-69ae-11d9-bed3-505054503030"), "filtering_platform_connection");
            auditySubCategory.Add(new Guid("0cce9227-69ae-11d9-bed3-505054503030"), "other_object_access_events");

            //***************************************************
            //Privilege Use
            //***************************************************

            //  Privilege Use
            //          Sensitive Privilege Use
            //          Non Sensitive Privilege Use
            //          Other Privilege Use Events

            auditySubCategory.Add(new Guid("0cce9228-69ae-11d9-bed3-505054503030"), "sensitive_privilege_use");
            // Privilege Use holds three GUIDs, 0cce9228 to 0cce922a, beginning with
            // sensitive_privilege_use on the line above.
            auditySubCategory.Add(new Guid("0cce9229-69ae-11d9-bed3-505054503030"), "non_sensitive_privilege_use");
            auditySubCategory.Add(new Guid("0cce922a-69ae-11d9-bed3-505054503030"), "other_privilege_use_events");


            //***************************************************
            //Process Tracking
            //***************************************************

            //  Detailed Tracking
            //          Process Creation
            //          Process Termination
            //          DPAPI Activity
            //          RPC Events


            auditySubCategory.Add(new Guid("0cce922b-69ae-11d9-bed3-505054503030"), "process_creation");
            // The block headed Process Tracking holds the Detailed Tracking subcategories, four
            // GUIDs from 0cce922b to 0cce922e.
            auditySubCategory.Add(new Guid("0cce922c-69ae-11d9-bed3-505054503030"), "process_termination");
            auditySubCategory.Add(new Guid("0cce922d-69ae-11d9-bed3-505054503030"), "dpapi_activity");
            auditySubCategory.Add(new Guid("0cce922e-69ae-11d9-bed3-505054503030"), "rpc_events");

            //***************************************************
            //Policy Change
            //***************************************************

            //  Policy Change
            //          Audit Policy Change
            //          Authentication Policy Change
            //          Authorization Policy Change
            //          MPSSVC Rule Level Policy Change
            //          Filtering Platform Policy Change
            //          Other Policy Change Events
            auditySubCategory.Add(new Guid("0cce922f-69ae-11d9-bed3-505054503030"), "audit_policy_change");
            // Policy Change spans six GUIDs, 0cce922f to 0cce9234, beginning with
            // audit_policy_change on the line above.
            auditySubCategory.Add(new Guid("0cce9230-69ae-11d9-bed3-505054503030"), "authentication_policy_change");
            auditySubCategory.Add(new Guid("0cce9231-69ae-11d9-bed3-505054503030"), "authorization_policy_change");
            // The MPSSVC acronym is lowered to mpssvc, matching the lowercase form of every
            // returned name.
            auditySubCategory.Add(new Guid("0cce9232-69ae-11d9-bed3-505054503030"), "mpssvc_rule_level_policy_change");
            auditySubCategory.Add(new Guid("0cce9233-69ae-11d9-bed3-505054503030"), "filtering_platform_policy_change");
            auditySubCategory.Add(new Guid("0cce9234-69ae-11d9-bed3-505054503030"), "other_policy_change_events");

            //***************************************************
            //Account Management
            //***************************************************

            //  Account Management
            //          User Account Management
            //          Computer Account Management
            //          Security Group Management
            //          Distribution Group Management
            //          Application Group Management
            //          Other Account Management Events

            auditySubCategory.Add(new Guid("0cce9235-69ae-11d9-bed3-505054503030"), "user_account_management");
            // Account Management has six GUIDs, 0cce9235 to 0cce923a, with user_account_management
            // on the line above.
            auditySubCategory.Add(new Guid("0cce9236-69ae-11d9-bed3-505054503030"), "computer_account_management");
            auditySubCategory.Add(new Guid("0cce9237-69ae-11d9-bed3-505054503030"), "security_group_management");
            auditySubCategory.Add(new Guid("0cce9238-69ae-11d9-bed3-505054503030"), "distribution_group_management");
            auditySubCategory.Add(new Guid("0cce9239-69ae-11d9-bed3-505054503030"), "application_group_management");
            auditySubCategory.Add(new Guid("0cce923a-69ae-11d9-bed3-505054503030"), "other_account_management_events");

            //***************************************************
            //DS Access
            //***************************************************

            //  DS Access
            //          Directory Service Access
            //          Directory Service Changes
            //          Directory Service Replication
            //          Detailed Directory Service Replication

            auditySubCategory.Add(new Guid("0cce923b-69ae-11d9-bed3-505054503030"), "directory_service_access");
            // DS Access covers four GUIDs, 0cce923b to 0cce923e; the names spell out
            // directory_service rather than the DS abbreviation of the heading.
            auditySubCategory.Add(new Guid("0cce923c-69ae-11d9-bed3-505054503030"), "directory_service_changes");
            auditySubCategory.Add(new Guid("0cce923d-69ae-11d9-bed3-505054503030"), "directory_service_replication");
            auditySubCategory.Add(new Guid("0cce923e-69ae-11d9-bed3-505054503030"), "detailed_directory_service_replication");


            //***************************************************
            //Account Logon
            //***************************************************

            //  Account Logon
            //          Credential Validation
            //          Kerberos Ticket Events
            //          Other Account Logon Events
            //          Kerberos Authentication Service
            //          Network Policy Server
            //          Detailed File Share
            auditySubCategory.Add(new Guid("0cce923f-69ae-11d9-bed3-505054503030"), "credential_validation");
            // Account Logon ends the table with six GUIDs, 0cce923f to 0cce9244, so 0cce9245 or
            // any later first group falls outside it and looks up as null.
            auditySubCategory.Add(new Guid("0cce9240-69ae-11d9-bed3-505054503030"), "kerberos_ticket_events");
            auditySubCategory.Add(new Guid("0cce9241-69ae-11d9-bed3-505054503030"), "other_account_logon_events");
            auditySubCategory.Add(new Guid("0cce9242-69ae-11d9-bed3-505054503030"), "kerberos_authentication_service");
            auditySubCategory.Add(new Guid("0cce9243-69ae-11d9-bed3-505054503030"), "network_policy_server");
            auditySubCategory.Add(new Guid("0cce9244-69ae-11d9-bed3-505054503030"), "detailed_file_share");

            #endregion
        }

        /// <summary>
        /// Returns the stored name for a listed subcategory GUID; for example
        /// 0cce9215-69ae-11d9-bed3-505054503030 gives logon. Any unlisted GUID gives null, so a
        /// caller has to test the result before using it.
        /// </summary>
        public static String GetCategoryEntityName(Guid categoryGuid)
        {
            // ContainsKey guards the indexer, which would otherwise throw KeyNotFoundException for
            // a missing GUID; the table is never written after the constructor, so the two lookups
            // always agree.
            if (auditySubCategory.ContainsKey(categoryGuid) == true) return auditySubCategory[categoryGuid];
            else return null;
        }
    }
}
