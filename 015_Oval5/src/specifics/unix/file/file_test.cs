/*
 * Declares the unix file test as an XML-serializable type in the unix definitions namespace. It
 * adds nothing, so its behavior comes entirely from oval_testType.
 */
using System;
using Oval5.Common;


namespace Oval5.specifics.unix.file {
    [Serializable]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class file_test : oval_testType
    {
    } // End of file_test class
} // End of Oval5.specifics.unix.file namespace
