/*
 * Declares the WMI test, a serializable oval_testType adding no members.
 */
using System;
using pelsaTro.Common;
using System.Xml.Serialization;

namespace Oval5 {
    #region wmi_test
    [Serializable()]
    [XmlType]
    public class wmi_testType : oval_testType {
    }
    #endregion
}
