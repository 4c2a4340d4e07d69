/*
 * Job status codes: 0 to 7, 10 and 11 name ordinary states, and a separate block from 250 to 255
 * holds pending and deleted variants.
 */
namespace Retina.Core.Model
{
    public enum eJobStatus : int
    {
        Pending_Scheduled_0 = 255,
        Pending_Scheduled_1 = 254,
        Deleted_CompletedPolicy = 253,
        Deleted_AbortedPolicy = 252,
        Deleted_ScheduledPolicy = 251,
        Deleted_FailedPolicy = 250,
        Scheduled = 0,
        Queued = 1,
        Running = 2,
        Completed = 3,
        Aborted = 4,
        Paused = 5,
        Output = 6,
        Restricted = 7,
        JobNotStarted = 10,
        ScanPolicyRemoved = 11
    }
}
