/*
 * Holds one partition entry as collected from a Linux system, serialized in the
 * system-characteristics namespace and matched by partition_state.Compare. Properties are plain
 * get/set over private fields; only mount_options starts with a value, an empty list, and it may
 * hold several entries.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using Oval5;
using Oval5.Items;

[Serializable]
[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux", IsNullable = false)]
public class partition_item : ItemEntity {

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor to create the item before filling
    /// its properties.
    /// </summary>
    public partition_item() { }
    public partition_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
    : base(id, value, datatype, isObjectEntity, status) { }
    
    private EntityItemStringType mount_pointField;

    private EntityItemStringType deviceField;

    private EntityItemStringType uuidField;

    private EntityItemFileSystemTypeType fs_typeField;

    /// <summary>
    /// Starting as an empty list lets partition_state loop over it without a null check, and an
    /// item with no options then passes any mount_options condition.
    /// </summary>
    private List<EntityItemStringType> mount_optionsField = new List<EntityItemStringType>();

    private EntityItemIntType total_spaceField;

    private EntityItemIntType space_usedField;

    private EntityItemIntType space_leftField;

    public EntityItemStringType mount_point {
        get { return this.mount_pointField; }
        set { this.mount_pointField = value; }
    }

    public EntityItemStringType device {
        get { return this.deviceField; }
        set { this.deviceField = value; }
    }

    public EntityItemStringType uuid {
        get { return this.uuidField; }
        set { this.uuidField = value; }
    }

    public EntityItemFileSystemTypeType fs_type {
        get { return this.fs_typeField; }
        set { this.fs_typeField = value; }
    }

    /// <summary>
    /// XmlElement on the list makes each option its own repeated mount_options element, with no
    /// wrapping array element around them.
    /// </summary>
    [XmlElement("mount_options")]
    public List<EntityItemStringType> mount_options {
        get { return this.mount_optionsField; }
        set { this.mount_optionsField = value; }
    }

    public EntityItemIntType total_space {
        get { return this.total_spaceField; }
        set { this.total_spaceField = value; }
    }

    public EntityItemIntType space_used {
        get { return this.space_usedField; }
        set { this.space_usedField = value; }
    }

    public EntityItemIntType space_left {
        get { return this.space_leftField; }
        set { this.space_leftField = value; }
    }
}
