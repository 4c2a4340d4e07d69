/*
 * WCF contract whose one operation, Ping, CentralPolicyService implements.
 */
using System.ServiceModel;

namespace Retina.Service.CoreManager.AgentServices
{
    [ServiceContract]
    public interface ICentralPolicyService
    {
        [OperationContract]
        bool Ping();
    }
}
