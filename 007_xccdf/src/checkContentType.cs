namespace xccdf
{
    using System.Collections.Generic;

    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the checkContent type.
    
    public class checkContentType
    {
        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        private System.Collections.Generic.List<System.Xml.XmlElement> _any = new System.Collections.Generic.List<System.Xml.XmlElement>();
        /// <summary>
        /// XmlAnyElement collects every child element not matched by another member and keeps it as
        /// raw XML. The list starts empty, not null.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElement]
        public System.Collections.Generic.List<System.Xml.XmlElement> any
        {
            get { return _any; }
            set { this._any = value; }
        }

        // End class declarations

        #endregion
    }
}
