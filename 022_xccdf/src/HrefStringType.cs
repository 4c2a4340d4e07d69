/*
 * Maps an XML element whose href attribute and text content XmlSerializer reads into and writes
 * from two plain strings; testResultType uses it for its benchmark element.
 */
using System.Xml.Serialization;

namespace xccdf
{
    public class HrefStringType
    {
        protected string _href;
        protected string _text;

        [XmlAttribute("href", DataType = "string")]
        public string href
        {
            get
            {
                return this._href;
            }
            set
            {
                this._href = value;
            }
        }

        [XmlText()]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }
}
