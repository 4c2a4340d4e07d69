/*
 * A group test placed by XmlType in the windows definitions namespace, adding no members to
 * oval_testType.
 */
using System;
using System.Xml.Serialization;
using OvalEnum = Oval5.OvalEnum;

// ReSharper disable once CheckNamespace
namespace Oval5
{
    [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    [Serializable]
    public class group_testType : oval_testType { }
}
