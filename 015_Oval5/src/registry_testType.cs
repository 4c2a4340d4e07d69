namespace Oval5
{
	/// <summary>
	/// Summary description for registry_testType.
	/// </summary>
    public class registry_testType : oval_testType
    {
    }
}
