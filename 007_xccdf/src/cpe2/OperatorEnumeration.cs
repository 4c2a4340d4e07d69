namespace xccdf.cpe2 {


    /// <summary>
    /// A logical operator is used primarily for the construction of
    /// complex logical statements in which one or more of the operands
    /// can be a complex logical statement.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://cpe.mitre.org/language/2.0")]
    public enum OperatorEnumeration {

        /// <summary>
        /// XmlSerializer reads and writes these names as text, so renaming breaks existing
        /// documents.
        /// </summary>
        AND,

        OR,
    }
}
