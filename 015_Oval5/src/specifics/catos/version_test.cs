/*
 * Declares a test type that adds nothing to oval_testType's inherited behavior.
 */
using static pelsaTro.Common.Log;

namespace Oval5.specifics.catos
{
    public class version_test : oval_testType
    {
    }
}
