/*
 * Holds the OVAL tests of a definitions document as one list and exposes them as an array for XML
 * serialization. The attributes on the array property map each test element name and platform
 * namespace to a concrete test class, so the serializer picks the class from the name and
 * namespace together. Several names, such as file_test, process_test, line_test and version_test,
 * appear in more than one namespace and map to different classes. The backing list is created
 * lazily. Reads return a fresh array, and assignments append to the list rather than replace it.
 */
namespace Oval5 {
    #region usings
    using Oval5.specifics.catos;
    using Oval5.specifics.esx;
    using Oval5.specifics.independent;
    using Oval5.specifics.ios;
    using Oval5.specifics.pix;
    using Oval5.specifics.unix;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Oval5.specifics.independent.filehash;
    using Oval5.specifics.independent.xmlfilecontent;
    using Oval5.specifics.unix.file;
    using Oval5.specifics.unix.gconf;
    using Oval5.specifics.unix.process;
    using Oval5.specifics.unix.process58;
    using Oval5.specifics.unix.routingtable;
    using Oval5.specifics.unix.runlevel;
    using Oval5.specifics.unix.sysctl;
    #endregion
    /// <summary>
    /// <para>The TestsType complex type is used by OVAL Definition documents
    /// to contain OVAL Tests. This type basically acts as a content holder
    /// for an unbounded collection of other tests.</para>
    /// </summary>
    [XmlType]
    [Serializable()]
    public class TestsType
    {

