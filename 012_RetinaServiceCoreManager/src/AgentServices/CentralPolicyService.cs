/*
 * Answers the WCF Ping operation by sending one ping message to the central policy server and
 * checking that its reply loads as XML.
 */
using System;
using System.IO;
using Retina.Service.CoreManager.CentralPolicy.Messages;
using Retina.Service.CoreManager.CentralPolicy.Messages.AgentToServer;
using Retina.Core.Repository;
using Retina.Core.Model;
using System.Xml.Linq;
using Retina.Service.CoreManager.CentralPolicy;
using Retina.Service.CoreManager.PolicyServiceReference;

namespace Retina.Service.CoreManager.AgentServices
{
    public class CentralPolicyService : ICentralPolicyService
    {

        public bool Ping()
        {
            bool result = false;
            var cpMessages = new CPMessages();
            var pingMessage = new PingMessage();
            cpMessages.Messages.Add(pingMessage);

            var rService = new RetinaPolicyClient();

            // XDocument.Load either returns a document or throws, so Ping returns true or lets the
            // send or parse exception reach the caller.
            XDocument user = loadResponse(rService.ProcessAgentData(cpMessages.ToXElement()));
            if (user != null) result = true;
            return result;
        }

        /// <summary>
        /// Reads the whole reply stream into an XDocument; the catch rethrows unchanged.
        /// </summary>
        XDocument loadResponse(Stream stream)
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

    }

}
