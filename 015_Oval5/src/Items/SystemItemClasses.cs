/*
 * Defines the string-valued OVAL system-characteristics entity types that item classes use for
 * their fields. Nearly every class adds nothing to EntityItemStringType or EntityItemBaseType.
 * Each exists only so that XmlSerializer gives the value its own XML type name in the right schema
 * namespace, which is either the core one or one with a platform suffix such as unix, windows,
 * linux, solaris or independent. Constructors just forward to the base type. A few classes also
 * hold string constants listing the expected values, but no constructor or property checks a value
 * against them.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5.Items
{
  /// <summary>
  /// Adds no members of its own. Its effect is to give a string entity its own XML type name under
  /// the unix namespace, and both constructors forward the value unchanged to EntityItemStringType.
  /// </summary>
  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
  public class EntityItemEndpointType : Oval5.Items.EntityItemStringType
  {
    public EntityItemEndpointType() : base() { }
    public EntityItemEndpointType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
  public class EntityItemWaitStatusType : Oval5.Items.EntityItemStringType
  {
    public EntityItemWaitStatusType() : base() { }
    public EntityItemWaitStatusType(string value) : base(value) { }
  }

  /// <summary>
  /// Unlike most of its neighbours, this type sits in the core namespace with no platform suffix,
  /// so its XML type name is not qualified by a platform.
  /// </summary>
  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
  public class EntityItemIPAddressStringType : Oval5.Items.EntityItemStringType
  {
    public EntityItemIPAddressStringType() : base() { }
    public EntityItemIPAddressStringType(string value) : base(value) {}
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemRegistryTypeType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// Only the parameterless constructor exists, which is the one XmlSerializer requires; code
    /// that builds this entity by hand cannot pass a value through a constructor here.
    /// </summary>
    public EntityItemRegistryTypeType() : base() { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemRegistryHiveType : Oval5.Items.EntityItemStringType
  {
    public EntityItemRegistryHiveType() : base() {}
    public EntityItemRegistryHiveType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemProtocolType : Oval5.Items.EntityItemStringType
  {
    public EntityItemProtocolType() : base() {}
		public EntityItemProtocolType(string value) : base(value) {}
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemNamingContextType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// As with EntityItemRegistryTypeType, there is no value-taking constructor, so instances start
    /// empty.
    /// </summary>
    public EntityItemNamingContextType() : base() { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemInterfaceTypeType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// Parameterless constructor only; the serializer creates it and fills it from the XML.
    /// </summary>
    public EntityItemInterfaceTypeType() : base() { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemFileTypeType : Oval5.Items.EntityItemStringType
  {
    public EntityItemFileTypeType() : base() { }
    public EntityItemFileTypeType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemAuditType : Oval5.Items.EntityItemStringType
  {
    public EntityItemAuditType() : base() { }
		public EntityItemAuditType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemAdstypeType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// Parameterless constructor only, like the other value-less entity types in this file.
    /// </summary>
    public EntityItemAdstypeType() : base() { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemAddrTypeType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// Parameterless constructor only; a value cannot be supplied at construction.
    /// </summary>
    public EntityItemAddrTypeType() : base() { }
  }

  /// <summary>
  /// Placed in the independent namespace rather than a platform one, so it is written under that
  /// namespace wherever the item using it appears.
  /// </summary>
  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
  public class EntityItemVariableRefType : Oval5.Items.EntityItemStringType
  {
    public EntityItemVariableRefType() : base() { }
    public EntityItemVariableRefType(string value) : base(value) { }
  }

  /// <summary>
  /// Derives from EntityItemBaseType rather than EntityItemStringType, so it does not pick up
  /// anything the string entity adds; its string constructor goes straight to the base type.
  /// </summary>
  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
  public class EntityItemAnySimpleType : Oval5.Items.EntityItemBaseType
  {
    public EntityItemAnySimpleType() : base() { }
    public EntityItemAnySimpleType(string value) : base(value) {}
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemServiceTypeType : Oval5.Items.EntityItemStringType
  {
    public EntityItemServiceTypeType() : base() { }
		public EntityItemServiceTypeType(string value) : base(value) {}
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemServiceStartTypeType : Oval5.Items.EntityItemStringType
  {
    public EntityItemServiceStartTypeType() : base() { }
    public EntityItemServiceStartTypeType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemServiceCurrentStateType : Oval5.Items.EntityItemStringType
  {
    public EntityItemServiceCurrentStateType() : base() { }
    public EntityItemServiceCurrentStateType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
  public class EntityItemServiceControlsAcceptedType : Oval5.Items.EntityItemStringType
  {
    public EntityItemServiceControlsAcceptedType() : base() { }
    public EntityItemServiceControlsAcceptedType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
  public class EntityItemEncryptMethodType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// These constants are plain strings for callers to compare against or pass in. Nothing in the
    /// class limits the value to this set.
    /// </summary>
    public const string Blowfish = "Blowfish";
    public const string BSDi = "BSDi";
    public const string DES = "DES";
    public const string MD5 = "MD5";
    /// <summary>
    /// The constant name has no hyphen but its value does, so compare against the constant itself
    /// rather than rebuilding the text from the name: SHA256 holds "SHA-256".
    /// </summary>
    public const string SHA256 = "SHA-256";
    public const string SHA512 = "SHA-512";
    /// <summary>
    /// The value holds a space ("Sun MD5") that the identifier cannot hold, which is another reason
    /// to use the constant rather than a literal.
    /// </summary>
    public const string SunMD5 = "Sun MD5";

    /// <summary>
    /// Both constructors accept any string, including values outside the constants above or null,
    /// and pass it through unchanged.
    /// </summary>
    public EntityItemEncryptMethodType() : base() { }
    public EntityItemEncryptMethodType(string value) : base(value) {}
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
  public class EntityItemInterfaceType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// The constant values are identical to their names. As with the other constant sets here, they
    /// are offered for convenience and are not enforced.
    /// </summary>
    public const string ARPHRD_ETHER = "ARPHRD_ETHER";
    public const string ARPHRD_FDDI = "ARPHRD_FDDI";
    public const string ARPHRD_LOOPBACK = "ARPHRD_LOOPBACK";
    public const string ARPHRD_VOID = "ARPHRD_VOID";
    public const string ARPHRD_PPP = "ARPHRD_PPP";
    public const string ARPHRD_SLIP = "ARPHRD_SLIP";
    public const string ARPHRD_PRONET = "ARPHRD_PRONET";


    /// <summary>
    /// A value from the constants above, or any other string, can be passed straight to the base
    /// type.
    /// </summary>
    public EntityItemInterfaceType() : base() { }
    public EntityItemInterfaceType(string value) : base(value) {}
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
  public class EntityItemXinetdTypeStatusType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// Expected values for this entity. Each constant's value equals its name, and the constructors
    /// do not check against them.
    /// </summary>
    public const string INTERNAL = "INTERNAL";
    public const string RPC = "RPC";
    public const string UNLISTED = "UNLISTED";
    public const string TCPMUX = "TCPMUX";
    public const string TCPMUXPLUS = "TCPMUXPLUS";

    public EntityItemXinetdTypeStatusType() : base() { }
    public EntityItemXinetdTypeStatusType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
  public class EntityItemEVRStringType : Oval5.Items.EntityItemStringType
  {
    public EntityItemEVRStringType() : base() { }
    public EntityItemEVRStringType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
  public class EntityItemFileSystemTypeType : Oval5.Items.EntityItemStringType
  {
    public EntityItemFileSystemTypeType() : base() { }
    public EntityItemFileSystemTypeType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
  public class EntityItemCapabilityType : Oval5.Items.EntityItemStringType
  {
    public EntityItemCapabilityType() : base() { }
    public EntityItemCapabilityType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
  public class EntityItemHashTypeType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// Parameterless constructor only, in the independent namespace.
    /// </summary>
    public EntityItemHashTypeType() : base() { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
  public class EntityItemRpmVerifyResultType : Oval5.Items.EntityItemStringType
  {
    /// <summary>
    /// Parameterless constructor only, in the linux namespace.
    /// </summary>
    public EntityItemRpmVerifyResultType() : base() { }
  }

  /// <summary>
  /// Like EntityItemAnySimpleType, this type derives from EntityItemBaseType rather than the string
  /// entity. It sits in the core namespace.
  /// </summary>
  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
  public class EntityItemIPAddressType : Oval5.Items.EntityItemBaseType
  {
    public EntityItemIPAddressType() : base() { }
    public EntityItemIPAddressType(string value)
      : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
  public class EntityItemRoutingTableFlagsType : Oval5.Items.EntityItemStringType
  {
    public EntityItemRoutingTableFlagsType() : base() { }
    public EntityItemRoutingTableFlagsType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
  public class EntityItemGconfTypeType : Oval5.Items.EntityItemStringType
  {
    public EntityItemGconfTypeType() : base() { }
    public EntityItemGconfTypeType(string value) : base(value) { }
  }

  /// <summary>
  /// The next three types share the solaris namespace, so their XML type names are qualified by it
  /// even where similar names exist elsewhere.
  /// </summary>
  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
  public class EntityItemSmfServiceStateType : Oval5.Items.EntityItemStringType
  {
    public EntityItemSmfServiceStateType() : base() { }
    public EntityItemSmfServiceStateType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
  public class EntityItemSmfProtocolType : Oval5.Items.EntityItemStringType
  {
    public EntityItemSmfProtocolType() : base() { }
    public EntityItemSmfProtocolType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
  public class EntityItemPermissionCompareType : Oval5.Items.EntityItemStringType
  {
    public EntityItemPermissionCompareType() : base() { }
    public EntityItemPermissionCompareType(string value) : base(value) { }
  }

  /// <summary>
  /// Placed in the ios namespace.
  /// </summary>
  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios")]
  public class EntityItemIOSVersionType : Oval5.Items.EntityItemStringType
  {
    public EntityItemIOSVersionType() : base() { }
    public EntityItemIOSVersionType(string value) : base(value) { }
  }

  /// <summary>
  /// Despite its general name, this version entity is bound to the pix namespace. Serialized output
  /// will carry that namespace wherever the type is used.
  /// </summary>
  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#pix")]
  public class EntityItemVersionType : Oval5.Items.EntityItemStringType
  {
    public EntityItemVersionType() : base() { }
    public EntityItemVersionType(string value) : base(value) { }
  }

  /// <summary>
  /// The last two types belong to the esx namespace.
  /// </summary>
  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx")]
  public class EntityItemClassificationType : Oval5.Items.EntityItemStringType
  {
    public EntityItemClassificationType() : base() { }
    public EntityItemClassificationType(string value) : base(value) { }
  }

  [Serializable]
  [XmlTypeAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx")]
  public class EntityItemSupportLevelType : Oval5.Items.EntityItemStringType
  {
    public EntityItemSupportLevelType() : base() { }
    public EntityItemSupportLevelType(string value) : base(value) { }
  }
}
