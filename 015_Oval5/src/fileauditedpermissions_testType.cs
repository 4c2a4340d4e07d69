/*
 * A fileauditedpermissions test that adds nothing to oval_testType's members.
 */
using System.Xml.Serialization;
using OvalEnum = Oval5.OvalEnum;

namespace Oval5
{
    public class fileauditedpermissions_testType : oval_testType { }
}
