/*
 * Declares the volume test, a serializable oval_testType adding no members.
 */
using System;
using pelsaTro.Common;
using System.Xml.Serialization;

namespace Oval5 {
    #region volume_test
    [Serializable()]
    [XmlType]
    public class volume_testType : oval_testType {

    }
    #endregion
}
