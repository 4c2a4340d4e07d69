/*
 * Serializable test class that adds nothing to oval_testType, so everything it does is inherited.
 */
using System;
using System.Xml.Serialization;

namespace Oval5.specifics.catos
    {
    [Serializable()]
    [XmlType()]
    public class module_test : oval_testType
        {
        public module_test() :
            base()
            {
            }
        }
    }
