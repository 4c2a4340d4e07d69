using System.Globalization;
using System.Xml.Serialization;

namespace xccdf
{
    /// <summary>
    /// A score under a named scoring system, with its maximum.
    /// </summary>
    public class scoreType
    {
        protected string _system;
        protected decimal _maximum;
        protected decimal _score;

        [XmlAttribute("system", DataType = "string")]
        public string system
        {
            get
            {
                return this._system;
            }
            set
            {
                this._system = value;
            }
        }

        [XmlAttribute("maximum", DataType = "decimal")]
        public decimal maximum
        {
            get
            {
                return this._maximum;
            }
            set
            {
                this._maximum = value;
            }
        }

        [XmlText()]
        public string score
        {
            get
            {
                // Text form of the decimal, for example 87.5, written with the invariant culture's
                // formatting.
                return _score.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // decimal.Parse uses the invariant culture and throws on empty or non-numeric text.
                _score = decimal.Parse(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
