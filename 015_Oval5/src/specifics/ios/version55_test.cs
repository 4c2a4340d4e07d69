/*
 * Declares the version55 test type; it adds no members to oval_testType.
 */
using System;
using System.Xml.Serialization;

namespace Oval5.specifics.ios
{
    [Serializable()]
    [XmlType]
    public class version55_test : oval_testType
    {
    }
}
