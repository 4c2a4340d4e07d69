namespace Oval5.specifics.unix.common.behaviors {
    #region usings
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    #endregion
    /// <summary>
    /// <para>The FileBehaviorsRecurse enumeration specifies which type of file system item
    /// should be searched during the recursion process.</para>
    /// <para>http://oval.mitre.org/language/version5.7/documentation/unix-definitions-schema.html#FileBehaviorsRecurse</para>
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [Serializable()]
    public enum FileBehaviorsRecurse
    {
        /// <summary>
        /// Members without XmlEnum are read and written under their own name, so renaming one
        /// changes the accepted XML value.
        /// </summary>
        none,

        files,

        directories,

        /// <summary>
        /// The XML text contains spaces, and only this string has to match the schema.
        /// </summary>
        [XmlEnum("files and directories")]
        filesanddirectories,

        symlinks,

        [XmlEnum("symlinks and directories")]
        symlinksanddirectories,
    }
}
