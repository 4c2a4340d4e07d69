/*
 * Declares the iflisteners test type, adding nothing to oval_testType.
 */
using System;
using global::Common.Target;

namespace Oval5
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class iflisteners_test : oval_testType
    {
    }


}
