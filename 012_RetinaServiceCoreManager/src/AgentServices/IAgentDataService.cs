/*
 * WCF contract that AgentDataService implements, exposing the single operation DoWork.
 */
using System.ServiceModel;

namespace Retina.Service.CoreManager.AgentServices
{
    [ServiceContract]
    public interface IAgentDataService
    {
        [OperationContract]
        void DoWork();
    }
}
