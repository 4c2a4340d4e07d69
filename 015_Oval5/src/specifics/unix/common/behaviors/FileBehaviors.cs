namespace Oval5.specifics.unix.common.behaviors {
    #region usings
    using System;
    using System.Xml.Serialization;
    #endregion
    /// <summary>
    /// <para>The FileBehaviors type of the unix file object: how deep and through which items
    /// the search recurses.</para>
    /// </summary>
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [Serializable()]
    public class FileBehaviors
    {
        public FileBehaviors()
        {
            this.max_depth = "-1";
            this.recurse = FileBehaviorsRecurse.symlinksanddirectories;
        }

        [System.ComponentModel.DefaultValueAttribute("-1")]
        [XmlAttribute(DataType = "integer")]
        public string max_depth { get; set; }

        [System.ComponentModel.DefaultValueAttribute(FileBehaviorsRecurse.symlinksanddirectories)]
        [XmlAttribute()]
        public FileBehaviorsRecurse recurse { get; set; }
    }
}
