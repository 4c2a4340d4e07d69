/*
 * Root of the system characteristics document, holding generator details, system info, collected
 * objects and system data for XML serialization. Collected objects live in a dictionary keyed by
 * string. The collected_objects property presents them to XmlSerializer as a list, while
 * CollectedObjects is hidden from XML.
 */
using System;
using System.Collections.Generic;

namespace Oval5.sc
{
    using Oval5.Items;

    public class oval_system_characteristicsType
    {
        private GeneratorType _generator;
        private Oval5.sc.sc_sytem_infoType _system_info;
        private Dictionary<string, sc_collected_object> _collectedObjects = new Dictionary<string, sc_collected_object>();

        /// <summary>
        /// Fills a generator stamped with the local time at construction and a new system info, so
        /// both elements exist without further setup.
        /// </summary>
        public oval_system_characteristicsType()
        {
            this.generator = new GeneratorType();
            this.generator.product_name = "Retina Oval";
            this.generator.schema_version = 5.3M;
            this.generator.product_version = "1.0";
            this.generator.timestamp = System.DateTime.Now;

            this._system_info = new sc_sytem_infoType();
        }

        [System.Xml.Serialization.XmlElementAttribute("generator", typeof(GeneratorType), Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public GeneratorType generator
        {
            get
            {
                return this._generator;
            }
            set
            {
                this._generator = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("system_info", typeof(Oval5.sc.sc_sytem_infoType), Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public Oval5.sc.sc_sytem_infoType system_info
        {
            get
            {
                return this._system_info;
            }
            set
            {
                this._system_info = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(Oval5.sc.sc_collected_object), ElementName="object")]
        [System.Xml.Serialization.XmlArrayAttribute("collected_objects", Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public List<Oval5.sc.sc_collected_object> collected_objects
        {
            get
            {
                // Copies the dictionary's values into a new list sized to its count, so changing
                // the returned list leaves the dictionary untouched.
                List<sc_collected_object> l = new List<sc_collected_object>(this.CollectedObjects.Count);
                l.AddRange(this.CollectedObjects.Values);
                return l;
            }
            set
            {
                this.CollectedObjects.Clear();
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<string, Oval5.sc.sc_collected_object> CollectedObjects
        {
            get { return _collectedObjects; }
            // The setter is private, so callers change entries inside the dictionary rather than
            // replacing the dictionary itself.
            private set { _collectedObjects = value; }
        }

        /// <summary>
        /// The constructor does not set SystemData, so it stays null until assigned, and
        /// XmlSerializer then omits the system_data element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("system_data", typeof(system_dataType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public Oval5.sc.system_dataType SystemData { get; set; }
    }
}
