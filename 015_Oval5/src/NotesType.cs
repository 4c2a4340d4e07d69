using System.Collections.Generic;
using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// Notes attached to an OVAL element. The getter returns a copy, and the setter appends while
    /// ignoring null.
    /// </summary>
    public class NotesType
    {
        /// <summary>
        /// Contains a description of the element that would not otherwise fit into another group 
        /// </summary>
        private List<string> _note;
        /// <summary>
        /// Contains a description of the element that would not otherwise fit into another group 
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("note", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public string[] note
        {
            get
            {
                if (_note == null)
                    _note = new List<string>();

                return _note.ToArray();
            }
            set
            {
                if (value != null)
                {
                    if (_note == null)
                        _note = new List<string>();

                    _note.AddRange(value); 
                }
            }
        }
    }
}
