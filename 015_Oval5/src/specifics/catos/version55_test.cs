/*
 * Test class that adds nothing to oval_testType; everything is inherited.
 */
using System.Xml.Serialization;

namespace Oval5.specifics.catos
{
    public class version55_test : oval_testType
    {
        public version55_test() :
            base()
        {
        }
    }
}
