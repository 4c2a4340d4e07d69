/*
 * Static helpers that talk to the central policy server through RetinaPolicyClient. Each call
 * wraps one message in a CPMessages envelope, serializes it with ToXElement, sends it through
 * ProcessAgentData and parses the reply stream as XML. SendEngineInfo discards the parsed reply.
 * GetLatestItems passes it to processReceivedData, which builds a Message from each matching
 * element and runs Process on every item.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Retina.Service.CoreManager.PolicyServiceReference;

namespace Retina.Service.CoreManager.CentralPolicy
{
    public class CentralPolicyManager
    {

        public static void SendEngineInfo()
        {
            var engineInfoMessage = new Messages.EngineInfoMessage();
            engineInfoMessage.Load();
            var agentMsg = new Messages.CPMessages();
            agentMsg.Messages.Add(engineInfoMessage);
            // send to server
            var cmDoc = agentMsg.ToXElement();
            var rService = new RetinaPolicyClient();

            var messageDoc = loadResponse(rService.ProcessAgentData(cmDoc));
        }

        public static void GetLatestItems()
        {
            var msg = new Retina.Service.CoreManager.CentralPolicy.Messages.AgentToServer.GetLatestItems();
            var cpMessages = new Messages.CPMessages();
            cpMessages.Messages.Add(msg);
            var cmDoc = cpMessages.ToXElement();

            var rService = new RetinaPolicyClient();
            var messageDoc = loadResponse(rService.ProcessAgentData(cmDoc));
            processReceivedData(messageDoc);
        }

        protected static XDocument loadResponse(Stream stream)
        {
            XDocument user = null;

            try
            {
                // Get the response.
                user = XDocument.Load(stream);
                return user;
            }
            catch (Exception)
            { throw; }
        }

        private static void processReceivedData(XDocument receivedData)
        {
            // On an XDocument, Elements returns only the root element, and only when it is named
            // Message. So each reply yields at most one message, and a root with any other name
            // processes nothing.
            var messageElements = receivedData.Elements("Message");
            foreach (var messageElement in messageElements)
            {
                var message = new Messages.Message(messageElement);
                foreach (var cpMessageItem in message.Items)
                {
                    cpMessageItem.Process();
                }
            }
        }
    }
}
