/*
 * Declares the OVAL test type for DNS cache checks and adds nothing to oval_testType.
 */
using System;
using System.Xml.Serialization;

namespace Oval5
{
        [Serializable()]
    [XmlType]
    public class dnscache_test : oval_testType
    {
    }
}
