/*
 * Collects Windows user accounts into user_itemType entries in one of two ways. When the user
 * entity references a local variable built from an object component, the referenced SID object is
 * collected and each of its items becomes a user item. Otherwise the single named user is looked
 * up on the target with its enabled state and groups. Items are keyed by user name, and an
 * existing entry is never replaced.
 */
using System;
using System.Xml.Serialization;

using pelsaTro.Common;
using global::Common;
using global::Common.Target;
using pelsaTro.Common.Helper;
using Oval5.Utility;
using System.Diagnostics;

using Oval5;
using Oval5.Items;
using Oval5.variables.ComponentGroupTypes;
using Oval5.variables.LocalVariable.ComponentGroupTypes;

namespace Oval5
{
    /// <summary>
    /// Summary description for user_objectType.
    /// </summary>

    [Serializable]
    [XmlType]
    public class user_objectType : oval_objectType
    {
        private EntityObjectStringType _user;

        public EntityObjectStringType user
        {
            get { return _user; }
            set { _user = value; }
        }


        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            // Stays NOT_COLLECTED when the variable reference leads to anything other than an
            // object component.
            var result= OvalEnum.Flag.NOT_COLLECTED_FLAG;
            var t2 = (WindowsTarget)t;
            try
            {
                if (!String.IsNullOrEmpty(user.var_ref))
                {
                    var ovalvariable = (local_variableType)Oval5DefDoc.GetOvalVar(t,user.var_ref);
                    var lvc = ovalvariable.lvComponent;
                    if (lvc.GetType() == typeof(objectComponentType))
                    {
                        var oc = (objectComponentType)lvc;
                        // The referenced object is cast to a SID object; any other object type
                        // throws here and the method returns ERROR_FLAG.
                        var obj = (sid_objectType)Oval5DefDoc.GetOvalObject(t, oc.object_ref);
                        obj.CollectSet(t, dr);
                        foreach (var kvp in obj.CollectedItems)
                        {
                            var sidItem = (sid_itemType)kvp.Value;
                            var ui = new user_itemType(t.GetNextItemId(), sidItem.trustee_name.Value, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                            // Accounts from the SID object are always marked enabled and get no
                            // group list, since a SID item carries neither.
                            ui.enabled = new EntityItemBoolType(true);
                            ui.user = new EntityItemStringType(sidItem.trustee_name.Value);
                            if (!collectedItems.ContainsKey(sidItem.trustee_name.Value))
                                collectedItems.Add(sidItem.trustee_name.Value, ui);
                        }
                        result = OvalEnum.Flag.COMPLETE_FLAG;
                    }
                }
                else
                {
                    // Lookup is by the exact entity text; the entity's operation is not consulted.
                    var u = t2.GetTargetUser(user.text);
                    var userItem = new user_itemType(t.GetNextItemId(), user.text, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                    if (u != null)
                    {
                        userItem.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                        userItem.user = new EntityItemStringType(u.Name);
                        userItem.enabled = new EntityItemBoolType(u.Enabled);
                        // Each group the account belongs to adds one group element with the
                        // group's name.
                        foreach (var g in u.Groups)
                        {
                            var gp = new EntityItemStringType();
                            gp.Value = g.Name;
                            userItem.group.Add(gp);
                        }
                    }
                    else
                    {
                        userItem.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                        // A missing user still produces an item, echoing the requested name with
                        // no enabled value.
                        userItem.user = new EntityItemStringType(user.text);
                    }
                    result = OvalEnum.Flag.COMPLETE_FLAG;
                    if(!collectedItems.ContainsKey(user.text))
                        collectedItems.Add(user.text, userItem);
                }

            }
            catch (Exception e)
            {
                // Any exception, including a failed cast or lookup, is logged and reported as
                // ERROR_FLAG.
                Log.writeline(Log.LogArea.Collect, TraceLevel.Error, String.Format("Error collecting value:{0}:{1}:{2}", "user_objectType", id, e));
                result= OvalEnum.Flag.ERROR_FLAG;
            }
            return result;
        }
    }
}
