/*
 * Accepts an options item: the base constructor takes the element, and Process does no further
 * work and always reports Success.
 */
using System.Xml.Linq;
using Retina.Service.CoreManager.CentralPolicy.Messages;

namespace Retina.Core.Repository.Messages.ServerToAgent
{
    public class OptionMessageItem : MessageItem
    {
        public OptionMessageItem(XElement itemElement) : base(itemElement)
        {
        }

        public override MessageProcessStatusCode Process()
        {
           return MessageProcessStatusCode.Success; 
        }
    }
}
