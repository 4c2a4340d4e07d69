/*
 * A message with a level attribute and text content, where the level is kept as an enum and
 * written as its string form.
 */
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.sc
{
    public class sc_messageType
    {
        /// <summary>
        /// Public for direct enum access in code; XmlIgnore keeps it from being written a second
        /// time next to the string level.
        /// </summary>
        [XmlIgnore]
        public OvalEnum.Level _level;
        protected string _text;

        [XmlAttribute]
        public string level
        {
            get { return (_level == OvalEnum.Level.NOT_SET ? null : StringEnum.GetStringValue(_level)); }
            set { _level = (OvalEnum.Level)StringEnum.Parse(typeof(OvalEnum.Level), value, true); }
        }

        [XmlText]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
