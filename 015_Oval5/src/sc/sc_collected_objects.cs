/*
 * Wraps the collected objects as a repeated object element, creating the backing list on first
 * use.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Oval5;

namespace Oval5.sc
{
    public class sc_collected_objects
    {
        private List<sc_collected_object> _objects;

        [XmlElement("object", typeof(sc_collected_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public sc_collected_object[] objects
        {
            get
            {
                if (_objects == null)
                    _objects = new List<sc_collected_object>();
                // Returns a copy, so changes made to the array are not kept.
                return _objects.ToArray();
            }
            set
            {
                // Assigning appends to the objects already held rather than replacing them; a null
                // value is ignored.
                if (value != null)
                {
                    if (_objects == null)
                        _objects = new List<sc_collected_object>();
                    _objects.AddRange(value);
                }
            }
        }
    }
}
