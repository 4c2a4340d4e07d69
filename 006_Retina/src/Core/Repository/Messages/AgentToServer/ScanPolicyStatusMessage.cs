/*
 * Builds a ScanPolicyStatus message whose fields describe one job: its name, instance and status,
 * plus its start and stop times when they are known.
 */
using System;
using Retina.Service.CoreManager.CentralPolicy.Messages;
using Retina.Core.Model;


namespace Retina.Core.Repository.Messages.AgentToServer
{
    public class ScanPolicyStatusMessage : Retina.Service.CoreManager.CentralPolicy.Messages.Message
    {
        /// <summary>
        /// The parameterless form sets only the type and leaves the field list empty.
        /// </summary>
        public ScanPolicyStatusMessage(): base()
        {
            _type = "ScanPolicyStatus";
        }

        public ScanPolicyStatusMessage(Job job)
            : base()
        {
            _type = "ScanPolicyStatus";

            _messageFields.Add(new SimpleMessageField("ScanPolicyName", job.JobName));
            // The ID field carries the job name, the same value as ScanPolicyName.
            _messageFields.Add(new SimpleMessageField("ScanPolicyID", job.JobName));
            _messageFields.Add(new SimpleMessageField("GroupID", job.JobInstance.ToString()));
            _messageFields.Add(new SimpleMessageField("Status", job.JobStatus.ToString()));

            // Times and dates are added only when set. Times use H:m without padding, so 14:05 is
            // sent as 14:5, and dates use M/d/yyyy.
            if (job.StartDateTime != null)
            {
                _messageFields.Add(new SimpleMessageField("runTime", ((DateTime)job.StartDateTime).ToString("H:m")));
                _messageFields.Add(new SimpleMessageField("runDate", ((DateTime)job.StartDateTime).ToString("M/d/yyyy")));
            }

            if (job.StopDateTime != null)
            {
                
                _messageFields.Add(new SimpleMessageField("finishTime", ((DateTime)job.StopDateTime).ToString("H:m")));
                _messageFields.Add(new SimpleMessageField("finishDate", ((DateTime)job.StopDateTime).ToString("M/d/yyyy")));
            }
 
        }
    }
}
