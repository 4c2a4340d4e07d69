/*
 * One item of a message, holding an id, a type, a name and a list of raw XML data elements. It is
 * built empty for sending or from a received item element. It serializes back to an item element
 * with id and type as attributes, the name as a child, and the data elements after that. Process
 * is the hook subclasses use to act on received items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Retina.Core.Repository;


namespace Retina.Service.CoreManager.CentralPolicy.Messages
{
    public class MessageItem
    {
        protected string _id;        
        protected List<XElement> _itemData;
        protected string _name;     
        /// <summary>
        /// Starts empty, so ToXElement writes no type attribute unless one is set.
        /// </summary>
        protected string _type = "";


        public MessageItem()
        {
            _itemData = new List<XElement>();
        }

        public MessageItem(XElement itemElement)
        {
            _itemData = new List<XElement>();
            _id = itemElement.Attribute("id") == null ? "" : itemElement.Attribute("id").Value;
            _type = itemElement.Attribute("type") == null ? "" : itemElement.Attribute("type").Value;
            _name = itemElement.Element("name") == null ? "" : itemElement.Element("name").Value;

            // The whole received element is kept as data, so ToXElement nests it inside a new item
            // element.
            _itemData.Add(itemElement);
        }


        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<XElement> ItemData
        {
            get { return _itemData; }
            set { _itemData = value; }
        }

        public XElement AddDataElement(string data)
        {
            // Throws if data is not a single well-formed element.
            XElement e = XElement.Parse(data);
            _itemData.Add(e);
            return e;
        }

        public XElement ToXElement()
         {
             XElement itemElement = new XElement("item");

             if (!String.IsNullOrEmpty(_id))
             {
                 itemElement.Add(new XAttribute("id", _id));
             }
             if (!String.IsNullOrEmpty(_type))
             {
                 itemElement.Add(new XAttribute("type", _type));
             }
             if (!String.IsNullOrEmpty(_name))
             {
                 itemElement.Add(new XElement("name", _name));
             }
             if (_itemData.Count > 0)
             {    
                 foreach (XElement e in _itemData)
                 {
                     itemElement.Add(e);
                 }
                 
             }
             return itemElement;
         }

        /// <summary>
        /// Resets id, type and name from the XML, using explicit casts that give null for absent
        /// nodes, and leaves ItemData untouched.
        /// </summary>
        public void Parse(string xml)
        {
            XElement itemElement = XElement.Parse(xml);
            _id = (string)itemElement.Attribute("id");
            _type = (string)itemElement.Attribute("type");
           _name = (string)itemElement.Element("name");            
        }

        /// <summary>
        /// The base version reports Success without doing anything.
        /// </summary>
        public virtual MessageProcessStatusCode Process()
        {
            return MessageProcessStatusCode.Success;
        }
    }
}
