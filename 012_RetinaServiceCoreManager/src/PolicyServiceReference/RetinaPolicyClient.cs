namespace Retina.Service.CoreManager.PolicyServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RetinaPolicyClient : System.ServiceModel.ClientBase<Retina.Service.CoreManager.PolicyServiceReference.IRetinaPolicy>, Retina.Service.CoreManager.PolicyServiceReference.IRetinaPolicy {
        
        public RetinaPolicyClient() {
        }
        
        public RetinaPolicyClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RetinaPolicyClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RetinaPolicyClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RetinaPolicyClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.IO.Stream ProcessAgentData(System.Xml.Linq.XElement agentMessage) {
            return base.Channel.ProcessAgentData(agentMessage);
        }
    }
}
