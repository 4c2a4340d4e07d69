/*
 * Reads the audit event policy of a target through LSAPolicy, either locally or on the target's
 * server, and stores it as one auditeventpolicy_itemType. DoCollect fills the item's nine
 * categories by position from the query result and files it in collectedItems under a key built
 * from the object id, returning COMPLETE or ERROR. For a remote target, the iu.Impersonate call
 * before the policy is opened is paired with iu.Revert in the finally block.
 */
using global::Common.Target;
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using pelsaTro.Common;
using Oval5.Items;
using static pelsaTro.Common.RetinaDetails;
using OvalEnum = Oval5.OvalEnum;

// ReSharper disable once CheckNamespace
namespace Oval5
{
    [XmlTypeAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    [Serializable]
    public class auditeventpolicy_objectType : oval_objectType
    {
        private string getItemId()
        {
            // The key is the fixed prefix plus the object id; for example, id "oval:ex:obj:1"
            // gives "auditeventpolicy_item:oval:ex:obj:1".
            return "auditeventpolicy_item:" + id;
        }
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            var returnFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            // The item starts as EXISTS with an empty string value. It is stored even when
            // collection fails, with its status switched to ERROR.
            auditeventpolicy_itemType collectedItem = new auditeventpolicy_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);

            try
            {
                pelsaTro.Common.Helper.LSAPolicy lsapolicy;
                if (t.local)
                {
                    lsapolicy = new pelsaTro.Common.Helper.LSAPolicy();
                }
                else
                {
                    iu.Impersonate();
                    lsapolicy = new pelsaTro.Common.Helper.LSAPolicy(pelsaTro.Common.Helper.Net32Helper.GetServer(t));
                }
                var peoVals = lsapolicy.QueryAuditInformationPolicy();
                // Positions are mapped only when the result length equals the number of PEOenum
                // names; otherwise both the item and the returned flag report ERROR.
                if (peoVals.Length != Enum.GetNames(typeof(pelsaTro.Common.Helper.LSAPolicy.PEOenum)).Length)
                {
                    collectedItem.Status = OvalEnum.SCStatus.ERROR_STATUS;
                    returnFlag = OvalEnum.Flag.ERROR_FLAG;
                }
                else
                {
                    // Mapping is by position, from index 0 for system through index 8 for
                    // account_logon, so reordering these lines assigns settings to the wrong
                    // categories.
                    collectedItem.system = new EntityItemAuditType(peoVals[0].ToString());
                    collectedItem.logon = new EntityItemAuditType(peoVals[1].ToString());
                    collectedItem.object_access = new EntityItemAuditType(peoVals[2].ToString());
                    collectedItem.privilege_use = new EntityItemAuditType(peoVals[3].ToString());
                    collectedItem.detailed_tracking = new EntityItemAuditType(peoVals[4].ToString());
                    collectedItem.policy_change = new EntityItemAuditType(peoVals[5].ToString());
                    collectedItem.account_management = new EntityItemAuditType(peoVals[6].ToString());
                    collectedItem.directory_service_access = new EntityItemAuditType(peoVals[7].ToString());
                    collectedItem.account_logon = new EntityItemAuditType(peoVals[8].ToString());
                    returnFlag = OvalEnum.Flag.COMPLETE_FLAG;
                }
                return returnFlag;
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.Capability, TraceLevel.Error, String.Format("Error collecting value:{0}:{1}:{2}", "auditeventpolicy_objectType", id, ex));
                collectedItem.Status = OvalEnum.SCStatus.ERROR_STATUS;
                return OvalEnum.Flag.ERROR_FLAG;
            }
            finally
            {
                // This runs on success and on exception alike, so the item is stored either way.
                // An existing entry under the same key is kept and the new item is dropped.
                if (!collectedItems.ContainsKey(getItemId()))
                    collectedItems.Add(getItemId(), collectedItem);
                if (!t.local)
                    iu.Revert();
            }
        }
    }
}
