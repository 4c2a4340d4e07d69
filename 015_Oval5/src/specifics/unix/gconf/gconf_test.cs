/*
 * Declares an XML-serializable gconf test type that adds nothing to its base test behavior.
 */
namespace Oval5.specifics.unix.gconf
{
    using System.Xml.Serialization;
    using Oval5;
    using System;

    [Serializable]
    [XmlType()]
    public class gconf_test : oval_testType
    {
        public gconf_test()
            : base()
        { }
    }
}
