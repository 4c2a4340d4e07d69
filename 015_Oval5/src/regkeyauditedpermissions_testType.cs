/*
 * Declares the audited-permission test as an oval_testType with no added members.
 */
namespace Oval5
{
    public class regkeyauditedpermissions_testType : oval_testType
    {
    }
}
