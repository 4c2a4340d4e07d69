using System;
using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// Direction of the recursion for the fileeffectiverights behaviors.
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public enum FileEffectiveRightsBehaviorsRecurse_direction
    {
        none,

        up,

        down,
    }

    /// <summary>
    /// Direction of the recursion for the fileeffectiverights53 behaviors.
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public enum FileEffectiveRights53BehaviorsRecurse_direction
    {
        none,

        up,

        down,
    }

    /// <summary>
    /// Behaviors of the regkeyeffectiverights object.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class RegkeyEffectiveRightsBehaviors
    {
        public RegkeyEffectiveRightsBehaviors()
        {
            this.include_group = true;
        }

        [System.ComponentModel.DefaultValueAttribute(true)]
        [XmlAttribute()]
        public bool include_group { get; set; }

        [System.ComponentModel.DefaultValueAttribute(false)]
        [XmlAttribute()]
        public bool resolve_group { get; set; }
    }

    /// <summary>
    /// Behaviors of the regkeyeffectiverights53 object.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class RegkeyEffectiveRights53Behaviors : RegkeyEffectiveRightsBehaviors
    {
    }
}
