using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// behavioral specifications for a registry value inspection.
    /// </summary>
    public class behaviortype
    {
        /// <summary>
        /// Specifies whether or not to query for group information on the key. 
        /// Note that for certain combinations of attributes, the default recurse_direction changes to “down”, while the “resolve_group” flag is optional.
        /// Even in this case, operators applied to the values of the object may make the item flag finder_error if a group is not resolved. 
        /// </summary>
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "boolean", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public bool include_group;

        /// <summary>
        /// Specifies whether or not to follow registry links, specified in aggregate using the recurse_direction and max_depth attributes. 
        /// </summary>
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "boolean", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public bool resolve_group;

        /// <summary>
        /// Specifies the direction in which to follow registry links.
        /// The value "None" indicates that registry links should not be followed.
        /// The value "up" indicates that registry links should be followed up toward the root of the registry. 
        /// If used to enumerate registry sub-trees, this option will cause other registry keys to be returned other than the registry key specified by the object element. 
        /// The value "down" indicates that registry links should be followed down into the registry sub-trees. 
        /// If used to enumerate registry sub-trees that have registry links, this option can cause many more items to be returned than may be expected from the specified object. 
        /// </summary>
        private string _recurse_direction;

        /// <summary>
        /// Specifies the direction in which to follow registry links.
        /// The value "None" indicates that registry links should not be followed.
        /// The value "up" indicates that registry links should be followed up toward the root of the registry. 
        /// If used to enumerate registry sub-trees, this option will cause other registry keys to be returned other than the registry key specified by the object element. 
        /// The value "down" indicates that registry links should be followed down into the registry sub-trees. 
        /// If used to enumerate registry sub-trees that have registry links, this option can cause many more items to be returned than may be expected from the specified object. 
        /// </summary>
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "string", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public string recurse_direction
        {
            // Returns the text exactly as read. It is not checked against "none", "up" or "down",
            // so callers must do any comparison and decide on case.
            get
            {
                return this._recurse_direction;
            }
            // Any string is accepted, including null, which leaves the attribute out on output.
            set
            {
                this._recurse_direction = value;
            }
        }

        /// <summary>
        /// If the value of the recurse_direction attribute is not equal to “none”, then this attribute specifies the maximum depth in the registry that should be followed when collecting value information. 
        /// For example, a maximum depth of “1” specifies that only the name and value information of the registry key specified by the object entity should be collected. 
        /// If this attribute is not specified and if the recurse_direction attribute is not equal to “none”, then this attribute has an implied value of infinity or, in other words, to traverse the entire sub-tree. 
        /// </summary>
        private int _max_depth;

        /// <summary>
        /// If the value of the recurse_direction attribute is not equal to “none”, then this attribute specifies the maximum depth in the registry that should be followed when collecting value information. 
        /// For example, a maximum depth of “1” specifies that only the name and value information of the registry key specified by the object entity should be collected. 
        /// If this attribute is not specified and if the recurse_direction attribute is not equal to “none”, then this attribute has an implied value of infinity or, in other words, to traverse the entire sub-tree. 
        /// </summary>
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "int", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public int max_depth
        {
            // An int cannot record that the attribute was absent. A missing max_depth reads as 0
            // and cannot be told apart from an explicit 0. Any "infinite depth" meaning has to be
            // decided by the caller.
            get
            {
                return this._max_depth;
            }
            // The attribute is always written on serialization, as 0 if it was never set. The same
            // holds for include_group and resolve_group, which read as false when absent.
            set
            {
                this._max_depth = value;
            }
        }
    } 
}
