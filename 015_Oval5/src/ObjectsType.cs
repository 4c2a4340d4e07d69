/*
 * Maps the objects section of an OVAL definitions document onto one flat list of oval_objectType
 * items for XmlSerializer. The attributes on oval_objects pair each child element's name and
 * namespace with a concrete class. When reading XML, the serializer builds the matching subclass
 * for each recognised child and keeps the items in document order, with no wrapper element per
 * item. When writing, it emits each item under the name and namespace registered for its runtime
 * type. After loading, oval_definitions.Resolve walks this list and hands each object to
 * Oval5DefDoc.PutOvalItem.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Oval5.specifics.catos;
using Oval5.specifics.independent;
using Oval5.specifics.esx;
using Oval5.specifics.ios;
using Oval5.specifics.unix;
using Oval5.specifics.unix.process;
using Oval5.specifics.pix;
using Oval5.specifics.unix.@file;
using Oval5.variables;

namespace Oval5
{
    /// <summary>
    /// Specification of system objects
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class ObjectsType
    {
        #region OBJECTS
        /// <summary>
        /// The attribute stack that follows is the whole dispatch table. The serializer picks a
        /// class from an element's local name together with its namespace, so the region grouping
        /// has no effect, and a name may repeat only under different namespaces. For example,
        /// line_object in #ios becomes Oval5.specifics.ios.line_object, in #pix
        /// Oval5.specifics.pix.line_object and in #catos Oval5.specifics.catos.line_object;
        /// process_object likewise differs between #windows and #unix. Each listed type must be
        /// assignable to oval_objectType, and a child whose name and namespace pair is not listed
        /// is skipped rather than loaded.
        /// </summary>
        private List<oval_objectType> _oval_objects = new List<oval_objectType>();
        /// <summary>
        /// Specification of system objects
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("family_object", typeof(family_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        #region WINDOWS
        [System.Xml.Serialization.XmlElementAttribute("fileauditedpermissions_object", typeof(fileauditedpermissions_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("fileeffectiverights53_object", typeof(fileeffectiverights53_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("fileeffectiverights_object", typeof(fileeffectiverights_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("group_object", typeof(group_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("interface_object", typeof(interface_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("lockoutpolicy_object", typeof(lockoutpolicy_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("metabase_object", typeof(metabase_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("passwordpolicy_object", typeof(passwordpolicy_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("port_object", typeof(port_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("process_object", typeof(process_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("process58_object", typeof(process58_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("registry_object", typeof(registry_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("regkeyauditedpermissions_object", typeof(regkeyauditedpermissions_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("regkeyeffectiverights_object", typeof(regkeyeffectiverights_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("regkeyeffectiverights53_object", typeof(regkeyeffectiverights53_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("sid_object", typeof(sid_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("service_object", typeof(service_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("user_object", typeof(user_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("volume_object", typeof(volume_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("wmi_object", typeof(wmi_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("accesstoken_object", typeof(accesstoken_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("filemd5_object", typeof(filemd5_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("environmentvariable_object", typeof(environmentvariable_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("environmentvariable58_object", typeof(environmentvariable58_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("textfilecontent_object", typeof(textfilecontent_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("textfilecontent54_object", typeof(textfilecontent54_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("variable_object", typeof(variable_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("filehash_object", typeof(filehash_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("filehash58_object", typeof(Oval5.specifics.independent.filehash.filehash58_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("xmlfilecontent_object", typeof(Oval5.specifics.independent.xmlfilecontent.xmlfilecontent_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        #endregion
        #region SOLARIS
        [XmlElement("isainfo_object", typeof(isainfo_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("ndd_object", typeof(ndd_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("package_object", typeof(package_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("packagecheck_object", typeof(packagecheck_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("patch54_object", typeof(patch54_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [System.Xml.Serialization.XmlElementAttribute("smf_object", typeof(smf_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        #endregion
        #region UNIX
        [XmlElement("dnscache_object", typeof(dnscache_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("fileextendedattribute_object", typeof(fileextendedattribute_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("file_object", typeof(Oval5.specifics.unix.@file.file_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("gconf_object", typeof(Oval5.specifics.unix.gconf.gconf_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("inetd_object", typeof(inetd_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("interface_object", typeof(interface_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("password_object", typeof(password_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("process_object", typeof(Oval5.specifics.unix.process.process_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("process58_object", typeof(Oval5.specifics.unix.process58.process58_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("routingtable_object", typeof(Oval5.specifics.unix.routingtable.routingtable_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("runlevel_object", typeof(Oval5.specifics.unix.runlevel.runlevel_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("sccs_object", typeof(sccs_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("shadow_object", typeof(shadow_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("sysctl_object", typeof(Oval5.specifics.unix.sysctl.sysctl_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("uname_object", typeof(uname_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("xinetd_object", typeof(xinetd_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        #endregion
        #region LINUX
        [XmlElement("dpkginfo_object", typeof(dpkginfo_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("iflisteners_object", typeof(iflisteners_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("inetlisteningservers_object", typeof(inetlisteningservers_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("partition_object", typeof(partition_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("rpminfo_object", typeof(rpminfo_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("selinuxboolean_object", typeof(selinuxboolean_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("selinuxsecuritycontext_object", typeof(selinuxsecuritycontext_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("slackwarepkginfo_object", typeof(slackwarepkginfo_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        #endregion
        #region CATOS
        [XmlElement("line_object", typeof(Oval5.specifics.catos.line_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("module_object", typeof(Oval5.specifics.catos.module_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("version_object", typeof(Oval5.specifics.catos.version_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        #endregion
        #region WINDOWS
        [System.Xml.Serialization.XmlElementAttribute("file_object", typeof(file_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        #endregion
        #region IOS
        [System.Xml.Serialization.XmlElementAttribute("line_object", typeof(Oval5.specifics.ios.line_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [System.Xml.Serialization.XmlElementAttribute("tclsh_object", typeof(Oval5.specifics.ios.tclsh_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [System.Xml.Serialization.XmlElementAttribute("version_object", typeof(Oval5.specifics.ios.version_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [System.Xml.Serialization.XmlElementAttribute("version55_object", typeof(Oval5.specifics.ios.version55_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        #endregion
        #region PIX
        [System.Xml.Serialization.XmlElementAttribute("line_object", typeof(Oval5.specifics.pix.line_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#pix")]
        [System.Xml.Serialization.XmlElementAttribute("version_object", typeof(Oval5.specifics.pix.version_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#pix")]
        #endregion
        #region ESX
        [System.Xml.Serialization.XmlElementAttribute("version_object", typeof(Oval5.specifics.esx.version_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
        [System.Xml.Serialization.XmlElementAttribute("patch_object", typeof(Oval5.specifics.esx.patch_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
        [System.Xml.Serialization.XmlElementAttribute("patch56_object", typeof(Oval5.specifics.esx.patch56_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]

        #endregion
        #region CATOS
        [System.Xml.Serialization.XmlElementAttribute("version55_object", typeof(Oval5.specifics.catos.version55_object), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        #endregion
        #region WINDOWS
        [System.Xml.Serialization.XmlElementAttribute("activedirectory_object", typeof(activedirectory_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("auditeventpolicy_object", typeof(auditeventpolicy_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [System.Xml.Serialization.XmlElementAttribute("auditeventpolicysubcategories_object", typeof(auditeventpolicysubcategories_objectType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        #endregion
        public List<oval_objectType> oval_objects
        {
            // Returns the stored list itself, not a copy as the array properties in Metadata and
            // AffectedType do, so adding to the result changes this object. The serializer relies
            // on that when reading: it appends each parsed item to the list it gets here. Because
            // the field starts as an empty list, the serializer always finds a list ready, and an
            // objects section with no recognised children still yields an empty list rather than
            // null.
            get
            {
                // Writing to XML goes through this list in order, picking for each item the
                // element name and namespace registered for its exact runtime class. Instances of
                // Oval5.specifics.ios.version_object and Oval5.specifics.esx.version_object are
                // both written as version_object, but in the #ios and #esx namespaces
                // respectively. An item whose runtime class is absent from the table makes
                // serialization fail.
                return _oval_objects;
            }
            // Replaces the list wholesale instead of appending like the array setters in Metadata.
            // A null value is accepted, after which the getter returns null;
            // oval_definitions.Resolve tests oval_objects for null before walking it.
            set
            {
                // The given list is stored without copying, so later changes the caller makes to
                // that list show up here as well.
                _oval_objects = value;
            }
        }
        #endregion
    }
}
