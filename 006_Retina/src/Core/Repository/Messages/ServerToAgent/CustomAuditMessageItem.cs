using System.Xml.Linq;
using Retina.Service.CoreManager.CentralPolicy.Messages;

namespace Retina.Core.Repository.Messages.ServerToAgent
{
    public class CustomAuditMessageItem : MessageItem
    { 
        public CustomAuditMessageItem(XElement itemElement) : base(itemElement)
        {
        }

        public virtual MessageProcessStatusCode Process()
        {
            return MessageProcessStatusCode.Success; 
        }
    }
}
