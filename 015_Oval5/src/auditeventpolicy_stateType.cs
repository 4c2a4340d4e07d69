/*
 * Compares a collected auditeventpolicy_itemType against the expected audit settings of an OVAL
 * state. Each of the nine EntityStateStringType properties that is set has its variables expanded
 * for the current test and is then string-matched against the item's category value, using that
 * state entity's operation. Properties left null are not checked, so a state with none set yields
 * TRUE. The first result other than TRUE ends the comparison, and any exception during the checks
 * is logged and turned into ERROR.
 */
using global::Common.Target;
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using pelsaTro.Common;
using Oval5.Items;
using Log = pelsaTro.Common.Log;
using OvalEnum = Oval5.OvalEnum;

// ReSharper disable once CheckNamespace
namespace Oval5
{
    [XmlTypeAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    [Serializable]
    public class auditeventpolicy_stateType : oval_stateType
    {
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
        {
            // The cast sits outside the try, so an item of another type raises
            // InvalidCastException to the caller instead of producing an ERROR result.
            auditeventpolicy_itemType systemItem = (auditeventpolicy_itemType)item;
            OvalEnum.ResultEnumeration retVal = OvalEnum.ResultEnumeration.TRUE_RESULT;
            try
            {
                if (account_logon != null)
                {
                    // Each set property is expanded with the target and the current test id just
                    // before its text and operation are read, once per property on every call to
                    // Compare.
                    account_logon.ExpandVar(t, _currentTestId);
                    // If the item's account_logon is null, reading Value throws and the catch
                    // turns that into ERROR_RESULT; the same holds for every category below.
                    retVal = oval_testType.StringValueCompare(systemItem.account_logon.Value, account_logon.text, account_logon._operation);
                    // Checks run in alphabetical order and stop early. If account_logon gives
                    // FALSE and logon would give ERROR, FALSE is returned and the later properties
                    // are never expanded.
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (account_management != null)
                {
                    account_management.ExpandVar(t, _currentTestId);
                    retVal = oval_testType.StringValueCompare(systemItem.account_management.Value, account_management.text, account_management._operation);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (detailed_tracking != null)
                {
                    detailed_tracking.ExpandVar(t, _currentTestId);
                    retVal = oval_testType.StringValueCompare(systemItem.detailed_tracking.Value, detailed_tracking.text, detailed_tracking._operation);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (directory_service_access != null)
                {
                    directory_service_access.ExpandVar(t, _currentTestId);
                    retVal = oval_testType.StringValueCompare(systemItem.directory_service_access.Value, directory_service_access.text, directory_service_access._operation);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (logon != null)
                {
                    logon.ExpandVar(t, _currentTestId);
                    retVal = oval_testType.StringValueCompare(systemItem.logon.Value, logon.text, logon._operation);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (object_access != null)
                {
                    object_access.ExpandVar(t, _currentTestId);
                    retVal = oval_testType.StringValueCompare(systemItem.object_access.Value, object_access.text, object_access._operation);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (policy_change != null)
                {
                    policy_change.ExpandVar(t, _currentTestId);
                    retVal = oval_testType.StringValueCompare(systemItem.policy_change.Value, policy_change.text, policy_change._operation);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (privilege_use != null)
                {
                    privilege_use.ExpandVar(t, _currentTestId);
                    retVal = oval_testType.StringValueCompare(systemItem.privilege_use.Value, privilege_use.text, privilege_use._operation);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
                if (system != null)
                {
                    system.ExpandVar(t, _currentTestId);
                    retVal = oval_testType.StringValueCompare(systemItem.system.Value, system.text, system._operation);
                    if (retVal != OvalEnum.ResultEnumeration.TRUE_RESULT) return retVal;
                }
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.Capability, TraceLevel.Error, String.Format("Error comparing value:{0}:{1}:{2}", "auditeventpolicy_stateType", id, ex));
                // Any exception, whether from expansion or from comparison, is logged with the
                // state id and reported as ERROR rather than rethrown.
                retVal = OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            // Execution reaches here with TRUE when every set property matched or none was set, or
            // with ERROR from the catch.
            return retVal;
        }
        public EntityStateStringType account_logon { get; set; }
        public EntityStateStringType account_management { get; set; }
        public EntityStateStringType detailed_tracking { get; set; }
        public EntityStateStringType directory_service_access { get; set; }
        public EntityStateStringType logon { get; set; }
        public EntityStateStringType object_access { get; set; }
        public EntityStateStringType policy_change { get; set; }
        public EntityStateStringType privilege_use { get; set; }
        public EntityStateStringType system { get; set; }
    }
}
