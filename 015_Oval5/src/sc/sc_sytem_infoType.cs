/*
 * Builds the system information block of a characteristics document from a target: operating
 * system name and version, architecture, host name and network interfaces. GetSystemInfo asks the
 * target to gather its information, then copies each field across, keeping a default wherever the
 * target gives nothing. Service pack and Internet Explorer version travel with the object for use
 * in code but are not serialized.
 */
using System;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections.Generic;

using global::Common.Target;

namespace Oval5.sc
{
    public class sc_sytem_infoType
    {
        //=================
        //  Private Members
        //=================
        private List<scInterfaceType> _interfaces = new List<scInterfaceType>();

        //=================
        //  XmlElements
        //=================
        [XmlElement("os_name", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public string os_name { get; set; }
        [XmlElement("os_version", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public string os_version { get; set; }
        [XmlElement("architecture", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public string architecture { get; set; }
        [XmlElement("primary_host_name", typeof(string), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public string primary_host_name { get; set; }
        [XmlArray("interfaces", Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        [XmlArrayItem("interface", typeof(scInterfaceType), Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5")]
        public List<scInterfaceType> interfaces
        {
            get { return _interfaces; }
            set { _interfaces = value; }
        }

        /// <summary>
        /// XmlIgnore keeps this and the browser version out of the XML; both are filled only when
        /// the target reports them.
        /// </summary>
        [XmlIgnore]
        public string ServicePack { get; set; }

        [XmlIgnore]
        public Version InternetExplorerVersion { get; set; }

        //=================
        //  EndXmlElements
        //=================
        public static sc_sytem_infoType GetSystemInfo(global::Common.Target.Target t)
        {
            sc_sytem_infoType info = new sc_sytem_infoType();
            info.os_name           = string.Empty;
            info.os_version        = string.Empty;
            // Defaults apply whenever the target leaves a value null or empty: an empty
            // architecture keeps INTEL32, and an empty OS name keeps the empty string, so the
            // element is still written.
            info.architecture      = "INTEL32";

            // Called before any read of TargetSystemInformation, since every value below is taken
            // from it.
            t.GetTargetSystemInformation();
            
            // Fill in interface info
            foreach(SystemInterface sysInterface in t.TargetSystemInformation.SystemInterfaces)
            {
                // Each reported interface is copied field by field into a new element, so the info
                // object holds its own interface objects.
                scInterfaceType newInterface = new scInterfaceType();
                newInterface.interface_name = sysInterface.interface_name;
                newInterface.ip_address     = sysInterface.ip_address;
                newInterface.mac_address    = sysInterface.mac_address;
                info.interfaces.Add(newInterface);
            }
            // Unlike the OS fields, the host name has no default and stays null when missing, so
            // XmlSerializer omits that element.
            if (!String.IsNullOrEmpty(t.TargetSystemInformation.primary_host_name))
                info.primary_host_name = t.TargetSystemInformation.primary_host_name;

            // Fill in extras
            if (!string.IsNullOrEmpty(t.TargetSystemInformation.ServicePack))
                info.ServicePack = t.TargetSystemInformation.ServicePack;

            if (!string.IsNullOrEmpty(t.TargetSystemInformation.os_name))
                info.os_name = t.TargetSystemInformation.os_name;

            if (!string.IsNullOrEmpty(t.TargetSystemInformation.os_version))
                info.os_version = t.TargetSystemInformation.os_version;

            if (!string.IsNullOrEmpty(t.TargetSystemInformation.architecture))
                info.architecture = t.TargetSystemInformation.architecture;

            if (t.TargetSystemInformation.InternetExplorerVersion != null)
                info.InternetExplorerVersion = t.TargetSystemInformation.InternetExplorerVersion;

            return info;
        }
    }
}
