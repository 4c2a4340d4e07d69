/*
 * Collects Windows account rights and privileges for chosen trustees on a target and stores one
 * access-token item per trustee name in collectedItems. DoCollect first builds a trustee list from
 * the security_principle entity in one of four ways. Literal text is matched by equality or by
 * string comparison over all users and groups. A variable can point to a sid object whose
 * collected keys are looked up as users, then as groups. When neither text nor var_ref is set,
 * every user and group is taken. Each chosen trustee goes to getAccountRights, which queries LSA
 * policy and turns each returned right name into a true boolean entity on the item. For remote
 * targets the whole collection runs between PrivilegedProxyFactory.Impersonate and Revert, and the
 * behaviors element decides how groups are expanded.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using pelsaTro.Common;
using static pelsaTro.Common.RetinaDetails;
using pelsaTro.Common.Helper;
using global::Common.Target;
using ItemEntityBoolType = Oval5.Items.EntityItemBoolType;
using ItemEntityIntType = Oval5.Items.EntityItemIntType;
using ItemEntityStringType = Oval5.Items.EntityItemStringType;


namespace Oval5
{
    /// <summary>
    /// Object definition whose DoCollect override fills the collectedItems dictionary, keyed by
    /// trustee name, with accesstoken_itemType entries.
    /// </summary>
    [Serializable, XmlType]
    public class accesstoken_objectType : oval_objectType
    {
        //behaviors
        private AccesstokenBehaviors _accesstokenBehaviors;
        /// <summary>
        /// Bound to the XML element "behaviors". When the element is absent the field stays null,
        /// and DoCollect falls back to include_group true and resolve_group false, the same values
        /// AccesstokenBehaviors starts with.
        /// </summary>
        [XmlElement("behaviors", typeof(AccesstokenBehaviors))]
        public AccesstokenBehaviors AccesstokenBehaviors
        {
            get { return _accesstokenBehaviors; }
            set { _accesstokenBehaviors = value; }
        }

        /// <summary>
        /// DoCollect reads this entity's text, var_ref and _operation without a null check, so it
        /// must be set before collection runs.
        /// </summary>
        private EntityObjectStringType _security_principle;
        public EntityObjectStringType security_principle 
        { 
            get { return _security_principle; }
            set { _security_principle = value; }
        }


        /// <summary>
        /// Starts at NOT_COLLECTED_FLAG and returns COMPLETE_FLAG once trustee selection and all
        /// rights lookups finish without an escaping exception. An exception caught here is logged
        /// and yields ERROR_FLAG.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag oflag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

            // This cast sits before the try block, so a target that is not a WindowsTarget throws
            // out of DoCollect without being logged or turned into ERROR_FLAG.
            WindowsTarget wt = (WindowsTarget)t;
            try
            {
                // Impersonation starts only for remote targets. The finally block reverts under
                // the same t.local test, so a started impersonation is undone even when collection
                // throws.
                if (!t.local)
                {
                    PrivilegedProxyFactory.Impersonate();
                }

                bool include_group = true;
                bool resolve_group = false;
                if (_accesstokenBehaviors != null)
                {
                    include_group = _accesstokenBehaviors.include_group;
                    resolve_group = _accesstokenBehaviors.resolve_group;
                }

                List<Trustee> trusteeList = new List<Trustee>();
                // Empty text sends selection to the variable route or the all-trustees route.
                // Non-empty text is matched according to the entity's operation.
                if (String.IsNullOrEmpty(_security_principle.text))
                {
                    if (!String.IsNullOrEmpty(_security_principle.var_ref))
                    {
                        // The variable is cast to local_variableType, and only a component whose
                        // exact type is objectComponentType is handled. Any other component type
                        // leaves trusteeList empty, which leads to the does-not-exist item below.
                        local_variableType lv = (local_variableType)Oval5DefDoc.GetOvalVar(t, _security_principle.var_ref);
                        Type t2 = lv.lvComponent.GetType();

                        if (t2 == typeof(variables.ComponentGroupTypes.objectComponentType))
                        {
                            variables.ComponentGroupTypes.objectComponentType oct = (variables.ComponentGroupTypes.objectComponentType)lv.lvComponent;

                            // The referenced object is cast to sid_objectType, and CollectSet
                            // fills its CollectedItems. Each key is then tried as a user and,
                            // failing that, as a group; keys that match neither are dropped.
                            object o = Oval5DefDoc.GetOvalObject(t, oct.object_ref);
                            sid_objectType sot = (sid_objectType)o;

                            sot.CollectSet(t, dr);
                            foreach (string tempKey in sot.CollectedItems.Keys)
                            {
                                Trustee eTrustee = wt.GetTargetUser(tempKey);
                                if (eTrustee == null)
                                {
                                    eTrustee = wt.GetTargetGroup(tempKey);
                                }
                                if (eTrustee != null)
                                {
                                    trusteeList.Add(eTrustee);
                                }
                            }
                        }
                    }
                    else
                    {
                        //If neither the object nor its security_principle entity contain a non-empty text or reference an existing variable AccessToken items must be collected for all users and groups on the system. 
                        trusteeList.AddRange(wt.Users);
                        trusteeList.AddRange(wt.Groups);
                    }
                }
                else
                {
                    // EQUALS looks up the text as a user first and as a group only if no user
                    // matches, so at most one trustee is added. NOT_EQUAL and PATTERN_MATCH test
                    // every user and group name with StringValueCompare and keep those that give
                    // TRUE_RESULT. Any other operation adds nothing, so the request ends in the
                    // does-not-exist item.
                    OvalEnum.Operation operation = _security_principle._operation;
                    switch (operation)
                    {
                        case OvalEnum.Operation.EQUALS_OPERATION:
                            Trustee user = wt.GetTargetUser(_security_principle.text);
                            if (user != null)
                            {
                                trusteeList.Add(user);
                            }
                            else
                            {
                                Trustee group = wt.GetTargetGroup(_security_principle.text);
                                if (group != null)
                                {
                                    trusteeList.Add(group);
                                }
                            }
                            break;
                        case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                        case OvalEnum.Operation.PATTERN_MATCH_OPERATION:
                            foreach (Trustee tUser in wt.Users)
                            {
                                if (oval_testType.StringValueCompare(tUser.Name, _security_principle.text, _security_principle._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                {
                                    trusteeList.Add(tUser);
                                }
                            }
                            foreach (Trustee tGroup in wt.Groups)
                            {
                                // Null entries in Groups are skipped before their Name is read.
                                if (tGroup != null)
                                {
                                    if (oval_testType.StringValueCompare(tGroup.Name, _security_principle.text, _security_principle._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                    {
                                        trusteeList.Add(tGroup);
                                    }
                                }
                            }  
                            break;
                        default:
                            break;
                    }
                }
                // With resolve_group set, a UserGroup is replaced by its members, and the group
                // itself is also collected only when include_group is true. Without resolve_group
                // every trustee, groups included, is collected directly and include_group has no
                // effect. Example: a group with members A and B, resolve_group true and
                // include_group false, yields items for A and B only. getAccountRights skips names
                // already collected, so a user reached twice gets one item.
                if (trusteeList.Count > 0)
                {
                    foreach (Trustee tempTrustee in trusteeList)
                    {
                        // The exact-type comparison means only objects whose runtime type is
                        // UserGroup itself are expanded. Subclasses take the else branch.
                        if (tempTrustee.GetType() == typeof(UserGroup) && resolve_group)
                        {
                            UserGroup userGroup = (UserGroup)tempTrustee;
                            if (include_group)
                            {
                                getAccountRights(t, tempTrustee);
                            }
                            foreach (Trustee subUser in userGroup.users)
                            {
                                getAccountRights(t, subUser);
                            }
                        }
                        else
                        {
                            getAccountRights(t, tempTrustee);
                        }
                    }
                }
                else
                {
                    // No trustee was found, so a DOES_NOT_EXIST item with an empty name is
                    // recorded under the requested text, at most once per key.
                    if (!collectedItems.ContainsKey(_security_principle.text))
                    {
                        collectedItems.Add(_security_principle.text, new accesstoken_itemType(t.GetNextItemId(), @"", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS));
                    }
                }
                // Reached only when no exception escaped. Failures for single trustees are caught
                // inside getAccountRights and still end here with COMPLETE_FLAG.
                oflag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.GENERAL, System.Diagnostics.TraceLevel.Error, string.Format("Error collecting value:{0}:{1}:{2}", "accesstoken_objectType", this.id, ex));
                oflag = OvalEnum.Flag.ERROR_FLAG;
            }
            finally
            {
                if (!t.local)
                {
                    PrivilegedProxyFactory.Revert();
                }
            }
            return oflag;
        }

        /// <summary>
        /// Returns at once for a null trustee or a name already in collectedItems, so each name is
        /// queried at most once per object. The LSA query gets a null server for local targets and
        /// Net32Helper.GetServer(t) otherwise. A result of 0 produces an EXISTS item with a true
        /// entity for each recognised right. Any other result produces an ERROR_STATUS item with an
        /// empty name, still keyed by the trustee name.
        /// </summary>
        private void getAccountRights(global::Common.Target.Target t, Trustee trustee)
        {
            if (trustee == null) { return; }
            if (collectedItems.ContainsKey(trustee.Name)) { return; }
            List<string> rightList = new List<string>();
            try
            {
                // rightList is passed by ref and may be replaced by the call, which is why it is
                // checked for null before iterating.
                long result = LSAPolicy.GetAccountRights(t.local ? null : Net32Helper.GetServer(t), trustee, ref rightList);
                if (result == 0)
                {
                    accesstoken_itemType at = new accesstoken_itemType(t.GetNextItemId(), trustee.Name, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                    if (rightList != null)
                    {
                        foreach (string right in rightList)
                        {
                            // Right names are matched exactly and case-sensitively against this
                            // fixed set, and unrecognised names are ignored. Each match sets one
                            // entity to true. Rights not returned leave their entity as the item
                            // constructor left it, so an item shows only the rights that were
                            // granted. Example: a list of SeBackupPrivilege and
                            // SeNetworkLogonRight sets just sebackupprivilege and
                            // senetworklogonright.
                            switch (right)
                            {
                                case "SeAssignPrimaryTokenPrivilege":
                                    at.seassignprimarytokenprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeAuditPrivilege":
                                    at.seauditprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeBackupPrivilege":
                                    at.sebackupprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeChangeNotifyPrivilege":
                                    at.sechangenotifyprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeCreateGlobalPrivilege":
                                    at.secreateglobalprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeCreatePagefilePrivilege":
                                    at.secreatepagefileprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeCreatePermanentPrivilege":
                                    at.secreatepermanentprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeCreateSymbolicLinkPrivilege":
                                    at.secreatesymboliclinkprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeCreateTokenPrivilege":
                                    at.secreatetokenprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeDebugPrivilege":
                                    at.sedebugprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeEnableDelegationPrivilege":
                                    at.seenabledelegationprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeImpersonatePrivilege":
                                    at.seimpersonateprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeIncreaseBasePriorityPrivilege":
                                    at.seincreasebasepriorityprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeIncreaseQuotaPrivilege":
                                    at.seincreasequotaprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeIncreaseWorkingSetPrivilege":
                                    at.seincreaseworkingsetprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeLoadDriverPrivilege":
                                    at.seloaddriverprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeLockMemoryPrivilege":
                                    at.selockmemoryprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeMachineAccountPrivilege":
                                    at.semachineaccountprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeManageVolumePrivilege":
                                    at.semanagevolumeprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeProfileSingleProcessPrivilege":
                                    at.seprofilesingleprocessprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeRelabelPrivilege":
                                    at.serelabelprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeRemoteShutdownPrivilege":
                                    at.seremoteshutdownprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeRestorePrivilege":
                                    at.serestoreprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeSecurityPrivilege":
                                    at.sesecurityprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeShutdownPrivilege":
                                    at.seshutdownprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeSyncAgentPrivilege":
                                    at.sesyncagentprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeSystemEnvironmentPrivilege":
                                    at.sesystemenvironmentprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeSystemProfilePrivilege":
                                    at.sesystemprofileprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeSystemtimePrivilege":
                                    at.sesystemtimeprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeTakeOwnershipPrivilege":
                                    at.setakeownershipprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeTcbPrivilege":
                                    at.setcbprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeTimeZonePrivilege":
                                    at.setimezoneprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeUndockPrivilege":
                                    at.seundockprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeUnsolicitedInputPrivilege":
                                    at.seunsolicitedinputprivilege = new ItemEntityBoolType(true);
                                    break;
                                case "SeBatchLogonRight":
                                    at.sebatchlogonright = new ItemEntityBoolType(true);
                                    break;
                                case "SeInteractiveLogonRight":
                                    at.seinteractivelogonright = new ItemEntityBoolType(true);
                                    break;
                                case "SeNetworkLogonRight":
                                    at.senetworklogonright = new ItemEntityBoolType(true);
                                    break;
                                case "SeRemoteInteractiveLogonRight":
                                    at.seremoteinteractivelogonright = new ItemEntityBoolType(true);
                                    break;
                                case "SeServiceLogonRight":
                                    at.seservicelogonright = new ItemEntityBoolType(true);
                                    break;
                                case "SeDenyBatchLogonRight":
                                    at.sedenybatchLogonright = new ItemEntityBoolType(true);
                                    break;
                                case "SeDenyInteractiveLogonRight":
                                    at.sedenyinteractivelogonright = new ItemEntityBoolType(true);
                                    break;
                                case "SeDenyNetworkLogonRight":
                                    at.sedenynetworklogonright = new ItemEntityBoolType(true);
                                    break;
                                case "SeDenyRemoteInteractiveLogonRight":
                                    at.sedenyremoteInteractivelogonright = new ItemEntityBoolType(true);
                                    break;
                                case "SeDenyServiceLogonRight":
                                    at.sedenyservicelogonright = new ItemEntityBoolType(true);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // Repeats the check made at method entry. Dictionary.Add throws on a duplicate
                    // key, so this keeps a second add for the same name from raising.
                    if (!collectedItems.ContainsKey(trustee.Name))
                    {
                        collectedItems.Add(trustee.Name, at);
                    }
                }
                else
                {
                    // No guard is needed here because the entry check has already ruled out an
                    // existing key for this name.
                    collectedItems.Add(trustee.Name, new accesstoken_itemType(t.GetNextItemId(), @"", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.ERROR_STATUS));
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including any from the LSA query, are logged and swallowed. The
                // trustee then gets no item, and the caller carries on with the next trustee.
                Log.writeline(Log.LogArea.GENERAL, System.Diagnostics.TraceLevel.Error, string.Format("Error get value:{0}:{1}:{2}", "accesstoken_stateType", "getAccountRights", ex));
            }
        }
    }

    /// <summary>
    /// Holds the two XML attributes of the behaviors element. The constructor sets include_group to
    /// true, so a deserialized element without that attribute keeps true, in line with
    /// DefaultValue(true). resolve_group keeps the bool default false, in line with
    /// DefaultValue(false). XmlSerializer omits an attribute on output when its value equals the
    /// declared default.
    /// </summary>
    public class AccesstokenBehaviors
    {
        private bool include_groupField;

        private bool resolve_groupField;

        public AccesstokenBehaviors()
        {
            this.include_groupField = true;
        }

        //include_group
        [DefaultValue(true)]
        [XmlAttribute]
        public bool include_group
        {
            get { return this.include_groupField; }
            set { this.include_groupField = value; }
        }

        //resolve_group
        [XmlAttribute, DefaultValue(false)]
        public bool resolve_group
        {
            get { return this.resolve_groupField; }
            set { this.resolve_groupField = value; }
        }
    }
}
