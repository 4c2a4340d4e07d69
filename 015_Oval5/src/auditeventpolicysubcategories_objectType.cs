/*
 * Collects Windows audit policy subcategory settings for a target into one item, reusing a
 * per-target cache when one exists. DoCollect first looks in the target's cache under the key
 * "auditeventpolicysubcategories", and if the key is there it reuses the first item of the right
 * type instead of querying again. Otherwise it reads the subcategory settings through LSAPolicy,
 * either locally or on a remote host under impersonation. It copies each recognised subcategory
 * into a field of a new item and stores that item in collectedItems under the id built by
 * getItemId. After a fresh collection, collectedItems is handed to the target cache under the same
 * key, so the cache check and SetCache must keep using one key string.
 */
using System.Xml.Serialization;
using pelsaTro.Common.Helper;
using Oval5.Common;
using Oval5.Items;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using global::Common.Oval.Inteface;
using pelsaTro.Common.Helper;
using static Oval5.OvalEnum;
using Oval5.Common;
using System.Diagnostics;
using Log = pelsaTro.Common.Log;
using global::Common.Target;

namespace Oval5
{
	/// <summary>
	/// Object type whose collection logic is DoCollect; the attributes let it be serialized and
	/// mapped to XML by XmlSerializer.
	/// </summary>
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class auditeventpolicysubcategories_objectType : oval_objectType {		
		#region InternalMethods
		/// <summary>
		/// Returns COMPLETE_FLAG when the settings were read or a cached item has EXISTS_STATUS,
		/// ERROR_FLAG when reading failed or the cached item is not EXISTS_STATUS, and
		/// NOT_COLLECTED_FLAG when a cache entry exists but yields no item of this type. The dr
		/// parameter is not read here.
		/// </summary>
		protected override Flag DoCollect(Target t, DefinitionReturn dr)
		{
			// Stays NOT_COLLECTED_FLAG if the cache branch finds no usable item, for example when
			// the cached value is not a Dictionary<string, ItemEntity> and the as-cast gives null.
			Flag collectFlag = Flag.NOT_COLLECTED_FLAG;
			auditeventpolicysubcategories_itemType item = null;

			// Cache key shared with the SetCache call at the end; a hit skips the LSA query
			// completely, even when the cached item holds an error.
			if (t.TargetCache.ContainsKey("auditeventpolicysubcategories"))
			{
				Dictionary<string, ItemEntity> cachedItems = t.TargetCache["auditeventpolicysubcategories"] as Dictionary<string, ItemEntity>;
				if (cachedItems != null)
				{
					// Only the first entry that casts to auditeventpolicysubcategories_itemType is
					// used; the break stops after it, and entries of other types are skipped.
					foreach (ItemEntity cachedEntity in cachedItems.Values)
					{
						item = cachedEntity as auditeventpolicysubcategories_itemType;
						if (item != null)
						{
							// A cached item that failed earlier (ERROR_STATUS) makes this object
							// report ERROR_FLAG without retrying the query.
							collectFlag = item.Status == SCStatus.EXISTS_STATUS ? Flag.COMPLETE_FLAG : Flag.ERROR_FLAG;
							// The cached item is registered under this object's own id, so several
							// objects on one target share one item instance while each gets its
							// own key; a repeated call for the same id leaves the existing entry
							// in place.
							if (!collectedItems.ContainsKey(getItemId()))
							{
								collectedItems.Add(getItemId(), item);
							}
							break;
						}
					}
				}
			}
			else
			{
				// The item starts as NOT_COLLECTED_STATUS, but the try or the catch below always
				// replaces that with EXISTS_STATUS or ERROR_STATUS before it is stored.
				item = new auditeventpolicysubcategories_itemType(t.GetNextItemId(), "", Datatype.STRING_TYPE, true, SCStatus.NOT_COLLECTED_STATUS);
				try
				{
					LSAPolicy policy;

					// Local targets open the policy with no credentials; remote targets
					// impersonate first and pass the server name and the target's username and
					// password.
					if (t.local)
					{
						policy = new LSAPolicy();
					}
					else
					{
						// Impersonation starts before the remote policy is opened and is undone in
						// the finally block, which reverts only for remote targets to match this
						// call.
						pelsaTro.Common.RetinaDetails.iu.Impersonate();
						policy = new LSAPolicy(Net32Helper.GetServer(t), t.Username, t.Password);
					}

					// Each value is an LSAPolicy.PEOValsenum; its ToString gives the enum member
					// name, and that text is what each EntityItemAuditType receives.
					Dictionary<string, LSAPolicy.PEOValsenum> policySubCategory = policy.GetAuditPolicySubCategories();
					foreach (string key in policySubCategory.Keys)
					{
							// Logs every returned key at Verbose level, including keys the switch
							// below does not handle.
							Log.writeline(Log.LogArea.REGEX, TraceLevel.Verbose,"auditeventpolicysubcategories:" + key);
							// Keys are matched exactly and case-sensitively; a key with no case is
							// ignored, and any field whose key is not returned keeps the value it
							// got from the item constructor.
							switch (key)
							{							
								case "credential_validation":
									item.credential_validation = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "kerberos_authentication_service":
									item.kerberos_authentication_service = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "kerberos_service_ticket_operations":
									item.kerberos_service_ticket_operations = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "kerberos_ticket_events":
									item.kerberos_ticket_events = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "other_account_logon_events":
									item.other_account_logon_events = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "application_group_management":
									item.application_group_management = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "computer_account_management":
									item.computer_account_management = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "distribution_group_management":
									item.distribution_group_management = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "other_account_management_events":
									item.other_account_management_events = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "security_group_management":
									item.security_group_management = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "user_account_management":
									item.user_account_management = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "dpapi_activity":
									item.dpapi_activity = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "process_creation":
									item.process_creation = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "process_termination":
									item.process_termination = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "rpc_events":
									item.rpc_events = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "directory_service_access":
									item.directory_service_access = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "directory_service_changes":
									item.directory_service_changes = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "directory_service_replication":
									item.directory_service_replication = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "detailed_directory_service_replication":
									item.detailed_directory_service_replication = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "account_lockout":
									item.account_lockout = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "ipsec_extended_mode":
									item.ipsec_extended_mode = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "ipsec_main_mode":
									item.ipsec_main_mode = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "ipsec_quick_mode":
									item.ipsec_quick_mode = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "logoff":
									item.logoff = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "logon":
									item.logon = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "network_policy_server":
									item.network_policy_server = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "other_logon_logoff_events":
									item.other_logon_logoff_events = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "special_logon":
									item.special_logon = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "application_generated":
									item.application_generated = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "certification_services":
									item.certification_services = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "detailed_file_share":
									item.detailed_file_share = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "file_share":
									item.file_share = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "file_system":
									item.file_system = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "filtering_platform_connection":
									item.filtering_platform_connection = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "filtering_platform_packet_drop":
									item.filtering_platform_packet_drop = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "handle_manipulation":
									item.handle_manipulation = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "kernel_object":
									item.kernel_object = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "other_object_access_events":
									item.other_object_access_events = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "registry":
									item.registry = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "sam":
									item.sam = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "audit_policy_change":
									item.audit_policy_change = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "authentication_policy_change":
									item.authentication_policy_change = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "authorization_policy_change":
									item.authorization_policy_change = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "filtering_platform_policy_change":
									item.filtering_platform_policy_change = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "mpssvc_rule_level_policy_change":
									item.mpssvc_rule_level_policy_change = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "other_policy_change_events":
									item.other_policy_change_events = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "non_sensitive_privilege_use":
									item.non_sensitive_privilege_use = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "other_privilege_use_events":
									item.other_privilege_use_events = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "sensitive_privilege_use":
									item.sensitive_privilege_use = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "ipsec_driver":
									item.ipsec_driver = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "other_system_events":
									item.other_system_events = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "security_state_change":
									item.security_state_change = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "security_system_extension":
									item.security_system_extension = new EntityItemAuditType(policySubCategory[key].ToString());
									break;
								case "system_integrity":
									item.system_integrity = new EntityItemAuditType(policySubCategory[key].ToString());
									break;										
							}
					}

					// Reached only when the query and all assignments finished without throwing;
					// an empty dictionary still gives EXISTS_STATUS and COMPLETE_FLAG.
					item.Status = SCStatus.EXISTS_STATUS;
					collectFlag = Flag.COMPLETE_FLAG;
				}
				catch (Exception ex)
				{
					// Any exception, including one from impersonation or from opening the policy,
					// is logged with this object's id and turns the item into an error item
					// instead of propagating.
					Log.writeline(Log.LogArea.REGEX, TraceLevel.Error,
								  string.Format("Error comparing value:{0}:{1}:{2}", "auditeventpolicysubcategories_objectType", id, ex));

					item.Status = SCStatus.ERROR_STATUS;
					collectFlag = Flag.ERROR_FLAG;
				}
				finally
				{
					if (!t.local)
					{
						pelsaTro.Common.RetinaDetails.iu.Revert();
					}
				}

				// The item is stored even after an error, so after this branch collectedItems
				// always holds an entry for this object.
				if (!collectedItems.ContainsKey(getItemId()))
				{
					collectedItems.Add(getItemId(), item);
				}

				// Caches the whole collectedItems dictionary, error items included, under the key
				// checked at the top, so a later call that finds that key takes the cache branch
				// and reports ERROR_FLAG if the first matching item failed.
				if (!t.TargetCache.ContainsKey("auditeventpolicysubcategories"))
				{
					t.SetCache("auditeventpolicysubcategories", collectedItems);
				}
			}

			return collectFlag;

		}

		/// <summary>
		/// Builds the collectedItems key from this object's id, e.g. id obj1 gives
		/// auditeventpolicysubcategories_item:obj1; both branches use it, so one object never adds
		/// two entries.
		/// </summary>
		private string getItemId()
		{
			return "auditeventpolicysubcategories_item:" + id;
		}
		#endregion
	}
}
