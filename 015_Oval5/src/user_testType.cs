using System;
using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// Summary description for user_testType.
    /// </summary>
    [Serializable]
    [XmlType]
    public class user_testType : oval_testType
    {
    }
}
