/*
 * Compares a collected WMI item against the result entity of a WMI state. The entity's datatype
 * chooses string, integer, or the entity's own comparison.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5 {
    #region wmi_state
    [Serializable()]
    [XmlType]
    public class wmi_stateType : oval_stateType {

        private EntityStateStringType _result;

        public EntityStateStringType result {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Returns TRUE when the state has no result entity. Returns ERROR for an item whose exact
        /// type is not wmi_itemType, or when an exception is thrown. Returns FALSE when the item
        /// has no result or its first value is null, as with the item stored when a query returned
        /// nothing. Only the first result value is compared.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item) {

            if (item.GetType() != typeof(wmi_itemType)) {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            wmi_itemType systemWmi = (wmi_itemType)item;
            OvalEnum.ResultEnumeration retVal = OvalEnum.ResultEnumeration.TRUE_RESULT;
            try {
                if (_result != null) {
                    if (!string.IsNullOrEmpty(this._result.var_ref)) {
                        _result.ExpandVar(t, _currentTestId);
                    }
                    if (systemWmi.result != null && systemWmi.result.Length > 0 && systemWmi.result[0].Value != null) {
                        Log.writeline(Log.LogArea.ALL, TraceLevel.Verbose, string.Format("Compare Value Collected value:{0}:{1}:{2}", "wmi_stateType", this.id, systemWmi.result[0].Value + "-" + _result.text));
                        switch (_result._datatype) {
                            case OvalEnum.Datatype.STRING_TYPE:
                                retVal = oval_testType.StringValueCompare(systemWmi.result[0].Value, _result.text, _result._operation);
                                break;
                            case OvalEnum.Datatype.INTEGER_TYPE:
                                int itemInt = 0;
                                int stateInt = 0;
                                // Both sides must parse as Int32. An item value of 3.5, or an
                                // empty string from a null WMI property, fails the parse and gives
                                // UNKNOWN rather than FALSE.
                                if (int.TryParse(systemWmi.result[0].Value, out itemInt) && int.TryParse(_result.text, out stateInt)) {
                                    retVal = oval_testType.IntValueCompare(itemInt, stateInt, _result._operation);
                                } else {
                                    retVal = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                                }
                                break;
                            default:
                                // Other datatypes go to the entity's own Compare with the raw text
                                // and the current test id.
                                retVal = _result.Compare(t, systemWmi.result[0].Value, _currentTestId);
                                break;
                        }
                    } else {
                        retVal = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    }
                }
            } catch (Exception ex) {
                Log.writeline(Log.LogArea.ALL, TraceLevel.Error, string.Format("Error Compare value:StateID:{0}:Exception:{1}", id, ex));
                retVal = OvalEnum.ResultEnumeration.ERROR_RESULT;                
            }
            return retVal;
        }
    }
    #endregion
}
