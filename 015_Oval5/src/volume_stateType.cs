/*
 * Declares the volume state. Its object-level Compare marks the definition result as ERROR with a
 * message and code 3 and adds ERROR to its own result list. Comparing a single item always gives
 * UNKNOWN.
 */
using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5 {
    #region volume_state
    [Serializable()]
    [XmlType]
    public class volume_stateType : oval_stateType {
        public override void Compare(global::Common.Target.Target t, oval_objectType obj, DefinitionReturn dr) {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", GetType() ));
            dr.MessageCode.Add(3);
            this._resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
        }

        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem) {
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
    }
    #endregion
}
