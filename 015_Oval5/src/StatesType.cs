/*
 * Defines the XML binding for the states section of an OVAL definitions document, and the link
 * from a test to one of its states. StatesType keeps every parsed state in one list. The
 * attributes on its array property let XmlSerializer pick the concrete state class from each
 * element's name and namespace. A test holds a stateRefType that carries only the state's ID.
 * Resolve turns that ID into the state object through Oval5DefDoc.GetOvalState and caches the
 * object for later calls.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5 {
    /// <summary>
    /// Reference from a test to a state, resolved against the definition document
    /// </summary>
    public class stateRefType {
        /// <summary>
        /// Backing field for the state_ref attribute. It holds the raw ID text read from the
        /// document and is the key that Resolve looks up.
        /// </summary>
        protected string _state_ref;

        /// <summary>
        /// Cached result of Resolve. XmlIgnore keeps it out of serialization, so after
        /// deserializing it is null until Resolve succeeds. Once it is non-null, Resolve skips the
        /// lookup.
        /// </summary>
        [XmlIgnore]
        public oval_stateType ste;

        /// <summary>
        /// Serialized as an XML attribute with the schema ID datatype, so the reference round-trips
        /// as the bare identifier string.
        /// </summary>
        [XmlAttribute(DataType = "ID")]
        public string state_ref {
            get { return _state_ref; }
            set { _state_ref = value; }
        }

        /// <summary>
        /// Returns true when a state object is available after the call. The lookup runs only while
        /// ste is still null, so later calls cost nothing after a state is found. For the same
        /// reason, a later change to state_ref is never noticed, because the setter does not clear
        /// ste. A lookup that throws or returns null yields false.
        /// </summary>
        public bool Resolve(global::Common.Target.Target t) {
            try {
                if (ste == null) {
                    // The lookup is keyed by the target and the raw ID. Any exception it raises
                    // lands in the catch below and leaves ste null.
                    ste = Oval5DefDoc.GetOvalState(t, _state_ref);
                }
            } catch (Exception ex) {
                // The exception is logged with its message and stack trace and then swallowed, so
                // callers see only the false return.
                Log.writeline(3, 5, ex.Message);
                Log.writeline(3, 5, ex.StackTrace);
            }
            return ste != null;
        }
    }

    /// <summary>
    /// Binds the states section. Its only data is the list behind oval_states, and any array
    /// assigned to that property, including by a deserializer, goes through the appending setter.
    /// </summary>
    [Serializable()]
    [XmlType()]
    public class StatesType {
        /// <summary>
        /// Single store for all state entries. Either accessor creates it lazily, so it stays null
        /// until the property is first read or is assigned a non-null array.
        /// </summary>
        private List<oval_stateType> _oval_states;

        /// <summary>
        /// Each XmlElement attribute pairs an element name and an OVAL schema namespace with the
        /// state class to build. Several names repeat across namespaces, such as process_state and
        /// file_state for unix and windows, version_state for esx, catos, ios and pix, and
        /// line_state for catos, ios and pix. For those, only the namespace tells the classes
        /// apart. When writing, the element name is chosen from each entry's runtime type, so an
        /// entry whose exact type is not listed here cannot be serialized.
        /// </summary>
        [XmlElement("auditeventpolicysubcategories_state", typeof(auditeventpolicysubcategories_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("file_state", typeof(Oval5.specifics.unix.@file.file_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("process_state", typeof(Oval5.specifics.unix.process.process_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("patch56_state", typeof(Oval5.specifics.esx.patch56_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
        [XmlElement("patch_state", typeof(Oval5.specifics.esx.patch_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
        [XmlElement("accesstoken_state", typeof(accesstoken_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("activedirectory_state", typeof(activedirectory_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("auditeventpolicy_state", typeof(auditeventpolicy_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("packagecheck_state", typeof(packagecheck_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("version_state", typeof(Oval5.specifics.esx.version_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
        [XmlElement("fileauditedpermissions_state", typeof(fileauditedpermissions_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("fileeffectiverights53_state", typeof(fileeffectiverights53_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("fileeffectiverights_state", typeof(fileeffectiverights_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("group_state", typeof(group_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("interface_state", typeof(interface_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("lockoutpolicy_state", typeof(lockoutpolicy_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("metabase_state", typeof(metabase_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("passwordpolicy_state", typeof(passwordpolicy_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("port_state", typeof(port_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("process_state", typeof(process_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("process58_state", typeof(process58_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("registry_state", typeof(registry_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("regkeyauditedpermissions_state", typeof(regkeyauditedpermissions_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("regkeyeffectiverights_state", typeof(regkeyeffectiverights_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("regkeyeffectiverights53_state", typeof(regkeyeffectiverights53_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("sid_state", typeof(sid_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("service_state", typeof(service_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("user_state", typeof(user_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("volume_state", typeof(volume_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("wmi_state", typeof(wmi_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("family_state", typeof(family_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("filemd5_state", typeof(filemd5_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("environmentvariable_state", typeof(environmentvariable_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("environmentvariable58_state", typeof(environmentvariable58_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("textfilecontent_state", typeof(textfilecontent_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("textfilecontent54_state", typeof(textfilecontent54_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("variable_state", typeof(variable_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("filehash_state", typeof(Oval5.specifics.independent.filehash.filehash_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("filehash58_state", typeof(Oval5.specifics.independent.filehash.filehash58_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("xmlfilecontent_state", typeof(Oval5.specifics.independent.xmlfilecontent.xmlfilecontent_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("isainfo_state", typeof(isainfo_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("ndd_state", typeof(ndd_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("package_state", typeof(package_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("file_state", typeof(file_stateType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("patch54_state", typeof(patch54_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("smf_state", typeof(smf_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("dnscache_state", typeof(dnscache_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("fileextendedattribute_state", typeof(fileextendedattribute_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("gconf_state", typeof(Oval5.specifics.unix.gconf.gconf_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("inetd_state", typeof(inetd_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("interface_state", typeof(interface_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("password_state", typeof(password_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("process58_state", typeof(Oval5.specifics.unix.process58.process58_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("routingtable_state", typeof(Oval5.specifics.unix.routingtable.routingtable_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("runlevel_state", typeof(Oval5.specifics.unix.runlevel.runlevel_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("sccs_state", typeof(sccs_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("shadow_state", typeof(shadow_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("sysctl_state", typeof(Oval5.specifics.unix.sysctl.sysctl_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("uname_state", typeof(uname_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("xinetd_state", typeof(xinetd_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("dpkginfo_state", typeof(dpkginfo_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("iflisteners_state", typeof(iflisteners_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("inetlisteningservers_state", typeof(inetlisteningservers_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("partition_state", typeof(partition_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("rpminfo_state", typeof(rpminfo_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("selinuxboolean_state", typeof(selinuxboolean_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("selinuxsecuritycontext_state", typeof(selinuxsecuritycontext_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("slackwarepkginfo_state", typeof(slackwarepkginfo_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("line_state", typeof(Oval5.specifics.catos.line_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("module_state", typeof(Oval5.specifics.catos.module_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("version_state", typeof(Oval5.specifics.catos.version_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("version55_state", typeof(Oval5.specifics.catos.version55_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("line_state", typeof(Oval5.specifics.ios.line_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [XmlElement("tclsh_state", typeof(Oval5.specifics.ios.tclsh_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [XmlElement("version_state", typeof(Oval5.specifics.ios.version_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [XmlElement("version55_state", typeof(Oval5.specifics.ios.version55_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [XmlElement("line_state", typeof(Oval5.specifics.pix.line_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#pix")]
        [XmlElement("version_state", typeof(Oval5.specifics.pix.version_state), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#pix")]
        public oval_stateType[] oval_states {
            // Never returns null: the list is created on first read, so an untouched container
            // yields an empty array. ToArray builds a fresh copy on every read, so writing into
            // the returned array does not change the stored states. Use the setter to add entries.
            get {
                if (_oval_states == null) {
                    _oval_states = new List<oval_stateType>();
                }
                return _oval_states.ToArray();
            }
            set {
                // Null is ignored and leaves the contents as they were.
                if (value != null) {
                    if (_oval_states == null) {
                        _oval_states = new List<oval_stateType>();
                    }
                    // Appends rather than replaces. Assigning a two-element array and then a
                    // three-element array leaves five states stored. Assigning an empty array
                    // changes nothing.
                    _oval_states.AddRange(value);
                }
            }
        }
    }
}
