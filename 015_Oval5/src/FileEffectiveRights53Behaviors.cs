/*
 * Holds the behavior attributes of a file effective rights object for XML serialization: a maximum
 * depth, a recursion direction, and two flags for how user groups are handled. Each property is a
 * plain get/set over a private field and maps to one XML attribute.
 */
namespace Oval5 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public class FileEffectiveRights53Behaviors {
        
        /// <summary>
        /// Kept as a string because the attribute is typed xs:integer, which XmlSerializer binds to
        /// string; "-1" is its default.
        /// </summary>
        private string max_depthField;
        
        private FileEffectiveRights53BehaviorsRecurse_direction recurse_directionField;
        
        private bool include_groupField;
        
        private bool resolve_groupField;
        
        /// <summary>
        /// Sets the fields to the values named in the DefaultValue attributes, because
        /// XmlSerializer omits an attribute equal to its default and leaves the field untouched
        /// when the attribute is absent; resolve_group already gets false as the bool default.
        /// </summary>
        public FileEffectiveRights53Behaviors() {
            this.max_depthField = "-1";
            this.recurse_directionField = FileEffectiveRights53BehaviorsRecurse_direction.none;
            this.include_groupField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string max_depth {
            get {
                return this.max_depthField;
            }
            set {
                this.max_depthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(FileEffectiveRights53BehaviorsRecurse_direction.none)]
        public FileEffectiveRights53BehaviorsRecurse_direction recurse_direction {
            get {
                return this.recurse_directionField;
            }
            set {
                this.recurse_directionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool include_group {
            get {
                return this.include_groupField;
            }
            set {
                this.include_groupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool resolve_group {
            get {
                return this.resolve_groupField;
            }
            set {
                this.resolve_groupField = value;
            }
        }
    }
}
