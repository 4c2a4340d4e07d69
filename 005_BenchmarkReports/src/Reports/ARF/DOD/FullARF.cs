/*
 * Builds the full ARF variant, in which each device entry holds its ID, identifiers, network
 * configuration, tagged system facts, the XCCDF TestResult and every loaded OVAL result document.
 * loadResult fills the target's XCCDF and OVAL documents, and getDevice reads them.
 * getConfiguration and getTaggedData take the first system_info node found in the OVAL documents,
 * while getScapResults copies the results into _doc. doRun appends the root from getRoot and saves
 * it to the path chosen in init, which is the job ID plus _DODFullARF.xml in the report folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using BenchmarkReports.Entities;
using BenchmarkReports.Reports;
using BenchmarkReports.Utility;
using System.Net;
using System.Net.Sockets;

namespace BenchmarkReports.Reports.ARF.DOD
{
    public class FullARF : BaseDODARF
    {
        /// <summary>
        /// Registers every prefix that this class passes to getElement, plus the OVAL, CPE,
        /// schema-instance and signature namespaces. The empty prefix repeats the assessment report
        /// namespace as the default.
        /// </summary>
        public FullARF(string jobID) : base(jobID)
        {
            //DOD FullARF ns
            _nameSpaces.Add("cdf", "http://checklists.nist.gov/xccdf/1.1");
            _nameSpaces.Add("cndc", "http://metadata.dod.mil/mdr/ns/netops/net_defense/cnd-core/0.41");
            _nameSpaces.Add("assessment", "http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment/0.41");
            _nameSpaces.Add("assessment_report", "http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41");
            _nameSpaces.Add("device", "http://metadata.dod.mil/mdr/ns/netops/shared_data/device/0.41");
            _nameSpaces.Add("x509_cert", "http://metadata.dod.mil/mdr/ns/ia_cnd/pki/x509_cert/3");
            _nameSpaces.Add("tagged_value", "http://metadata.dod.mil/mdr/ns/netops/shared_data/tagged_value/0.41");
            _nameSpaces.Add("organization", "http://metadata.dod.mil/mdr/ns/netops/shared_data/organization/0.41");
            _nameSpaces.Add("geoloc", "http://metadata.dod.mil/mdr/ns/netops/shared_data/geolocation/0.41");
            _nameSpaces.Add("person", "http://metadata.dod.mil/mdr/ns/netops/shared_data/person/0.41");
            _nameSpaces.Add("ops_attributes", "http://metadata.dod.mil/mdr/ns/netops/shared_data/ops_attributes/0.41");
            _nameSpaces.Add("ext_net_data", "http://metadata.dod.mil/mdr/ns/netops/shared_data/ext_net_data/0.41");
            _nameSpaces.Add("scan_data", "http://metadata.dod.mil/mdr/ns/netops/shared_data/scan_data/0.41");
            _nameSpaces.Add("oval", "http://oval.mitre.org/XMLSchema/oval-common-5");
            _nameSpaces.Add("oval-def", "http://oval.mitre.org/XMLSchema/oval-definitions-5");
            _nameSpaces.Add("ind-def", "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent");
            _nameSpaces.Add("win-def", "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows");
            _nameSpaces.Add("linux-def", "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux");
            _nameSpaces.Add("oval-res", "http://oval.mitre.org/XMLSchema/oval-results-5");
            _nameSpaces.Add("oval-sc", "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5");
            _nameSpaces.Add("win-sc", "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows");
            _nameSpaces.Add("cpe-record", "http://scap.nist.gov/schema/cpe-record/0.1");
            _nameSpaces.Add("cpe", "http://cpe.mitre.org/XMLSchema/cpe/1.0");
            _nameSpaces.Add("platform", "http://www.cisecurity.org/xccdf/platform/0.2.3");
            _nameSpaces.Add("n1", "http://www.w3.org/2001/XMLSchema-instance");
            _nameSpaces.Add("ds", "http://www.w3.org/2000/09/xmldsig#");
            //default namespace
            _nameSpaces.Add("", "http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41");
        }

        protected override void init()
        {
            outputFile = Path.Combine(ProductPath.GetRetinaReportPath(), String.Format("{0}_DODFullARF.xml", JobID));
            xsdFile = "assessment_report.xsd";
        }

        /// <summary>
        /// reportType is assigned before the root is built. The finished root is then appended to
        /// _doc and saved to the outputFile set in init.
        /// </summary>
        protected override void doRun()
        {
            reportType = ReportType.FullARF;
            _doc.AppendChild(getRoot());
            _doc.Save(outputFile);
        }

        /// <summary>
        /// Both XCCDF and OVAL results are loaded here. getConfiguration, getTaggedData and
        /// getScapResults later scan the OVAL documents.
        /// </summary>
        protected override void loadResult(BenchmarkTarget benchmarkTarget)
        {
            benchmarkTarget.LoadXCCDFResult();
            benchmarkTarget.LoadOVALResultDocuments();
        }

        protected override XmlElement getDevice(BenchmarkTarget benchmarkTarget)
        {
            XmlNamespaceManager ccdfResultNSMgr = new XmlNamespaceManager(benchmarkTarget.XccdfResultDocument.NameTable);
            ccdfResultNSMgr.AddNamespace("cdf", "http://checklists.nist.gov/xccdf/1.1");
            // The TestResult directly under the Benchmark root is shared by getIdentifiers and
            // getScapResults; the OVAL-based sections do not use it.
            XmlNode testResult = benchmarkTarget.XccdfResultDocument.SelectSingleNode("/cdf:Benchmark/cdf:TestResult", ccdfResultNSMgr);

            // Children are appended in this order: ID, identifiers, configuration, tagged strings,
            // then scap_results. getTaggedData appends straight onto deviceNode instead of
            // returning an element, and that is why its call sits between configuration and
            // results.
            XmlElement deviceNode = getElement("assessment_report", "device");

            //device ID
            deviceNode.AppendChild(getDeviceID(benchmarkTarget));

            ////Identifiers
            deviceNode.AppendChild(getIdentifiers(benchmarkTarget, testResult));

            //Configuration
            deviceNode.AppendChild(getConfiguration(benchmarkTarget));

            //Tagged Data
            getTaggedData(benchmarkTarget, deviceNode);

            //ScapResults
            deviceNode.AppendChild(getScapResults(benchmarkTarget, testResult));

            return deviceNode;
        }

        #region Configuration
        /// <summary>
        /// Builds configuration &gt; network_configuration &gt; (network_interface_ID,
        /// host_network_data), where host_network_data holds the MAC address and then the target's
        /// connection IP.
        /// </summary>
        private XmlElement getConfiguration(BenchmarkTarget benchmarkTarget)
        {
            //Network Conf
            XmlNamespaceManager ovalResultNSMgr = new XmlNamespaceManager(benchmarkTarget.XccdfResultDocument.NameTable);
            ovalResultNSMgr.AddNamespace("oval-res", "http://oval.mitre.org/XMLSchema/oval-results-5");
            ovalResultNSMgr.AddNamespace("oval-sc", "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5");
            XmlNode System_InfoNode = null;
            XmlNode System_InfoMACNode = null;
            // Enumeration order decides which node wins: each node comes from the first document
            // that has it, so the two may come from different documents. The loop keeps scanning
            // even after both are found.
            foreach (KeyValuePair<string, XmlDocument> ovalResultPair in benchmarkTarget.OvalResultDocuments)
            {
                if (System_InfoNode == null)
                {
                    System_InfoNode = ovalResultPair.Value
                        .SelectSingleNode("/oval-res:oval_results/oval-res:results/oval-res:system/oval-sc:oval_system_characteristics/oval-sc:system_info", ovalResultNSMgr);
                }
                if (System_InfoMACNode == null)
                {
                    // SelectSingleNode returns the first match in document order, so only the
                    // first interface's first mac_address is used.
                    System_InfoMACNode = ovalResultPair.Value
                       .SelectSingleNode("/oval-res:oval_results/oval-res:results/oval-res:system/oval-sc:oval_system_characteristics/oval-sc:system_info/oval-sc:interfaces/oval-sc:interface/oval-sc:mac_address", ovalResultNSMgr);
                }
            }

            XmlElement temp = null;

            //host_network_data 
            XmlElement host_network_data = getElement("device", "host_network_data");

            XmlElement connection_ip = getElement("device", "connection_ip");

            XmlElement connection_mac_address = getElement("device", "connection_mac_address");

            // The IP child is added only when some OVAL document has system_info and the target's
            // IPAddress parses. A dotted IPv4 string gets an IPv4 child and a colon-separated IPv6
            // string gets an IPv6 child. Otherwise connection_ip stays empty but is still appended
            // below.
            if (System_InfoNode != null)
            {
                IPAddress ipAddress = null;
                if (IPAddress.TryParse(benchmarkTarget.IPAddress, out ipAddress))
                {
                    if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        temp = getElement("cndc", "IPv4");
                    }
                    if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        temp = getElement("cndc", "IPv6");
                    }
                }
                if (temp != null)
                {
                    // The target's original string is written, not the parsed address's own
                    // formatting.
                    temp.InnerText = benchmarkTarget.IPAddress;
                    connection_ip.AppendChild(temp);
                }
            }

            if (System_InfoMACNode != null)
            {
                connection_mac_address.InnerText = System_InfoMACNode.InnerText;
            }
            else
            {
                // This fallback applies when no OVAL document reports a MAC address, so
                // connection_mac_address always gets some text.
                connection_mac_address.InnerText = "00:00:00:00:00:00";
            }
            
            // The MAC element is appended before the IP element, so it comes first inside
            // host_network_data.
            host_network_data.AppendChild(connection_mac_address);

            host_network_data.AppendChild(connection_ip);

            //network_interface_ID 
            XmlElement network_interface_ID = getElement("device", "network_interface_ID");
            //“Used only for internal references” 
            network_interface_ID.InnerText = benchmarkTarget.ID;

            //network conf
            XmlElement network_configuration = getElement("device", "network_configuration");
            // The interface ID, taken from the target's ID, comes before host_network_data inside
            // network_configuration.
            network_configuration.AppendChild(network_interface_ID);
            network_configuration.AppendChild(host_network_data);

            //conf 
            XmlElement configuration = getElement("device", "configuration");
            configuration.AppendChild(network_configuration);
            return configuration;
        }
        #endregion

        #region Tagged_Data
        /// <summary>
        /// Adds taggedString elements, each with name and value attributes, directly onto
        /// deviceElement for CPUTYPE, OSType, OSVersion, OSBuildNum, OSServicePackVer and
        /// OSPlatform. Each one is added only when its source data is present, and nothing is added
        /// when no OVAL document has a system_info node.
        /// </summary>
        private void getTaggedData(BenchmarkTarget benchmarkTarget, XmlElement deviceElement)
        {
            XmlNamespaceManager ovalResultNSMgr = new XmlNamespaceManager(benchmarkTarget.XccdfResultDocument.NameTable);
            ovalResultNSMgr.AddNamespace("oval-res", "http://oval.mitre.org/XMLSchema/oval-results-5");
            ovalResultNSMgr.AddNamespace("oval-sc", "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5");
            XmlNode System_InfoNode = null;
            // This repeats the system_info search from getConfiguration with the same first-found
            // rule, rather than reusing that result.
            foreach (KeyValuePair<string, XmlDocument> ovalResultPair in benchmarkTarget.OvalResultDocuments)
            {
                if (System_InfoNode == null)
                {
                    System_InfoNode = ovalResultPair.Value
                        .SelectSingleNode("/oval-res:oval_results/oval-res:results/oval-res:system/oval-sc:oval_system_characteristics/oval-sc:system_info", ovalResultNSMgr);
                }
            }
            if (System_InfoNode != null)
            {
                //Processor
                XmlNode archNode = System_InfoNode.SelectSingleNode("oval-sc:architecture", ovalResultNSMgr);
                if (archNode != null)
                {
                    XmlElement taggedString = getElement("tagged_value", "taggedString");
                    taggedString.SetAttribute("name", "CPUTYPE");
                    // The architecture text is copied unchanged.
                    taggedString.SetAttribute("value", archNode.InnerText);
                    deviceElement.AppendChild(taggedString);
                }

                XmlNode osTypeNode = System_InfoNode.SelectSingleNode("oval-sc:os_name", ovalResultNSMgr);
                // Stays an empty string when os_name is missing, which turns off both the
                // service-pack check and the server check below.
                String ostype = "";
                if (osTypeNode != null)
                {
                    ostype = osTypeNode.InnerText;
                    XmlElement taggedString = getElement("tagged_value", "taggedString");
                    taggedString.SetAttribute("name", "OSType");
                    taggedString.SetAttribute("value", ostype);
                    deviceElement.AppendChild(taggedString);
                }

                //OSVersion
                XmlNode osVersionNode = System_InfoNode.SelectSingleNode("oval-sc:os_version", ovalResultNSMgr);
                // OSVersion and OSBuildNum are written only when os_version has text, and the
                // Version parse decides both of their values.
                if (osVersionNode != null && !String.IsNullOrEmpty(osVersionNode.InnerText))
                {
                    Version osVersion = null;
                    try
                    {
                        // For "6.1.7601" this gives OSVersion "6.1" and OSBuildNum "7601". For
                        // "5.2" Build is -1, so OSBuildNum becomes "-1". Text that Version cannot
                        // parse, such as "abc" or a lone "5", throws; the exception is swallowed
                        // and osVersion stays null.
                        osVersion = new Version(osVersionNode.InnerText);
                    }
                    catch 
                    {
                    }
                    {
                        XmlElement taggedString = getElement("tagged_value", "taggedString");
                        taggedString.SetAttribute("name", "OSVersion");
                        if (osVersion != null)
                        {
                            //Representation : “Use only the Major and Minor version in this format: A.B”
                            taggedString.SetAttribute("value", String.Format("{0}.{1}", osVersion.Major, osVersion.Minor));
                        }
                        else
                        {
                            // Version text that could not be parsed is passed through unchanged.
                            taggedString.SetAttribute("value", osVersionNode.InnerText);
                        }
                        deviceElement.AppendChild(taggedString);
                    }

                    {
                        //OSBuildNum
                        XmlElement taggedString = getElement("tagged_value", "taggedString");
                        taggedString.SetAttribute("name", "OSBuildNum");
                        if (osVersion != null)
                        {
                            //“Integer – use only the Build primitive of the Version”
                            taggedString.SetAttribute("value", osVersion.Build.ToString());
                        }
                        else
                        {
                            // The build falls back to "0" whenever the version could not be
                            // parsed.
                            taggedString.SetAttribute("value", "0");
                        }
                        deviceElement.AppendChild(taggedString);
                    }
                }

                //OSServicePackVer
                if (!String.IsNullOrEmpty(ostype) && ostype.ToUpper().Contains("SERVICE PACK"))
                {
                    // The match ignores case, but the substring is cut from the original text, so
                    // it keeps that text's casing and everything after the match. For example,
                    // "Example OS Server Service Pack 2" yields "Service Pack 2" here and also
                    // passes the server check below.
                    String osServicePackVer = ostype.Substring(ostype.ToUpper().IndexOf("SERVICE PACK"));
                    XmlElement taggedString = getElement("tagged_value", "taggedString");
                    taggedString.SetAttribute("name", "OSServicePackVer");
                    taggedString.SetAttribute("value", osServicePackVer);
                    deviceElement.AppendChild(taggedString);
                }

                //OSPlatform
                if (!String.IsNullOrEmpty(ostype) && ostype.ToUpper().Contains("SERVER"))
                {
                    XmlElement taggedString = getElement("tagged_value", "taggedString");
                    taggedString.SetAttribute("name", "OSPlatform");
                    taggedString.SetAttribute("value", "Server");
                    deviceElement.AppendChild(taggedString);
                }
            }
        }
        #endregion

        #region ScapResults
        /// <summary>
        /// Produces scap_results, which holds oval_results (when the target has OVAL documents)
        /// followed by xccdf_results wrapping a rebuilt TestResult.
        /// </summary>
        private XmlElement getScapResults(BenchmarkTarget benchmarkTarget, XmlNode testResult)
        {
            XmlElement testResultElemnt = getElement("assessment", "TestResult");
            foreach (XmlAttribute att in testResult.Attributes)
            {
                // Attributes are set by local name with no namespace, so a prefixed attribute
                // loses its prefix and namespace in the copy.
                testResultElemnt.SetAttribute(att.LocalName, att.Value);
            }

            foreach (XmlNode childNode in testResult.ChildNodes)
            {
                // A deep ImportNode is needed because nodes owned by another XmlDocument cannot be
                // appended to _doc directly.
                testResultElemnt.AppendChild(_doc.ImportNode(childNode, true));
            }

            XmlElement xccdfResults = getElement("assessment", "xccdf_results");
            xccdfResults.AppendChild(testResultElemnt);


            XmlElement ovalResults = null;
            // With an empty collection no oval_results element is created. When the documents are
            // all null or have no root, an empty oval_results element is still added.
            if (benchmarkTarget.OvalResultDocuments.Count > 0)
            {
                ovalResults = getElement("assessment", "oval_results");
                foreach (KeyValuePair<string, XmlDocument> ovalResultPair in benchmarkTarget.OvalResultDocuments)
                {
                    if ((ovalResultPair.Value != null) && ovalResultPair.Value.DocumentElement != null)
                    {
                        // Each OVAL document's whole root element is embedded, not just its
                        // results section.
                        ovalResults.AppendChild(_doc.ImportNode(ovalResultPair.Value.DocumentElement, true));
                    }
                }
            }
            XmlElement scapResults = getElement("device", "scap_results");
            // oval_results, when present, is placed before xccdf_results inside scap_results.
            if (ovalResults != null)
            {
                scapResults.AppendChild(ovalResults);
            }
            scapResults.AppendChild(xccdfResults);

            return scapResults;
        }
        #endregion
    }

}
