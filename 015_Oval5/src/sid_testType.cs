using System;
using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// Summary description for sid_testType.
    /// </summary>
    [Serializable]
    [XmlType]
    public class sid_testType : oval_testType
    {
    }
}
