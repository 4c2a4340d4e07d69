/*
 * Declares a test type that adds nothing to oval_testType's inherited behavior.
 */
using System;
using static pelsaTro.Common.Log;

namespace Oval5.specifics.esx
{
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class version_test : oval_testType
    {
    }
}
