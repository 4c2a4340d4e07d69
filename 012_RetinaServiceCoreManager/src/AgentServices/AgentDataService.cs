/*
 * Stores agent scan jobs through Entity Framework and looks them up for WCF callers. SaveJob
 * inserts or updates a job keyed by its ID and JobInstance pair in the instance's context field.
 * It then asks a MessageManager for the queue rows that describe what changed, and writes the job
 * and those rows in a single SaveChanges. The lookup methods each open and dispose their own
 * CoreEntities and return the entities it loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Retina.Core.Model;
using System.Data;
using System.Data.SqlClient;
using System.Data.Objects;
using Retina.Service.CoreManager.CentralPolicy;

namespace Retina.Service.CoreManager.AgentServices
{
    // One object per call, as .NET gives a basicHttp service; Mono's host would keep one for all calls.
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.PerCall)]
    public partial class AgentDataService : IAgentDataService, ICoreDataService
    {
        public void DoWork()
        { 

        }

        public void SaveJob(Job _job)
        {
            Job currentJob = null;
            currentJob = context.Jobs.Where(j => j.ID == _job.ID && j.JobInstance == _job.JobInstance).FirstOrDefault();
            if (currentJob == null)
            {
                context.Jobs.AddObject(_job);
            }
            else
            {
                // update
                context.Jobs.MergeOption = MergeOption.AppendOnly;
                context.Jobs.Attach(currentJob);
                context.Jobs.ApplyCurrentValues(_job);
                // Set after ApplyCurrentValues, which copies every scalar value from _job, so an
                // incoming LastUpdated cannot replace the update time.
                currentJob.LastUpdated = DateTime.Now;
                context.ObjectStateManager.ChangeObjectState(currentJob, EntityState.Modified);
            }

            // build messages to send
            var messageMgr = new MessageManager();
            // This must run before SaveChanges. MessageManager reads the stored job through its
            // own context, so it compares the incoming values with the old row. After saving, both
            // sides would match and no change rows would be queued.
            var cpMessages = messageMgr.CreateMessageFromJob(_job);
            foreach (var cpMessage in cpMessages)
            {
                context.CPMessageQueues.AddObject(cpMessage);
            }
            context.SaveChanges();
        }

        public Job SearchJob(string jobID, string jobInstance)
        {
            // new Guid throws on null or malformed text, before any query runs.
            return this.SearchJob(new Guid(jobID), new Guid(jobInstance));
        }

        public Job SearchJob(Guid? jobID, Guid? jobInstance)
        {
            Job job = null;
            using (var context = new Model.CoreEntities())
            {
                job = context.Jobs.Where(j => j.ID == jobID && j.JobInstance == jobInstance).FirstOrDefault();

            }
            return job;
        }

        public List<Job> GetAllJobs()
        {
            List<Job> jobs = new List<Job>();
            using (var context = new Model.CoreEntities())
            {
                jobs = (from j in context.Jobs
                        select j).ToList();
            }
            return jobs;
        }

        public List<Job> GetJobInstances(string jobID)
        {
            List<Job> jobs = new List<Job>();
            using (var context = new Model.CoreEntities())
            {
                var id = new Guid(jobID);
                jobs = context.Jobs.Where(j => j.ID == id).ToList();
            }
            return jobs;
        }

        #region profile

        /// <summary>
        /// With per-call instancing, each request gets a fresh context here. SaveJob works through
        /// it, while the lookups open their own.
        /// </summary>
        private readonly Model.CoreEntities context = new Model.CoreEntities();

        #endregion profile
    }
}
