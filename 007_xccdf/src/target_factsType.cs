namespace xccdf
{
    using System.Collections.Generic;

    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the target-facts type.
    
    public class target_factsType
    {
        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        private System.Collections.Generic.List<factsType> _fact = new System.Collections.Generic.List<factsType>();
        /// <summary>
        /// Repeated fact elements collect here in document order. With none, the list stays empty
        /// rather than null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("fact", typeof(factsType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<factsType> fact
        {
            get { return _fact; }
            set { this._fact = value; }
        }

        // End class declarations

        #endregion
    }
}
