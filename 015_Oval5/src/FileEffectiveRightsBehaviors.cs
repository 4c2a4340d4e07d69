/*
 * Holds four behavior settings, each written and read as an XML attribute, with defaults set by
 * the constructor to the same values the DefaultValue attributes declare. XmlSerializer leaves an
 * attribute out of its output when the property equals its declared default, so an unchanged
 * instance writes none of them.
 */
using System.Xml.Serialization;

namespace Oval5 {
	public class FileEffectiveRightsBehaviors{
        private string max_depthField;
        
        private FileEffectiveRightsBehaviorsRecurse_direction recurse_directionField;
        
        private bool include_groupField;

        /// <summary>
        /// This field is not set in the constructor, because the bool default of false already
        /// matches DefaultValue(false).
        /// </summary>
        private bool resolve_groupField;

		public FileEffectiveRightsBehaviors() {
            // DefaultValue only tells the serializer what to leave out and assigns nothing. These
            // assignments are what give a new instance -1, none and true, so they must change
            // together with the attributes.
            this.max_depthField = "-1";
            this.recurse_directionField = FileEffectiveRightsBehaviorsRecurse_direction.none;
            this.include_groupField = true;
		}
	
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute("-1")]
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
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
        [System.ComponentModel.DefaultValueAttribute(FileEffectiveRightsBehaviorsRecurse_direction.none)]
        public FileEffectiveRightsBehaviorsRecurse_direction recurse_direction {
            get {
                return this.recurse_directionField;
            }
            set {
                this.recurse_directionField = value;
            }
        }

        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(true)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool include_group {
            get {
                return this.include_groupField;
            }
            set {
                this.include_groupField = value;
            }
        }

        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
