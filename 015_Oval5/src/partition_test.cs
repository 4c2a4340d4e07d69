/*
 * XML-serializable partition test that adds nothing to oval_testType and inherits all its
 * behaviour.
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
    public class partition_test : oval_testType
    {
    } //partition_test.
} //Oval5 namespace.
