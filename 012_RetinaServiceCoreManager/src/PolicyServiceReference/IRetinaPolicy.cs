namespace Retina.Service.CoreManager.PolicyServiceReference {
    
    /// <summary>
    /// The central policy server's contract: the agent posts its messages, the reply is an XML
    /// document with the server's messages and items.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PolicyServiceReference.IRetinaPolicy")]
    public interface IRetinaPolicy {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRetinaPolicy/ProcessAgentData", ReplyAction="http://tempuri.org/IRetinaPolicy/ProcessAgentDataResponse")]
        System.IO.Stream ProcessAgentData(System.Xml.Linq.XElement agentMessage);
    }
}
