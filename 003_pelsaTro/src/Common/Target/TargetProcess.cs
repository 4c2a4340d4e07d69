/*
 * Lists the two processing modes, each tagged with a display string.
 */
namespace Common.Target
{
    public enum TargetProcess
    {
        [pelsaTro.Common.StringValue("Process XCCDF")]
        XCCDF_PROCESS = 1,
        [pelsaTro.Common.StringValue("Process OVAL")]
        OVAL_PROCESS,
    }
}
