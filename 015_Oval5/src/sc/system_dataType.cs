/*
 * Holds collected system items and exposes them to XmlSerializer as one list of typed XML
 * elements. Callers fill the string-keyed CollectedItems dictionary directly. When the object is
 * serialized, the serializer reads oval_objects, which copies the dictionary's values into a new
 * list. The serializer then writes each item under the element name and namespace listed for its
 * runtime type. Assigning oval_objects discards the assigned list and only empties the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Serialization;
using System.Xml.Schema;

using Oval5.specifics.independent.xmlfilecontent;

namespace Oval5.sc
{
    /// <summary>
    /// Together with XmlType and the public parameterless constructor, this makes the class usable
    /// by both runtime and XML serialization. Under XmlType the XML type name defaults to the class
    /// name.
    /// </summary>
    [Serializable]
    [XmlType]
    public class system_dataType
    {
        /// <summary>
        /// The dictionary is created here so CollectedItems is never null after construction. The
        /// oval_objects getter reads CollectedItems.Count and Values without a null check, so it
        /// depends on this. XmlSerializer also requires this public parameterless constructor.
        /// </summary>
        public system_dataType()
        {
            // Every instance starts with an empty dictionary. Serializing a fresh instance
            // therefore yields an empty list, not a null one.
            CollectedItems = new Dictionary<string, ItemEntity>();
        }

        /// <summary>
        /// XmlIgnore keeps the dictionary out of the XML. Its contents reach the output only
        /// through oval_objects. The private setter stops callers from replacing the dictionary,
        /// but they can still add, overwrite or remove entries. Because keys are unique, each key
        /// contributes at most one item to the serialized list. Adding a duplicate key with Add
        /// throws, while the indexer replaces the earlier item.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, ItemEntity> CollectedItems { get; private set; }

        /// <summary>
        /// Each XmlElement attribute pairs an element name and namespace with one concrete type.
        /// When serializing, XmlSerializer picks the element for an item by its exact runtime type.
        /// When reading, it picks the type from the element name plus namespace. This is why the
        /// same name can appear more than once: file_item is listed under both the windows and unix
        /// namespaces, and line_item and version_item are each listed under several device
        /// namespaces. The namespace keeps them apart. Every listed Type must be assignable to
        /// ItemEntity, or building the serializer fails. An item whose runtime type is not listed
        /// makes serialization throw.
        /// </summary>
        [XmlElement(ElementName = "uname_item", Type = typeof(uname_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "gconf_item", Type = typeof(Oval5.specifics.unix.gconf.gconf_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]

        [XmlElement(ElementName = "unknown_item", Type = typeof(ItemEntity), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "accesstoken_item", Type = typeof(accesstoken_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "auditeventpolicy_item", Type = typeof(auditeventpolicy_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "auditeventpolicysubcategories_item", Type = typeof(auditeventpolicysubcategories_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "file_item", Type = typeof(file_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "fileeffectiverights_item", Type = typeof(fileeffectiverights_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "group_item", Type = typeof(group_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "lockoutpolicy_item", Type = typeof(lockoutpolicy_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "passwordpolicy_item", Type = typeof(passwordpolicy_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "process_item", Type = typeof(process_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "registry_item", Type = typeof(registry_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "regkeyeffectiverights_item", Type = typeof(regkeyeffectiverights_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "sid_item", Type = typeof(sid_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "user_item", Type = typeof(user_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "wmi_item", Type = typeof(wmi_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
        [XmlElement(ElementName = "service_item", Type = typeof(service_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]

        [XmlElement(ElementName = "environmentvariable_item", Type = typeof(environmentvariable_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
        [XmlElement(ElementName = "environmentvariable58_item", Type = typeof(environmentvariable58_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
        [XmlElement(ElementName = "family_item", Type = typeof(family_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
        [XmlElement(ElementName = "filehash_item", Type = typeof(Oval5.specifics.independent.filehash.filehash_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
        [XmlElement(ElementName = "filehash58_item", Type = typeof(Oval5.specifics.independent.filehash.filehash58_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
        [XmlElement(ElementName = "textfilecontent54_item", Type = typeof(textfilecontent54_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
        [XmlElement(ElementName = "variable_item", Type = typeof(variable_itemType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
        [XmlElement(ElementName="xmlfilecontent_item", Type=typeof(Oval5.specifics.independent.xmlfilecontent.xmlfilecontent_item), Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]


        [XmlElement(ElementName = "isainfo_item", Type = typeof(isainfo_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
        [XmlElement(ElementName = "ndd_item", Type = typeof(ndd_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
        [XmlElement(ElementName = "package_item", Type = typeof(package_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
        [XmlElement(ElementName = "packagecheck_item", Type = typeof(packagecheck_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
        [XmlElement(ElementName = "patch54_item", Type = typeof(patch54_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
        [XmlElement(ElementName = "smf_item", Type = typeof(smf_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]

        [XmlElement(ElementName = "dnscache_item", Type = typeof(dnscache_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "fileextendedattribute_item", Type = typeof(fileextendedattribute_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "file_item", Type = typeof(Oval5.specifics.unix.file.file_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "inetd_item", Type = typeof(inetd_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "interface_item", Type = typeof(interface_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "password_item", Type = typeof(password_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "process_item", Type = typeof(Oval5.specifics.unix.process.process_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "process58_item", Type = typeof(Oval5.specifics.unix.process58.process58_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "routingtable_item", Type = typeof(Oval5.specifics.unix.routingtable.routingtable_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "runlevel_item", Type = typeof(Oval5.specifics.unix.runlevel.runlevel_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "sccs_item", Type = typeof(sccs_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "shadow_item", Type = typeof(shadow_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "sysctl_item", Type = typeof(Oval5.specifics.unix.sysctl.sysctl_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
        [XmlElement(ElementName = "xinetd_item", Type = typeof(xinetd_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]

        [XmlElement(ElementName = "dpkginfo_item", Type = typeof(dpkginfo_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
        [XmlElement(ElementName = "iflisteners_item", Type = typeof(iflisteners_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
        [XmlElement(ElementName = "inetlisteningserver_item", Type = typeof(inetlisteningserver_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
        [XmlElement(ElementName = "partition_item", Type = typeof(partition_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
        [XmlElement(ElementName = "rpminfo_item", Type = typeof(rpminfo_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
        [XmlElement(ElementName = "selinuxboolean_item", Type = typeof(selinuxboolean_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
        [XmlElement(ElementName = "selinuxsecuritycontext_item", Type = typeof(selinuxsecuritycontext_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
        [XmlElement(ElementName = "slackwarepkginfo_item", Type = typeof(slackwarepkginfo_item), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]

        [XmlElement("line_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos", Type = typeof(Oval5.specifics.catos.line_item))]
        [XmlElement("module_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos", Type = typeof(Oval5.specifics.catos.module_item))]
        [XmlElement("version_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos", Type = typeof(Oval5.specifics.catos.version_item))]
        [XmlElement("version55_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos", Type = typeof(Oval5.specifics.catos.version55_item))]

        [XmlElement("line_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios", Type = typeof(Oval5.specifics.ios.line_item))]
        [XmlElement("tclsh_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios", Type = typeof(Oval5.specifics.ios.tclsh_item))]
        [XmlElement("version_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios", Type = typeof(Oval5.specifics.ios.version_item))]
        [XmlElement("version55_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios", Type = typeof(Oval5.specifics.ios.version55_item))]

        [XmlElement("line_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#pix", Type = typeof(Oval5.specifics.pix.line_item))]
        [XmlElement("version_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#pix", Type = typeof(Oval5.specifics.pix.version_item))]

        [XmlElement("version_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx", Type = typeof(Oval5.specifics.esx.version_item))]
        [XmlElement("patch_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx", Type = typeof(Oval5.specifics.esx.patch_item))]
        [XmlElement("patch56_item", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx", Type = typeof(Oval5.specifics.esx.patch56_item))]
        public List<ItemEntity> oval_objects
        {
            // The getter is read on every access, including by the serializer. It always returns a
            // fresh snapshot and never the dictionary itself. Adding to or removing from the
            // returned list leaves CollectedItems unchanged.
            get
            {
                // The capacity is preset to the current item count so AddRange fills the list
                // without regrowing. For example, with 3 collected items the list is allocated for
                // 3 and holds exactly 3.
                List<ItemEntity> results = new List<ItemEntity>(CollectedItems.Count);
                // The items appear in the dictionary's enumeration order, and the keys are
                // dropped. An empty dictionary produces an empty list, which serializes to no item
                // elements.
                results.AddRange(CollectedItems.Values);
                // Each call returns a distinct list. Two reads of oval_objects are equal in
                // content only if the dictionary did not change in between.
                return results;
            }
            // The assigned value is never read. Any assignment, including null, just clears
            // CollectedItems, and nothing from the assigned list is stored.
            set { CollectedItems.Clear(); }
        }
    }

}
