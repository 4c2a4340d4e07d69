using System;
using System.Xml.Serialization;

namespace Oval5.Behaviors.FileBehaviors
{
    /// <summary>
    /// Which kind of file system item the recursion goes through (independent FileBehaviors).
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    public enum FileBehaviorsRecurse
    {
        directories,

        symlinks,

        [XmlEnum("symlinks and directories")]
        symlinksanddirectories,
    }

    /// <summary>
    /// Direction of the recursion from the path (independent FileBehaviors).
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    public enum FileBehaviorsRecurse_direction
    {
        none,

        up,

        down,
    }

    /// <summary>
    /// Which file systems the recursion may enter (independent FileBehaviors).
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    public enum FileBehaviorsRecurse_file_system
    {
        all,

        local,

        defined,
    }
}
