/*
 * Compares a tclsh_item's available flag with the expected boolean under the state's operation. It
 * returns TRUE when no expectation is set, and ERROR_RESULT for other item types or on any
 * exception; tclsh_test adds nothing to oval_testType.
 */
using System;

using Oval5.Items;

using global::Common;
using global::Common.Target;
using OvalEnum = Oval5.OvalEnum;


namespace Oval5.specifics.ios {
    //This is not a state, but the only thing that can be stated
    // with an ios_tclsh_object is its availability which is represented
    // by a boolean data type in the test.
    public class tclsh_state : oval_stateType {
		private EntityStateBoolType m_available;

        public EntityStateBoolType available {
			get { return this.m_available; }
			set { this.m_available = value; }
        }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item) {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            if (item.GetType() != typeof(tclsh_item)) {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            try {
                tclsh_item inItem = (tclsh_item)item;
                if (this.available != null) {
                    // The item's BoolValue is compared with the state's Value; with only this one
                    // entity, returning early and falling through give the same result.
                    result = oval_testType.BooleanValueCompare(inItem.available.BoolValue, this.available.Value, this.available._operation);
					if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
						return result;
                }
            }
            catch (System.Exception ex) {
                // The exception is logged with the target IP and state ID before ERROR_RESULT is
                // returned.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, string.Format("tclsh_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, id, ex.ToString()));
            }
            return result;
        }
    }

    [Serializable]
    [System.Xml.Serialization.XmlType()]
    public class tclsh_test : oval_testType {
    }

}
