/*
 * Finds Windows accounts by trustee name on a target and records each one as a sid_itemType.
 * DoCollect expands the name's variable and matches users and groups, either by direct lookup for
 * equality or by scanning every account with the comparison operation. It then hands each match to
 * CollectAccountInformation. The behaviors decide whether a matched group is stored itself,
 * replaced by its members, or both. Items are keyed by account name, so an account reached twice
 * is stored once.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Oval5.Items;

using global::Common;
using global::Common.Target;
using pelsaTro.Common;
using pelsaTro.Common.Helper;

namespace Oval5
{
    /// <summary>
    /// Summary description for sid_objectType.
    /// </summary>
    [Serializable]
    [XmlType]
    public class sid_objectType : oval_objectType
    {
        private EntityObjectStringType _trustee_name;
        private sid_behaviors _behaviors;

        public EntityObjectStringType trustee_name
        {
            get { return _trustee_name; }
            set { _trustee_name = value; }
        }

        [XmlElement("behaviors", typeof(sid_behaviors), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public sid_behaviors behaviors
        {
            get { return _behaviors; }
            set { _behaviors = value; }
        }

        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            // Without a behaviors element, groups are stored as themselves and not expanded.
            bool include_group = true;
            bool resolve_group = false;

            var t2 = (WindowsTarget)t;

            try
            {
                if (behaviors != null)
                {
                    include_group = behaviors.include_group;
                    resolve_group = behaviors.resolve_group;
                }

                //make sure the variable is expanded
                trustee_name.ExpandVar(t);

                var sids = new List<Trustee>();

                // Equality does one lookup, preferring a user over a group with the same name, so
                // at most one trustee is found.
                if (trustee_name._operation == OvalEnum.Operation.EQUALS_OPERATION)
                {
                    var theuser = t2.GetTargetUser(trustee_name.text);
                    if (theuser != null)
                        sids.Add(theuser);
                    else
                    {
                        var thegroup = t2.GetTargetGroup(trustee_name.text);
                        if (thegroup != null)
                            sids.Add(thegroup);
                    }
                }
                else
                {
                    // Other operations test every user and then every group, skipping null
                    // entries, so one pattern can match many accounts.
                    foreach (var u in t2.Users)
                    {
                        if (u == null)
                            continue;
                        if (oval_testType.StringValueCompare(u.Name, trustee_name.text, trustee_name._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                            sids.Add(u);
                    }
                    foreach (var u in t2.Groups)
                    {
                        if (u == null)
                            continue;
                        if (oval_testType.StringValueCompare(u.Name, trustee_name.text, trustee_name._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                            sids.Add(u);
                    }
                }
                if (sids.Count > 0)
                {
                    foreach (var sid in sids)
                    {

                        // The exact-type test means only plain UserGroup trustees are expanded;
                        // with resolve_group set, the group itself is kept only when include_group
                        // is also set, and its members are always added.
                        if (sid.GetType() == typeof(UserGroup))   //include and resolve groups
                        {
                            if (resolve_group)
                            {
                                var grp = (UserGroup)sid;
                                if (include_group)
                                {
                                    this.CollectAccountInformation(t, sid);
                                }
                                foreach (var user in grp.users)
                                {
                                    CollectAccountInformation(t, user);
                                }
                                continue;
                            }
                        }

                        // Users, and groups when resolve_group is off, are stored directly
                        // whatever include_group says.
                        this.CollectAccountInformation(t, sid);
                    }
                }
                else
                {
                    // With no match, a single DOES_NOT_EXIST item is stored under the trustee
                    // text, carrying no trustee fields.
                    if (!this.collectedItems.ContainsKey(trustee_name.text))
                        this.collectedItems.Add(trustee_name.text, new sid_itemType(t.GetNextItemId(), trustee_name.text, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS));
                }
                return OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                // Errors are logged and flagged but leave the definition result untouched.
                Log.writeline(Log.LogArea.Collect, System.Diagnostics.TraceLevel.Error, String.Format("Error collecting value:{0}:{1}:{2}", "sid_objectType", id, e));
                return OvalEnum.Flag.ERROR_FLAG;
            }
        }

        private void CollectAccountInformation(global::Common.Target.Target t, Trustee trustee)
        {
            // Skips accounts already stored, so a user found directly and again as a group member
            // gets one item.
            if (collectedItems.ContainsKey(trustee.Name))
                return;

            // The item's base value is the object's trustee text, the same for every match, while
            // the account's own name, SID string and domain go into the trustee fields.
            var item = new sid_itemType(t.GetNextItemId(), trustee_name.text, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
            item.trustee_name = new EntityItemStringType(trustee.Name);
            item.trustee_sid = new EntityItemStringType(trustee.Sid.ToString());
            item.trustee_domain = new EntityItemStringType(trustee.Domain);

            collectedItems.Add(trustee.Name, item);
        }
    }
}
