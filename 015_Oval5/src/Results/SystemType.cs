/*
 * Groups the per-system parts of a results document: definition results, test results and the
 * collected system characteristics, each mapped to an element in its own XML namespace.
 */
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.Results
{
    public class SystemType
    {
        /// <summary>
        /// Tests is not created here and stays null until assigned; XmlSerializer then leaves out
        /// the tests element.
        /// </summary>
        public SystemType()
        {
            this.Definitions = new RES_DefinitionsType();
            this.SystemCharacteristics = new Oval5.sc.oval_system_characteristicsType();
        }

        [XmlElement("definitions", typeof(RES_DefinitionsType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
        public RES_DefinitionsType Definitions { get; set; }

        [XmlElement("tests", typeof(RES_TestsType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
        public RES_TestsType Tests { get; set; }

        [XmlElement("oval_system_characteristics", typeof(Oval5.sc.oval_system_characteristicsType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public Oval5.sc.oval_system_characteristicsType SystemCharacteristics { get; set; }
    }
}
