/*
 * XML-serializable inet listening servers test that adds nothing to oval_testType and inherits all
 * its behaviour.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using global::Common;
using Oval5.Items;
using global::Common.Target;
using pelsaTro.Common;

namespace Oval5
{
    [Serializable]
    [XmlType]
    public class inetlisteningservers_test : oval_testType
    {
    } //inetlisteningservers_test.
} //Oval5 namespace.
