/*
 * Copies a LINQ to XML node into a new XmlDocument, returning it as an XmlElement or null.
 */
using System.Xml;
using System.Xml.Linq;

namespace Retina.Core.Utilities
{
    public class XMLHelper
    {
        public static XmlElement ToXmlElement(XNode xelement)
        {
            return new XmlDocument().ReadNode(xelement.CreateReader()) as XmlElement;
        } 
    }
}
