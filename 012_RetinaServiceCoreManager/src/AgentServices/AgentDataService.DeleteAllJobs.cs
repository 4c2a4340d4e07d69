using System;
using System.Linq;
using Retina.Core.Data.EF;

namespace Retina.Service.CoreManager.AgentServices
{
    public partial class AgentDataService
    {
        /// <summary>
        /// Moves every job to the archive with the reason as its note, then removes the jobs.
        /// </summary>
        public void DeleteAllJobs(string reason)
        {
            foreach (var job in context.Jobs.ToList())
            {
                context.JobArchives.AddObject(new JobArchive()
                {
                    ID = job.ID,
                    StartDateTime = job.StartDateTime,
                    StopDateTime = job.StopDateTime,
                    JobSource = job.JobSource,
                    JobName = job.JobName,
                    JobInstance = job.JobInstance,
                    RTD = job.RTD,
                    RTDSetting = job.RTDSetting,
                    JobStatus = job.JobStatus,
                    JobStatusComment = job.JobStatusComment,
                    JobTotalIP = job.JobTotalIP,
                    JobCompletedIP = job.JobCompletedIP,
                    JobFoundIP = job.JobFoundIP,
                    LastUpdated = job.LastUpdated,
                    Note = reason
                });
                context.Jobs.DeleteObject(job);
            }
            context.SaveChanges();
        }
    }
}
