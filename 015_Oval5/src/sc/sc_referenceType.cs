/*
 * A reference with an id attribute and text content; the id property reads and writes the
 * _item_ref field, so the XML attribute is named id.
 */
using System.Xml.Serialization;

namespace Oval5.sc
{
    public class sc_referenceType
    {
        private string _item_ref;
        protected string _text;

        [XmlAttribute(DataType = "string")]
        public string id
        {
            get { return _item_ref; }
            set { _item_ref = value; }
        }
        [XmlText]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
