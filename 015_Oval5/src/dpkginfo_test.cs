/*
 * Declares the package test type; it adds no members to oval_testType.
 */
using System;
using System.Xml.Serialization;

namespace Oval5
{
    [Serializable()]
    [XmlType]
    public class dpkginfo_test : oval_testType
    {
    }
}
