/*
 * Declares the file effective rights test type, adding nothing to oval_testType.
 */
using System;
using System.Xml.Serialization;

using OvalEnum = Oval5.OvalEnum;
using Oval5.variables;

namespace Oval5
{
    [XmlType]
    [Serializable]
    public class fileeffectiverights53_testType : oval_testType
    {
        
    }
}
