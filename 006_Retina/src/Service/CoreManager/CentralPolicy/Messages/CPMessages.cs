/*
 * Collects outgoing Message objects under one Messages XML element stamped with a source and a
 * version. The parameterless constructor takes the source from the shared agent's AgentName and
 * fixes the version at 1.0.0. ToXElement then appends each message's own element in list order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Retina.Core.Repository;

namespace Retina.Service.CoreManager.CentralPolicy.Messages
{
    public class CPMessages
    {
        private String _source;
        private String _version;
        private List<Message> _messages;

        public List<Message> Messages
        {
            get { return _messages; }
            set { _messages = value; }
        }

        public CPMessages()
        {
            _source = AgentInformation.GetAgentInformation().AgentName;
            _version = "1.0.0";
            _messages = new List<Message>();
        }

        public CPMessages(String source, String version)
        {
            _source = source;
            _version = version;
            _messages = new List<Message>();
        }

        public XElement ToXElement()
        {
            XElement messages = new XElement("Messages",
                new XAttribute("source", _source),
                new XAttribute("Version", _version)
                );

            // An empty list still yields a Messages element carrying both attributes.
            foreach (Message m in _messages)
            {
                messages.Add(m.ToXElement());
            }

            return messages;
        }
    }    
}
