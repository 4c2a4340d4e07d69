/*
 * Declares an XML-serializable inetd test type that adds nothing to its base behavior.
 */
namespace Oval5
{
    using System.Xml.Serialization;
    using Oval5;
    using System;

    [Serializable]
    [XmlType()]
    public class inetd_test : oval_testType
    {
        public inetd_test()
            : base()
        { }
    }
}
