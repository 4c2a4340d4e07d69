/*
 * Declares the volume object with a rootpath entity. Its collection step never reads rootpath. It
 * records an ERROR result, a message naming the type and code 3 on the definition result, and
 * reports the object as not collected.
 */
using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5 {
    #region volume_object
    [Serializable()]
    [XmlType()]
    public class volume_objectType : oval_objectType {
        
        private EntityObjectStringType _rootpath;
        
        public EntityObjectStringType rootpath {
            get { return _rootpath; }
            set { _rootpath = value; }
        }

        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr) {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", GetType()));
            dr.MessageCode.Add(3);
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }
    }
    #endregion
}
