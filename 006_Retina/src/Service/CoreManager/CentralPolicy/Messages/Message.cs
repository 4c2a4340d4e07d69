/*
 * Central-policy message with an id, a type, a list of fields and a list of items. It is built
 * either fresh for sending or from a received Message element. ToXElement renders the id and type
 * as attributes, then each field's Load output, then each item's XML. Subclasses set _type and add
 * fields in their constructors or in an overridden Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Retina.Core.Repository.Messages;

namespace Retina.Service.CoreManager.CentralPolicy.Messages
{
    public class Message
    {
        protected string _messageId;
        protected string _type;
        protected List<BaseMessageField> _messageFields;
        protected List<MessageItem> _messageItems;

        public List<BaseMessageField> Fields
        {
            get { return _messageFields; }
            set { _messageFields = value; }
        }

        public List<MessageItem> Items
        {
            get { return _messageItems; }
            set { _messageItems = value; }
        }

        public string MessageId
        {
            get { return _messageId; }
            set { _messageId = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public Message()
        {
            // The N format gives 32 hex digits without hyphens.
            _messageId = System.Guid.NewGuid().ToString("N");
            _messageFields = new List<BaseMessageField>();
            _messageItems = new List<MessageItem>();
        }

        public Message(XElement messageElement)
        {
            _messageFields = new List<BaseMessageField>();
            _messageItems = new List<MessageItem>();

            // Missing id or type attributes become empty strings, which ToXElement then leaves
            // out.
            _messageId = messageElement.Attribute("id") == null ? "" : messageElement.Attribute("id").Value;
            _type = messageElement.Attribute("type") == null ? "" : messageElement.Attribute("type").Value;

            foreach (XElement msgElem in messageElement.Elements("item"))
            {
                // Only item child elements are read, each turned into a MessageItem by the
                // factory; fields are not parsed.
                _messageItems.Add(MessageItemFactory.GetMessageItem(msgElem));
            }            
        }

        public XElement ToXElement()
        {
            XElement message = new XElement("Message");

            // An empty id or type produces no attribute rather than an empty one.
            if (!(String.IsNullOrEmpty(_messageId)))
            {
                message.Add(new XAttribute("id", _messageId));
            }
            if (!(String.IsNullOrEmpty(_type)))
            {
                message.Add(new XAttribute("type",_type));
            }

            if (_messageFields != null)
            {
                foreach (BaseMessageField fld in _messageFields)
                {
                    // Load runs here, so serializing the same message twice adds each field's
                    // children twice.
                    message.Add(fld.Load());
                }
            }

            if (_messageItems != null)
            {
                foreach (MessageItem item in _messageItems)
                {
                    message.Add(item.ToXElement());
                }
            }

            return message;
        }

        /// <summary>
        /// The base version does nothing; EngineInfoMessage overrides it to add its fields.
        /// </summary>
        public virtual void Load()
        {
            //must override this to load from a message
        }
    }
}
