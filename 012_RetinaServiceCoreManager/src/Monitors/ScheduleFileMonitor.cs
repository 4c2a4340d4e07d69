/*
 * Declares ScheduleFileMonitor, an internal class with no members.
 */
namespace Retina.Service.CoreManager.Monitors
{
    class ScheduleFileMonitor 
    {
    }
}
