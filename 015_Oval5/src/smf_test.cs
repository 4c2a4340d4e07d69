/*
 * Declares an empty, XML-serializable test type whose behavior comes entirely from oval_testType.
 */
using System;
using System.Xml.Serialization;

namespace Oval5
{
    [Serializable]
    [XmlType]
    public class smf_test : oval_testType
    {
    }
}
