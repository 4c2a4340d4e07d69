/*
 * A file test with no members beyond those of oval_testType.
 */
using System.Xml.Serialization;
using OvalEnum = Oval5.OvalEnum;

namespace Oval5
{
    public class file_testType : oval_testType { }
}