        /// <summary>
        /// Backing store for the oval_tests property. It stays null until the property is first
        /// read or is assigned a non-null array. Both accessors create it on demand, so no
        /// constructor is needed to set it up. It is private, and the property can only read it or
        /// append to it, so nothing in this class removes or reorders tests once they are added.
        /// </summary>
        private List<oval_testType> _oval_tests;
        /// <summary>
        /// <para>These elements are derived from the oval_testType
        /// complex type and are used to contain OVAL Tests. Each
        /// element differs only in the namespace of the platform
        /// they are defined in. The name-space of the test elements
        /// corresponds to the family that it pertains to (ex:
        /// 'windows').</para>
        /// </summary>
        [XmlElement("accesstoken_test", typeof(accesstoken_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("patch56_test", typeof(Oval5.specifics.esx.patch56_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
        [XmlElement("package_test", typeof(package_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("activedirectory_test", typeof(activedirectory_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("auditeventpolicy_test", typeof(auditeventpolicy_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("auditeventpolicysubcategories_test", typeof(auditeventpolicysubcategories_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("file_test", typeof(file_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("fileauditedpermissions_test", typeof(fileauditedpermissions_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("fileeffectiverights53_test", typeof(fileeffectiverights53_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("fileeffectiverights_test", typeof(fileeffectiverights_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("group_test", typeof(group_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("interface_test", typeof(interface_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("lockoutpolicy_test", typeof(lockoutpolicy_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("metabase_test", typeof(metabase_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("passwordpolicy_test", typeof(passwordpolicy_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("port_test", typeof(port_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("registry_test", typeof(registry_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("regkeyauditedpermissions_test", typeof(regkeyauditedpermissions_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("regkeyeffectiverights53_test", typeof(regkeyeffectiverights53_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("regkeyeffectiverights_test", typeof(regkeyeffectiverights_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("sid_test", typeof(sid_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("user_test", typeof(user_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("volume_test", typeof(volume_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("wmi_test", typeof(wmi_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("process_test", typeof(process_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("process58_test", typeof(process58_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("service_test", typeof(service_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        [XmlElement("family_test", typeof(family_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("unknown_test", typeof(unknown_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("filemd5_test", typeof(filemd5_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("environmentvariable_test", typeof(environmentvariable_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("environmentvariable58_test", typeof(environmentvariable58_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("textfilecontent_test", typeof(textfilecontent_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("textfilecontent54_test", typeof(textfilecontent54_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("variable_test", typeof(variable_testType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("filehash_test", typeof(Oval5.specifics.independent.filehash.filehash_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("filehash58_test", typeof(Oval5.specifics.independent.filehash.filehash58_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("xmlfilecontent_test", typeof(Oval5.specifics.independent.xmlfilecontent.xmlfilecontent_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
        [XmlElement("isainfo_test", typeof(isainfo_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("ndd_test", typeof(ndd_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("xinetd_test", typeof(xinetd_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("packagecheck_test", typeof(packagecheck_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("patch54_test", typeof(patch54_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("smf_test", typeof(smf_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        [XmlElement("dnscache_test", typeof(dnscache_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("fileextendedattribute_test", typeof(fileextendedattribute_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("file_test", typeof(Oval5.specifics.unix.file.file_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("gconf_test", typeof(Oval5.specifics.unix.gconf.gconf_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("inetd_test", typeof(inetd_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("interface_test", typeof(interface_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("password_test", typeof(password_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("process_test", typeof(Oval5.specifics.unix.process.process_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("process58_test", typeof(Oval5.specifics.unix.process58.process58_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("routingtable_test", typeof(Oval5.specifics.unix.routingtable.routingtable_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("runlevel_test", typeof(Oval5.specifics.unix.runlevel.runlevel_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("sccs_test", typeof(sccs_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("shadow_test", typeof(shadow_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("sysctl_test", typeof(Oval5.specifics.unix.sysctl.sysctl_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("uname_test", typeof(uname_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
        [XmlElement("module_test", typeof(Oval5.specifics.catos.module_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("patch_test", typeof(Oval5.specifics.esx.patch_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
        [XmlElement("iflisteners_test", typeof(iflisteners_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("inetlisteningservers_test", typeof(inetlisteningservers_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("partition_test", typeof(partition_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("rpminfo_test", typeof(rpminfo_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("selinuxboolean_test", typeof(selinuxboolean_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("selinuxsecuritycontext_test", typeof(selinuxsecuritycontext_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("slackwarepkginfo_test", typeof(slackwarepkginfo_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("line_test", typeof(Oval5.specifics.catos.line_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("dpkginfo_test", typeof(dpkginfo_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [XmlElement("version_test", typeof(Oval5.specifics.catos.version_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("version55_test", typeof(Oval5.specifics.catos.version55_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#catos")]
        [XmlElement("line_test", typeof(Oval5.specifics.ios.line_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [XmlElement("tclsh_test", typeof(Oval5.specifics.ios.tclsh_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [XmlElement("version_test", typeof(Oval5.specifics.ios.version_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [XmlElement("version55_test", typeof(Oval5.specifics.ios.version55_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#ios")]
        [XmlElement("line_test", typeof(Oval5.specifics.pix.line_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#pix")]
        [XmlElement("version_test", typeof(Oval5.specifics.pix.version_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#pix")]
        [XmlElement("version_test", typeof(Oval5.specifics.esx.version_test), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#esx")]
        public oval_testType[] oval_tests
        {
            // Never returns null. An instance that was never assigned yields an empty array, so
            // callers and the serializer can iterate the result without a null check. Each read
            // builds a new array from the list, so repeated reads in a loop copy the whole list
            // each time.
            get
            {
                // Reading the property has a side effect on first use. It allocates the empty
                // list, after which the field is no longer null even though no tests were ever
                // added.
                if (_oval_tests == null)
                {
                    // Creating the list here, instead of returning a new empty array directly,
                    // lets the following ToArray call serve both the empty and the populated case.
                    // After this line the field stays non-null for the life of the object, because
                    // neither accessor ever sets it back to null.
                    _oval_tests = new List<oval_testType>();
                }
                // List.ToArray copies the list into a new array, so putting a different element
                // into a slot of the returned array, or setting a slot to null, leaves the stored
                // list unchanged. Callers who want to add tests must assign through the setter.
                // For example, if the list holds two tests, each read returns a new two-element
                // array, and clearing the first slot of one result does not affect the next read.
                return _oval_tests.ToArray();
            }
            // Assignment appends rather than replaces, which departs from ordinary property
            // semantics. A caller who sets the property expecting to overwrite the current tests
            // will instead end up with the old tests followed by the new ones. Code that builds a
            // TestsType by hand should assign the complete array once, or knowingly rely on this
            // accumulation.
            set
            {
                // A null assignment is ignored entirely. It neither clears the existing list nor
                // creates an empty one, so setting the property to null cannot be used to empty
                // the collection.
                if (value != null)
                {
                    // Repeats the lazy creation done in the getter, because the setter may run
                    // first on a fresh instance, for example when the serializer fills the object.
                    // Without this check, AddRange would be called on a null field on the first
                    // assignment.
                    if (_oval_tests == null)
                    {
                        // Created only when a non-null array arrives, so an empty array creates
                        // the list and then adds nothing. A later read then returns an empty
                        // array, just as it would on a fresh instance.
                        _oval_tests = new List<oval_testType>();
                    }
                    // AddRange appends the incoming elements in array order after any tests
                    // already stored. It does not remove duplicates and does not skip null
                    // entries, so the same test object or a null slot is kept as given. For
                    // example, assigning [a, b] and then [c, a] leaves the list as a, b, c, a, and
                    // the next read returns those four elements in that order.
                    _oval_tests.AddRange(value);
                }
            }
        }
    }
}
