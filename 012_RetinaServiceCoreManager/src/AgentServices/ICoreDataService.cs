/*
 * WCF contract for saving a job, deleting all jobs with a reason string, and finding one job by
 * string IDs.
 */
using System.ServiceModel;
using Retina.Core.Model;

namespace Retina.Service.CoreManager.AgentServices
{
    [ServiceContract]
    public interface ICoreDataService
    {
        [OperationContract]
        void SaveJob(Job job);

        [OperationContract]
        void DeleteAllJobs(string reason);

        [OperationContract]
        Job SearchJob(string jobID, string jobInstance);
    }
}
