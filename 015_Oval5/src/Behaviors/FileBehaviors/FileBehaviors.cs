/*
 * Holds the file-search options that an object definition can carry as XML attributes: a maximum
 * depth, what to recurse through, the recursion direction and which file systems to cover. The
 * constructor gives every field the same value its DefaultValue attribute names. As a result, an
 * element without these attributes deserializes to those defaults, and XmlSerializer leaves out
 * any attribute still equal to its default when writing. The XmlInclude attribute lets the
 * serializer read and write Textfilecontent54Behaviors wherever FileBehaviors is declared.
 */
using System;

using global::Common.Target;

using Oval5.Items;
using System.ComponentModel;

namespace Oval5.Behaviors.FileBehaviors
{
    [Serializable()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Textfilecontent54Behaviors))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    public class FileBehaviors
    {
        /// <summary>
        /// Kept as a string but serialized with the XML integer data type; "-1" is both the
        /// constructor value and the declared default.
        /// </summary>
        private string max_depthField;

        private FileBehaviorsRecurse recurseField;

        private FileBehaviorsRecurse_direction recurse_directionField;

        private FileBehaviorsRecurse_file_system recurse_file_systemField;

        #region properties
        [System.ComponentModel.DefaultValueAttribute("-1")]
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string max_depth
        {
            get
            {
                return this.max_depthField;
            }
            set
            {
                this.max_depthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(FileBehaviorsRecurse.symlinksanddirectories)]
        public FileBehaviorsRecurse recurse
        {
            get
            {
                return this.recurseField;
            }
            set
            {
                this.recurseField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(FileBehaviorsRecurse_direction.none)]
        public FileBehaviorsRecurse_direction recurse_direction
        {
            get
            {
                return this.recurse_directionField;
            }
            set
            {
                this.recurse_directionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(FileBehaviorsRecurse_file_system.all)]
        public FileBehaviorsRecurse_file_system recurse_file_system
        {
            get
            {
                return this.recurse_file_systemField;
            }
            set
            {
                this.recurse_file_systemField = value;
            }
        }
        #endregion

        public FileBehaviors()
        {
            // These four assignments must stay equal to the DefaultValue attributes above. If one
            // differed, an untouched value would still be written out, and a missing attribute
            // would read back as the constructor value rather than the declared default.
            this.max_depthField = "-1";
            this.recurseField = FileBehaviorsRecurse.symlinksanddirectories;
            this.recurse_directionField = Oval5.Behaviors.FileBehaviors.FileBehaviorsRecurse_direction.none;
            this.recurse_file_systemField = FileBehaviorsRecurse_file_system.all;
        }//FileBehaviors

    }// FileBehaviors
}
