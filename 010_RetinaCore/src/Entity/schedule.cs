namespace Retina.Core.Entity
{
    /// <summary>
    /// Root of the engine's schedule.xml, as read by XMLFreeze.Thaw; its content is read as XML
    /// (AgentInformation.ScheduleDocument).
    /// </summary>
    public class schedule
    {
    }
}
