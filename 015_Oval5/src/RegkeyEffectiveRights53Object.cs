/*
 * Collects, for one registry key named by a hive and a key path, the effective registry rights
 * that chosen trustees hold on that key. Two nearly identical classes do this: the first picks
 * trustees by account name, the second by SID string. DoCollect impersonates for remote targets
 * and opens the key through getRegistryKey. It then picks trustees through GetTrustees and expands
 * groups according to the behaviors. For each trustee, getRegistryKeyRights computes the rights
 * through getTrusteeRegistryAccess and stores one item in the inherited collectedItems map, keyed
 * by hive, key and SID. A missing key or an empty trustee list instead stores a single
 * does-not-exist item under the object's own id, and Revert in the finally block undoes the
 * impersonation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;

using pelsaTro.Common;

using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using pelsaTro.Common.Helper;
using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// Selects trustees by account name. Its only state is the deserialized entities plus the
    /// collectedItems map inherited from the base type, which every helper below writes into.
    /// </summary>
    public class regkeyeffectiverights_object : oval_objectType
    {
        /// <summary>
        /// Optional. When it is null, DoCollect uses include_group true and resolve_group false.
        /// </summary>
        private RegkeyEffectiveRightsBehaviors _behaviors;
        /// <summary>
        /// getRegistryKey matches the text against five root names, ignoring case. Any other text
        /// falls back to LocalMachine.
        /// </summary>
        private EntityObjectStringType _hive;
        /// <summary>
        /// Path below the hive, opened read-only in getRegistryKey.
        /// </summary>
        private EntityObjectStringType _key;
        /// <summary>
        /// Empty or null text selects every user and group on the target. Otherwise its operation
        /// decides how names are matched in GetTrustees.
        /// </summary>
        private EntityObjectStringType _trustee_name;
        [XmlElement("behaviors", typeof(RegkeyEffectiveRightsBehaviors))]
        public RegkeyEffectiveRightsBehaviors Behaviors
        {
            get { return _behaviors; }
            set { _behaviors = value; }
        }

        [XmlElement("hive", typeof(EntityObjectStringType))]
        public EntityObjectStringType hive
        {
            get { return _hive; }
            set { _hive = value; }
        }

        [XmlElement("key", typeof(EntityObjectStringType))]
        public EntityObjectStringType key
        {
            get { return _key; }
            set { _key = value; }
        }

        [XmlElement("trustee_name", typeof(EntityObjectStringType))]
        public EntityObjectStringType trustee_name
        {
            get { return _trustee_name; }
            set { _trustee_name = value; }
        }

        /// <summary>
        /// Key for the lone does-not-exist item. It has the form "regkeyeffectiverights_object:"
        /// plus id, which cannot clash with the hive\key:SID keys of per-trustee items. The
        /// ContainsKey checks before Add keep a repeated DoCollect from adding it twice.
        /// </summary>
        private string GetObjectId()
        {
            return "regkeyeffectiverights_object:" + id;
        }

        /// <summary>
        /// Returns NOT_COLLECTED_FLAG when the key is missing, after storing a does-not-exist item.
        /// Returns COMPLETE_FLAG whenever the key opened, even if no trustee matched. Returns
        /// ERROR_FLAG for any exception raised on the way.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

            // Defaults used when no behaviors element is present: the group's own item is kept,
            // but its members are not expanded.
            bool includeGroup = true;
            bool resolveGroup = false;
            if (_behaviors != null)
            {
                includeGroup = _behaviors.include_group;
                resolveGroup = _behaviors.resolve_group;
            }

            try
            {
                // Impersonation must start before any registry access for a remote target. The
                // matching Revert sits in finally, so it runs on return and on exception alike.
                if (!t.local) RetinaDetails.iu.Impersonate();
                // getRegistryKey logs and rethrows on failure, so an unreachable registry ends in
                // the catch below with ERROR_FLAG, not in the null branch.
                RegistryKey registryKey = getRegistryKey(t);
                // Null here means OpenSubKey found no such key. The flag stays NOT_COLLECTED_FLAG.
                if (registryKey == null)
                {
                    if (!this.collectedItems.ContainsKey(GetObjectId()))
                    {
                        // The item has an empty value and DOES_NOT_EXIST status. Its entities copy
                        // the requested trustee name, hive and key, so the result records what was
                        // looked for.
                        regkeyeffectiverights_item item = new regkeyeffectiverights_item(
                            t.GetNextItemId(),
                            "",
                            OvalEnum.Datatype.STRING_TYPE,
                            true,
                            OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);

                        item.trustee_name = new Oval5.Items.EntityItemStringType(trustee_name.text);
                        item.hive = new Oval5.Items.EntityItemRegistryHiveType(_hive.text);
                        item.key = new Oval5.Items.EntityItemStringType(_key.text);

                        this.collectedItems.Add(GetObjectId(), item);
                    }
                }
                else
                {
                    // GetTrustees may return an empty list, either because nothing matched or
                    // because the operation is unsupported. Both cases go to the else branch
                    // below.
                    List<Trustee> trustees = GetTrustees(t);
                    if (trustees.Count > 0)
                    {
                        foreach (Trustee trustee in trustees)
                        {
                            // GetType() equality expands only objects whose runtime type is
                            // exactly UserGroup. With resolve_group false, a group is treated like
                            // a user and gets one item from its own ACL entries. When expanding,
                            // the group's own item is added only if include_group is true, and
                            // then each member gets its own item. A user reached both directly and
                            // through a group is stored once, because getRegistryKeyRights skips
                            // keys already present.
                            if (trustee.GetType() == typeof(UserGroup) && resolveGroup)
                            {
                                UserGroup group = (UserGroup)trustee;
                                                    
                                //Get registry access for the group itself
                                if (includeGroup) getRegistryKeyRights(t, registryKey, trustee);

                                //Get registry access for all the users in the group
                                foreach (Trustee groupUser in group.users)
                                {
                                    getRegistryKeyRights(t, registryKey, groupUser);
                                }
                            }
                            else 
                            {
                                getRegistryKeyRights(t, registryKey, trustee);
                            }
                        }
                    }
                    else
                    {
                        // The key exists but no trustee matched, so the does-not-exist item is
                        // stored. The flag still becomes COMPLETE_FLAG below.
                        if (!this.collectedItems.ContainsKey(GetObjectId()))
                        {
                            regkeyeffectiverights_item item = new regkeyeffectiverights_item(
                                t.GetNextItemId(),
                                "",
                                OvalEnum.Datatype.STRING_TYPE,
                                true,
                                OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);

                            item.trustee_name = new Oval5.Items.EntityItemStringType(trustee_name.text);
                            item.hive = new Oval5.Items.EntityItemRegistryHiveType(_hive.text);
                            item.key = new Oval5.Items.EntityItemStringType(_key.text);

                            this.collectedItems.Add(GetObjectId(), item);
                        }
                    }

                    // Set only on the branch where the key opened.
                    flag = OvalEnum.Flag.COMPLETE_FLAG;
                }

                return flag;
            }
            catch (Exception ex)
            {
                // Logs the object id with the exception text. Impersonation is still reverted in
                // finally.
                Log.writeline(Log.LogArea.Error, TraceLevel.Error, String.Format("Error collecting value:{0}:{1}:{2}", "regkeyeffectiverights_object", id, ex));
                return OvalEnum.Flag.ERROR_FLAG;
            }
            finally
            {
                // Same condition as the Impersonate call, so Revert runs only when impersonation
                // was started.
                if (!t.local) RetinaDetails.iu.Revert();
            }
        }

        /// <summary>
        /// The cast to WindowsTarget throws for any other target type, and DoCollect turns that
        /// into ERROR_FLAG. Users are added before groups in every branch, so the list order is
        /// users first.
        /// </summary>
        private List<Trustee> GetTrustees(global::Common.Target.Target t)
        {
            global::Common.Target.WindowsTarget target = (global::Common.Target.WindowsTarget)t;
            List<Trustee> trustees = new List<Trustee>();
            if (String.IsNullOrEmpty(trustee_name.text))
            {
                // All users and groups on the system
                trustees.AddRange(target.Users);
                trustees.AddRange(target.Groups);
            }
            else
            {
                // EQUALS tries a user lookup first and a group lookup only when no user is found,
                // so it yields at most one trustee.
                switch (this.trustee_name._operation)
                {
                    case OvalEnum.Operation.EQUALS_OPERATION:
                        Trustee trustee = target.GetTargetUser(trustee_name.text);
                        if (trustee != null) trustees.Add(trustee);
                        else
                        {
                            trustee = target.GetTargetGroup(trustee_name.text);
                            if (trustee != null) trustees.Add(trustee);
                        }
                        break;

                    // NOT_EQUAL and PATTERN_MATCH scan every non-null user and group. Each one is
                    // kept when StringValueCompare returns TRUE_RESULT for its Name against the
                    // text. For example, not-equal "Guests" keeps every trustee whose name
                    // StringValueCompare judges unequal to "Guests".
                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                    case OvalEnum.Operation.PATTERN_MATCH_OPERATION:
                        {
                            foreach (Trustee user in target.Users)
                            {
                                if (user != null && oval_testType.StringValueCompare(user.Name, trustee_name.text, trustee_name._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                {
                                    trustees.Add(user);
                                }
                            }

                            foreach (Trustee group in target.Groups)
                            {
                                if (group != null && oval_testType.StringValueCompare(group.Name, trustee_name.text, trustee_name._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                {
                                    trustees.Add(group);
                                }
                            }
                        }
                        break;

                    // These operations add nothing. The empty list then leads DoCollect to a
                    // does-not-exist item rather than an error.
                    case OvalEnum.Operation.GREATER_THAN_OPERATION:
                    case OvalEnum.Operation.GREATER_THAN_OR_EQUAL_OPERATION:
                    case OvalEnum.Operation.LESS_THAN_OPERATION:
                    case OvalEnum.Operation.LESS_THAN_OR_EQUAL_OPERATION:
                    case OvalEnum.Operation.BITWISE_AND_OPERATION:
                    case OvalEnum.Operation.BITWISE_OR_OPERATION:
                    default:
                        //== not_supported operation 
                        break;
                }
            }

            return trustees;
        }

        /// <summary>
        /// Maps the hive text to a RegistryHive and opens that root, locally or on a remote server.
        /// It then opens the subkey read-only and returns null if the subkey is absent. Any
        /// exception is logged and rethrown, so DoCollect logs it a second time and returns
        /// ERROR_FLAG.
        /// </summary>
        private RegistryKey getRegistryKey(global::Common.Target.Target t)
        {
            RegistryKey registryKey = null;

            try
            {
                // Get the hive
                RegistryHive hive = RegistryHive.LocalMachine;
                // ToUpper makes the match case-insensitive, so "hkey_users" maps to Users. An
                // abbreviation such as "HKLM" matches no case and keeps the LocalMachine default.
                switch (_hive.text.ToUpper())
                {
                    case "HKEY_LOCAL_MACHINE":
                        hive = RegistryHive.LocalMachine;
                        break;

                    case "HKEY_CURRENT_USER":
                        hive = RegistryHive.CurrentUser;
                        break;

                    case "HKEY_USERS":
                        hive = RegistryHive.Users;
                        break;

                    case "HKEY_CURRENT_CONFIG":
                        hive = RegistryHive.CurrentConfig;
                        break;

                    case "HKEY_CLASSES_ROOT":
                        hive = RegistryHive.ClassesRoot;
                        break;
                }
                           
                // Open the Registry Root
                RegistryKey root = null;
                // An empty machine name makes OpenRemoteBaseKey open the local registry. A remote
                // target uses the server name from Net32Helper.GetServer, under the impersonation
                // started in DoCollect.
                String serverName = t.local ? string.Empty : Net32Helper.GetServer(t);
                root = RegistryKey.OpenRemoteBaseKey(hive, serverName);

                // Now Open the Key
                registryKey = root.OpenSubKey(_key.text, false);
            }
            catch (System.Exception ex)
            {
                Log.writeline(Log.LogArea.Error, TraceLevel.Error, String.Format("Error collecting value:{0}:{1}:{2}", "regkeyeffectiverights_object", id, ex));
                throw;
            }

            return registryKey;
        }

        /// <summary>
        /// Builds one item for one trustee. The dedupe key is the hive text, a backslash, the key
        /// text, a colon and the trustee SID, for example HKEY_LOCAL_MACHINE\SOFTWARE\App: followed
        /// by the SID string. When that key is already present, the call does nothing.
        /// </summary>
        private void getRegistryKeyRights(global::Common.Target.Target t, RegistryKey registryKey, Trustee trustee)
        {
            string sRet = String.Format("{0}\\{1}:{2}", _hive.text, _key.text, trustee.Sid);
            if (collectedItems.ContainsKey(sRet))   // Make sure we haven't already added this key to the collected info
            {
                return;
            }
            // Net allowed rights for this trustee after denies are removed. See
            // getTrusteeRegistryAccess.
            RegistryRights rights = getTrusteeRegistryAccess(registryKey, trustee);
            // The item's value is the trustee SID string, with EXISTS status. The trustee_name
            // entity carries the account name.
            regkeyeffectiverights_item item = new regkeyeffectiverights_item(
                t.GetNextItemId(),
                trustee.Sid.ToString(),
                OvalEnum.Datatype.STRING_TYPE,
                true,
                OvalEnum.SCStatus.EXISTS_STATUS);
            item.trustee_name = new Oval5.Items.EntityItemStringType(trustee.Name);
            item.hive = new Oval5.Items.EntityItemRegistryHiveType(_hive.text);
            item.key = new Oval5.Items.EntityItemStringType(_key.text);
            
            //Decode the access rights
            item.standard_delete = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.Delete) != 0);
            // These standard_* flags test single bits with != 0. standard_synchronize and
            // access_system_security are always written as false here, whatever the ACL holds.
            item.standard_read_control = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.ReadPermissions) != 0);
            item.standard_write_dac = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.ChangePermissions) != 0);
            item.standard_write_owner = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.TakeOwnership) != 0);
            item.standard_synchronize = new Oval5.Items.EntityItemBoolType(false);
            item.access_system_security = new Oval5.Items.EntityItemBoolType(false);
            // The generic_* flags use == against a composite mask, so every bit of that mask must
            // be granted. For example, generic_all is true only when the net rights include all of
            // FullControl, and a single denied bit turns it false.
            item.generic_read = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.ExecuteKey) == RegistryRights.ExecuteKey);
            item.generic_write = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.WriteKey) == RegistryRights.WriteKey);
            item.generic_execute = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.ExecuteKey) == RegistryRights.ExecuteKey);
            item.generic_all = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.FullControl) == RegistryRights.FullControl);
            item.access_system_security = new Oval5.Items.EntityItemBoolType(false);
            item.key_create_link =new Oval5.Items.EntityItemBoolType((rights & RegistryRights.CreateLink) != 0);
            // These casts test raw int bit masks on the rights value. 0x0300 is 0x0100 | 0x0200,
            // so key_wow64_res is true whenever either of the two previous flags is true.
            item.key_wow64_64key = new Oval5.Items.EntityItemBoolType(((int)rights & 0x0100) != 0);
            item.key_wow64_32key = new Oval5.Items.EntityItemBoolType(((int)rights & 0x0200) != 0);
            item.key_wow64_res = new Oval5.Items.EntityItemBoolType(((int)rights & 0x0300) != 0);
            // The remaining key_* flags each test one RegistryRights member with a nonzero check.
            item.key_create_sub_key = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.CreateSubKey) != 0);
            item.key_enumerate_sub_keys = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.EnumerateSubKeys) != 0);
            item.key_notify = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.Notify) != 0);
            item.key_query_value = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.QueryValues) != 0);
            item.key_set_value = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.SetValue) != 0);

            // The key cannot be present yet, because of the early return above.
            this.collectedItems.Add(sRet, item);
        }

        /// <summary>
        /// Gathers the trustee's own SID plus the SID of each group in trustee.Groups, then reads
        /// the key's full security descriptor. Allow masks and deny masks from matching rules are
        /// ORed separately, and the denies are removed at the end. Rule order plays no part, so a
        /// deny anywhere beats any allow. Example: the group is allowed FullControl and the user is
        /// denied SetValue. The result is FullControl &amp; ~SetValue, so key_set_value and
        /// generic_all both come out false. Rules for SIDs outside this list are ignored.
        /// </summary>
        private RegistryRights getTrusteeRegistryAccess(RegistryKey registryKey, Trustee trustee)
        {
            RegistryRights allowed = 0;
            RegistryRights deny = 0;

            List<SecurityIdentifier> ids = new List<SecurityIdentifier>();
            ids.Add(trustee.Sid);
            foreach (UserGroup group in trustee.Groups)
            {
                ids.Add(group.Sid);
            }

            RegistrySecurity security = registryKey.GetAccessControl(AccessControlSections.All);
            // Both explicit and inherited rules are read, with identities given as
            // SecurityIdentifier, which is what lets the cast below succeed.
            AuthorizationRuleCollection coll = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
            SecurityIdentifier sid = null;
            foreach (RegistryAccessRule rar in coll)
            {
                sid = (SecurityIdentifier)rar.IdentityReference;

                // List.Contains relies on SecurityIdentifier value equality, so a SID matches no
                // matter which object instance holds it.
                if (ids.Contains(sid))
                {
                    if (rar.AccessControlType == AccessControlType.Allow)
                    {
                        allowed |= rar.RegistryRights;
                    }
                    else
                    {
                        deny |= rar.RegistryRights;
                    }
                }
            }
            // Removes every denied bit from the allowed set. A trustee with no matching rules gets
            // 0, so every flag above is false.
            allowed = allowed & ~deny;
            return allowed;
        }
    }

    /// <summary>
    /// Same collection as the class above, but trustees are chosen and reported by SID string
    /// instead of account name.
    /// </summary>
    public class regkeyeffectiverights53_object : oval_objectType
    {
        private RegkeyEffectiveRights53Behaviors _behaviors;
        private EntityObjectStringType _hive;
        private EntityObjectStringType _key;
        /// <summary>
        /// Empty or null text selects every user and group. Otherwise the text is a SID string,
        /// read according to its operation in GetTrustees.
        /// </summary>
        private EntityObjectStringType _trustee_sid;
        [XmlElement("behaviors", typeof(RegkeyEffectiveRights53Behaviors))]
        public RegkeyEffectiveRights53Behaviors Behaviors
        {
            get { return _behaviors; }
            set { _behaviors = value; }
        }

        [XmlElement("hive", typeof(EntityObjectStringType))]
        public EntityObjectStringType hive
        {
            get { return _hive; }
            set { _hive = value; }
        }

        [XmlElement("key", typeof(EntityObjectStringType))]
        public EntityObjectStringType key
        {
            get { return _key; }
            set { _key = value; }
        }

        [XmlElement("trustee_sid", typeof(EntityObjectStringType))]
        public EntityObjectStringType trustee_sid
        {
            get { return _trustee_sid; }
            set { _trustee_sid = value; }
        }

        /// <summary>
        /// Key for the lone does-not-exist item, using this class's own prefix, so it cannot clash
        /// with the hive\key:SID keys.
        /// </summary>
        private string GetObjectId()
        {
            return "regkeyeffectiverights53_object:" + id;
        }
       


        /// <summary>
        /// Flag results match the class above: NOT_COLLECTED_FLAG for a missing key, COMPLETE_FLAG
        /// once the key opens, ERROR_FLAG on an exception inside the try.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

            bool includeGroup = true;
            bool resolveGroup = false;
            if (_behaviors != null)
            {
                includeGroup = _behaviors.include_group;
                resolveGroup = _behaviors.resolve_group;
            }

            // This cast runs before the try. A target that is not a WindowsTarget throws out of
            // DoCollect instead of returning ERROR_FLAG, and no impersonation is started.
            global::Common.Target.WindowsTarget target = (global::Common.Target.WindowsTarget)t;
            try
            {
                if (!t.local) RetinaDetails.iu.Impersonate();
                RegistryKey registryKey = getRegistryKey(t);
                if (registryKey == null)
                {
                    if (!this.collectedItems.ContainsKey(GetObjectId()))
                    {
                        regkeyeffectiverights_item item = new regkeyeffectiverights_item(
                            t.GetNextItemId(),
                            "",
                            OvalEnum.Datatype.STRING_TYPE,
                            true,
                            OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);

                        // Records the requested SID text, since this item type is reported by SID
                        // rather than by name.
                        item.trustee_sid = new Oval5.Items.EntityItemStringType(trustee_sid.text);
                        item.hive = new Oval5.Items.EntityItemRegistryHiveType(_hive.text);
                        item.key = new Oval5.Items.EntityItemStringType(_key.text);

                        this.collectedItems.Add(GetObjectId(), item);
                    }
                }
                else
                {
                    // Receives the already cast WindowsTarget, so GetTrustees does no cast of its
                    // own.
                    List<Trustee> trustees = GetTrustees(target);
                    if (trustees.Count > 0)
                    {
                        foreach (Trustee trustee in trustees)
                        {
                            // Same expansion rules as the class above: exact UserGroup type, group
                            // item only with include_group, and member items deduped by SID.
                            if (trustee.GetType() == typeof(UserGroup) && resolveGroup)
                            {
                                UserGroup group = (UserGroup)trustee;

                                //Get registry access for the group itself
                                if (includeGroup) getRegistryKeyRights(t, registryKey, trustee);

                                //Get registry access for all the users in the group
                                foreach (Trustee groupUser in group.users)
                                {
                                    getRegistryKeyRights(t, registryKey, groupUser);
                                }
                            }
                            else
                            {
                                getRegistryKeyRights(t, registryKey, trustee);
                            }
                        }
                    }
                    else
                    {
                        // The key opened but no trustee matched, so the does-not-exist item is
                        // stored and the flag still becomes COMPLETE_FLAG.
                        if (!this.collectedItems.ContainsKey(GetObjectId()))
                        {
                            regkeyeffectiverights_item item = new regkeyeffectiverights_item(
                                t.GetNextItemId(),
                                "",
                                OvalEnum.Datatype.STRING_TYPE,
                                true,
                                OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);

                            item.trustee_sid = new Oval5.Items.EntityItemStringType(trustee_sid.text);
                            item.hive = new Oval5.Items.EntityItemRegistryHiveType(_hive.text);
                            item.key = new Oval5.Items.EntityItemStringType(_key.text);

                            this.collectedItems.Add(GetObjectId(), item);
                        }
                    }

                    flag = OvalEnum.Flag.COMPLETE_FLAG;
                }

                return flag;
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.Error, TraceLevel.Error, String.Format("Error collecting value:{0}:{1}:{2}", "regkeyeffectiverights53_object", id, ex));
                return OvalEnum.Flag.ERROR_FLAG;
            }
            finally
            {
                if (!t.local) RetinaDetails.iu.Revert();
            }
        }

        /// <summary>
        /// Same selection rules as the name-based version, but matched on SID strings. Users always
        /// come before groups in the result.
        /// </summary>
        private List<Trustee> GetTrustees(global::Common.Target.WindowsTarget t)
        {
            List<Trustee> trustees = new List<Trustee>();
            if (String.IsNullOrEmpty(trustee_sid.text))
            {
                // All users and groups on the system
                trustees.AddRange(t.Users);
                trustees.AddRange(t.Groups);
            }
            else
            {
                switch (this.trustee_sid._operation)
                {
                    case OvalEnum.Operation.EQUALS_OPERATION:
                        // The SecurityIdentifier constructor throws on text that is not a valid
                        // SID string. The exception reaches DoCollect's catch and yields
                        // ERROR_FLAG.
                        SecurityIdentifier trusteeSid = new SecurityIdentifier(trustee_sid.text);
                        Trustee trustee = t.GetTargetUser(trusteeSid);
                        if (trustee != null) trustees.Add(trustee);
                        else
                        {                                       
                            trustee = t.GetTargetGroup(trusteeSid);
                            if (trustee != null) trustees.Add(trustee);
                        }
                        break;

                    // Compares each trustee's Sid.ToString() with the text through
                    // StringValueCompare. A pattern therefore has to match the SID string form,
                    // not the account name.
                    case OvalEnum.Operation.NOT_EQUAL_OPERATION:
                    case OvalEnum.Operation.PATTERN_MATCH_OPERATION:
                        {
                            foreach (Trustee user in t.Users)
                            {
                                if (user != null && oval_testType.StringValueCompare(user.Sid.ToString(), trustee_sid.text, trustee_sid._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                {
                                    trustees.Add(user);
                                }
                            }

                            foreach (Trustee group in t.Groups)
                            {
                                if (group != null && oval_testType.StringValueCompare(group.Sid.ToString(), trustee_sid.text, trustee_sid._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                                {
                                    trustees.Add(group);
                                }
                            }
                        }
                        break;

                    // Unsupported operations leave the list empty, which produces a does-not-exist
                    // item.
                    case OvalEnum.Operation.GREATER_THAN_OPERATION:
                    case OvalEnum.Operation.GREATER_THAN_OR_EQUAL_OPERATION:
                    case OvalEnum.Operation.LESS_THAN_OPERATION:
                    case OvalEnum.Operation.LESS_THAN_OR_EQUAL_OPERATION:
                    case OvalEnum.Operation.BITWISE_AND_OPERATION:
                    case OvalEnum.Operation.BITWISE_OR_OPERATION:
                    default:
                        //== not_supported operation 
                        break;
                }
            }

            return trustees;
        }

        /// <summary>
        /// Same hive mapping and opening steps as in the class above. A subkey that is absent
        /// returns null, and an exception is logged and rethrown.
        /// </summary>
        private RegistryKey getRegistryKey(global::Common.Target.Target t)
        {
            RegistryKey registryKey = null;

            try
            {
                // Get the hive
                RegistryHive hive = RegistryHive.LocalMachine;
                switch (_hive.text.ToUpper())
                {
                    case "HKEY_LOCAL_MACHINE":
                        hive = RegistryHive.LocalMachine;
                        break;

                    case "HKEY_CURRENT_USER":
                        hive = RegistryHive.CurrentUser;
                        break;

                    case "HKEY_USERS":
                        hive = RegistryHive.Users;
                        break;

                    case "HKEY_CURRENT_CONFIG":
                        hive = RegistryHive.CurrentConfig;
                        break;

                    case "HKEY_CLASSES_ROOT":
                        hive = RegistryHive.ClassesRoot;
                        break;
                }

                // Open the Registry Root
                RegistryKey root = null;
                String serverName = t.local ? string.Empty : Net32Helper.GetServer(t);
                root = RegistryKey.OpenRemoteBaseKey(hive, serverName);

                // Now Open the Key
                registryKey = root.OpenSubKey(_key.text, false);
            }
            catch (System.Exception ex)
            {
                Log.writeline(Log.LogArea.Error, TraceLevel.Error, String.Format("Error collecting value:{0}:{1}:{2}", "regkeyeffectiverights53_object", id, ex));
                throw;
            }

            return registryKey;
        }

        /// <summary>
        /// Same dedupe key and item layout as in the class above. The only difference is that the
        /// trustee_sid entity is filled with the SID string instead of a name.
        /// </summary>
        private void getRegistryKeyRights(global::Common.Target.Target t, RegistryKey registryKey, Trustee trustee)
        {
            string sRet = String.Format("{0}\\{1}:{2}", _hive.text, _key.text, trustee.Sid);
            if (collectedItems.ContainsKey(sRet))   // Make sure we haven't already added this key to the collected info
            {
                return;
            }
            RegistryRights rights = getTrusteeRegistryAccess(registryKey, trustee);
            regkeyeffectiverights_item item = new regkeyeffectiverights_item(
                t.GetNextItemId(),
                trustee.Sid.ToString(),
                OvalEnum.Datatype.STRING_TYPE,
                true,
                OvalEnum.SCStatus.EXISTS_STATUS);
            // Both the item value and the trustee_sid entity hold the same SID string.
            item.trustee_sid = new Oval5.Items.EntityItemStringType(trustee.Sid.ToString());
            item.hive = new Oval5.Items.EntityItemRegistryHiveType(_hive.text);
            item.key = new Oval5.Items.EntityItemStringType(_key.text);

            //Decode the access rights
            item.standard_delete = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.Delete) != 0);
            // The flag decoding is identical to the name-based class: single bits use != 0 and
            // generic_* need the whole composite mask.
            item.standard_read_control = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.ReadPermissions) != 0);
            item.standard_write_dac = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.ChangePermissions) != 0);
            item.standard_write_owner = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.TakeOwnership) != 0);
            item.standard_synchronize = new Oval5.Items.EntityItemBoolType(false);
            item.access_system_security = new Oval5.Items.EntityItemBoolType(false);
            item.generic_read = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.ExecuteKey) == RegistryRights.ExecuteKey);
            item.generic_write = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.WriteKey) == RegistryRights.WriteKey);
            item.generic_execute = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.ExecuteKey) == RegistryRights.ExecuteKey);
            item.generic_all = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.FullControl) == RegistryRights.FullControl);
            item.access_system_security = new Oval5.Items.EntityItemBoolType(false);
            item.key_create_link = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.CreateLink) != 0);
            item.key_wow64_64key = new Oval5.Items.EntityItemBoolType(((int)rights & 0x0100) != 0);
            item.key_wow64_32key = new Oval5.Items.EntityItemBoolType(((int)rights & 0x0200) != 0);
            item.key_wow64_res = new Oval5.Items.EntityItemBoolType(((int)rights & 0x0300) != 0);
            item.key_create_sub_key = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.CreateSubKey) != 0);
            item.key_enumerate_sub_keys = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.EnumerateSubKeys) != 0);
            item.key_notify = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.Notify) != 0);
            item.key_query_value = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.QueryValues) != 0);
            item.key_set_value = new Oval5.Items.EntityItemBoolType((rights & RegistryRights.SetValue) != 0);

            this.collectedItems.Add(sRet, item);
        }

        /// <summary>
        /// Same net-rights rule as above: allow and deny masks are ORed over the trustee SID and
        /// its group SIDs, and deny wins no matter where it appears in the rule order.
        /// </summary>
        private RegistryRights getTrusteeRegistryAccess(RegistryKey registryKey, Trustee trustee)
        {
            RegistryRights allowed = 0;
            RegistryRights deny = 0;

            List<SecurityIdentifier> ids = new List<SecurityIdentifier>();
            ids.Add(trustee.Sid);
            foreach (UserGroup group in trustee.Groups)
            {
                ids.Add(group.Sid);
            }

            RegistrySecurity security = registryKey.GetAccessControl(AccessControlSections.All);
            AuthorizationRuleCollection coll = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
            SecurityIdentifier sid = null;
            foreach (RegistryAccessRule rar in coll)
            {
                sid = (SecurityIdentifier)rar.IdentityReference;

                if (ids.Contains(sid))
                {
                    if (rar.AccessControlType == AccessControlType.Allow)
                    {
                        allowed |= rar.RegistryRights;
                    }
                    else
                    {
                        deny |= rar.RegistryRights;
                    }
                }
            }
            // Any bit denied to the trustee or to one of its groups is cleared, even if another
            // rule allows it.
            allowed = allowed & ~deny;
            return allowed;
        }
    }
}
