/*
 * Extends the file-search options with three boolean flags, ignore_case, multiline and singleline,
 * serialized as XML attributes in the same namespace as the base class. Construction runs the base
 * constructor first. An instance therefore starts with the base traversal defaults plus false,
 * true and false for these flags. Each of those matches its DefaultValue attribute, so unchanged
 * flags are left out of the XML.
 */
using System;

using global::Common.Target;

using Oval5.Items;
using System.ComponentModel;

namespace Oval5.Behaviors.FileBehaviors
{
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    public  class Textfilecontent54Behaviors : FileBehaviors
    {
        private bool ignore_caseField;

        private bool multilineField;

        private bool singlelineField;

        #region properties
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ignore_case
        {
            get
            {
                return this.ignore_caseField;
            }
            set
            {
                this.ignore_caseField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(true)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool multiline
        {
            get
            {
                return this.multilineField;
            }
            set
            {
                this.multilineField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool singleline
        {
            get
            {
                return this.singlelineField;
            }
            set
            {
                this.singlelineField = value;
            }
        }
        #endregion

        public Textfilecontent54Behaviors()
            : base()
        {
            // Keep these in step with the DefaultValue attributes; multiline is the only flag that
            // starts true, so it is written only when set to false.
            this.ignore_caseField = false;
            this.multilineField = true;
            this.singlelineField = false;
        }//Textfilecontent54Behaviors
    }//Textfilecontent54Behaviors
}
