/*
 * Engine status message whose Load fills a fixed list of fields from the AgentInformation
 * singleton, ending with the job and schedule XML fields; ToXElement then renders them.
 */
using System;
using Retina.Core.Repository;
using Retina.Core.Repository.Messages;


namespace Retina.Service.CoreManager.CentralPolicy.Messages
{
    public class EngineInfoMessage : Message
    {
        public EngineInfoMessage()
        {
            _type = "EngineInfo";
        }

        /// <summary>
        /// Must run before ToXElement for the message to have any fields. It appends on every call,
        /// so calling it twice duplicates each field.
        /// </summary>
        public override void Load()
        {
            //Workgroup

            _messageFields.Add(new SimpleMessageField("WorkGroup"
                , AgentInformation.GetAgentInformation().PelsaTroWorkgroup));

            // This field holds the literal text {0}, not a value read from AgentInformation.
            _messageFields.Add(new SimpleMessageField("IP"
                , "{0}"));            

            _messageFields.Add(new SimpleMessageField("AgentName"
                , AgentInformation.GetAgentInformation().AgentName));

            _messageFields.Add(new SimpleMessageField("ComputerName"
                , AgentInformation.GetAgentInformation().ComputerName));

            _messageFields.Add(new SimpleMessageField("DomainName",
                AgentInformation.GetAgentInformation().DomainName));

             // A null Version becomes an empty string through Convert.ToString.
             _messageFields.Add(new SimpleMessageField("RetinaVersion",
                Convert.ToString(AgentInformation.GetAgentInformation().Version)));

            _messageFields.Add(new SimpleMessageField("EngineStatus",
                AgentInformation.GetAgentInformation().EngineStatus.ToString()));

            // Heartbeat is the raw interval string from the config's centralpolicy section.
            _messageFields.Add(new SimpleMessageField("Heartbeat",
                AgentInformation.GetAgentInformation().HeartBeat));

            _messageFields.Add(new SimpleMessageField("TimeZone",
                AgentInformation.GetAgentInformation().LocalTimeZone));

            _messageFields.Add(new Retina.Service.CoreManager.CentralPolicy.Messages.AgentToServer.EngineInfo.SystemStatusField());

            _messageFields.Add(new Retina.Service.CoreManager.CentralPolicy.Messages.AgentToServer.EngineInfo.ScheduleStatusField());
        }
    }
}
