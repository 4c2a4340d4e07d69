/*
 * Writes one asset-report-collection document for a job in the NIST asset reporting format 1.1.
 * doRun creates the root and four empty containers, then processes each successfully scanned
 * target. For each one it loads the XCCDF result and adds relationship entries, a report holding
 * the target's TestResult and an asset holding its IP address. On the first target only, it also
 * adds the shared report request holding the benchmark. A running id starting at 1 ties each
 * target's report_N and asset_N together, every report points to the single report_request_1, and
 * the finished tree is saved to the job's file under the report folder.
 */
using System.Xml;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using BenchmarkReports.Utility;
using BenchmarkReports.Entities;
using System.Web;
using System.IO;

namespace BenchmarkReports.Reports.ARF.NIST
{
    public class NISTARF:BaseReport
    {
        #region Members
        /// <summary>
        /// initRoot creates these containers, the get* methods fill them, and doRun attaches them
        /// to root.
        /// </summary>
        private XmlElement root;
        private XmlElement relations;
        private XmlElement reportRequests;
        private XmlElement assets;
        private XmlElement reports;
        /// <summary>
        /// Stays null until the first target is processed; once it is set, later targets do not add
        /// a second request.
        /// </summary>
        private XmlElement reportRequest;
        private string xsdFile = "";
        protected ReportType reportType = ReportType.NISTARF;
        /// <summary>
        /// Numbers the current target: the first gets report_1 and asset_1, the second report_2 and
        /// asset_2, and so on.
        /// </summary>
        private int id = 1;
        #endregion

        #region Contructor and Destructors
        public NISTARF(string jobID)
            : base(jobID)
        {
            // init sets outputFile and xsdFile first. The namespaces are registered afterward;
            // getElement can only find prefixes registered here, and the empty key stands for the
            // default ARF namespace.
            init();
            _nameSpaces.Add("ai", "http://scap.nist.gov/schema/asset-identification/1.1");
            _nameSpaces.Add("core", "http://scap.nist.gov/schema/reporting-core/1.1");
            _nameSpaces.Add("xlink", "http://www.w3.org/1999/xlink");
            _nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            _nameSpaces.Add("arfvocab", "http://scap.nist.gov/vocabulary/arf/relationships/1.0#");
            _nameSpaces.Add("", "http://scap.nist.gov/schema/asset-reporting-format/1.1");
        }
        #endregion

        protected override void doRun()
        {          
            // initRoot must run first because getContents appends into the containers it creates.
            initRoot();
            getContents();
            root.AppendChild(relations);
            root.AppendChild(reportRequests);
            root.AppendChild(assets);
            root.AppendChild(reports);
            _doc.AppendChild(root);
            _doc.Save(outputFile);
        }

        protected void initRoot()
        {
            root = _doc.CreateElement("asset-report-collection", "http://scap.nist.gov/schema/asset-reporting-format/1.1");
            XmlAttribute attch = _doc.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            attch.Value = string.Format("{0} {1}", "http://scap.nist.gov/schema/asset-reporting-format/1.1", HttpUtility.UrlPathEncode(ProductPath.GetReportXSD(reportType,xsdFile)));
            root.SetAttributeNode(attch);
            foreach (KeyValuePair<string,string> ns in _nameSpaces)
            {
                if (string.IsNullOrEmpty(ns.Key))
                {
                    root.SetAttribute("xmlns", ns.Value);
                }
                else
                {
                    root.SetAttribute(string.Format("xmlns:{0}", ns.Key), ns.Value);
                }
            }               
            // The empty prefix gives unprefixed elements in the default ARF namespace.
            relations=getElement("core", "relationships");
            reportRequests = getElement("", "report-requests");
            assets = getElement("ai", "assets");
            reports = getElement("", "reports");
        }

        private void getContents()
        {

            foreach (BenchmarkTarget target in TargetIPs.Values)
            {
                // Each target's XCCDF result is read from disk just before its content is
                // generated.
                target.LoadXCCDFResult();
                getContent(target);
            }
        }

        private void getContent(BenchmarkTarget target)
        {
            // getReport must run before getReportRequest, because on the first target
            // getReportRequest removes TestResult from the loaded document after getReport has
            // copied it.
            getRelationship(target);
            getReport(target);
            getAsset(target);
            getReportRequest(target);
            // Advancing only after all four parts keeps one target's relationships, report and
            // asset on the same number.
            id++;
        }

        /// <summary>
        /// Adds seven relationships with the report as subject: createdFor points to the shared
        /// request, hasMetadata to the report itself, and the other five to the target's asset.
        /// </summary>
        private void getRelationship(BenchmarkTarget target)
        {
            string report_id = string.Format("report_{0}",id);
            string asset_id = string.Format("asset_{0}",id);
            string request_id = "report_request_1";
            XmlElement isAbout = getElement("core", "relationship");
            isAbout.SetAttribute("type", "arfvocab:isAbout");
            isAbout.SetAttribute("subject",report_id);
            isAbout.AppendChild(getRef(asset_id));
            relations.AppendChild(isAbout);


            XmlElement createdFor = getElement("core", "relationship");
            createdFor.SetAttribute("type", "arfvocab:createdFor");
            createdFor.SetAttribute("subject", report_id);
            createdFor.AppendChild(getRef(request_id));
            relations.AppendChild(createdFor);

            XmlElement retrievedFrom = getElement("core", "relationship");
            retrievedFrom.SetAttribute("type", "arfvocab:retrievedFrom");
            retrievedFrom.SetAttribute("subject", report_id);
            retrievedFrom.AppendChild(getRef(asset_id));
            relations.AppendChild(retrievedFrom);

            XmlElement createdBy = getElement("core", "relationship");
            createdBy.SetAttribute("type", "arfvocab:createdBy");
            createdBy.SetAttribute("subject", report_id);
            createdBy.AppendChild(getRef(asset_id));
            relations.AppendChild(createdBy);

            XmlElement hasSource = getElement("core", "relationship");
            hasSource.SetAttribute("type", "arfvocab:hasSource");
            hasSource.SetAttribute("subject", report_id);
            hasSource.AppendChild(getRef(asset_id));
            relations.AppendChild(hasSource);

            XmlElement emittedBy = getElement("core", "relationship");
            emittedBy.SetAttribute("type", "arfvocab:emittedBy");
            emittedBy.SetAttribute("subject", report_id);
            emittedBy.AppendChild(getRef(asset_id));
            relations.AppendChild(emittedBy);

            XmlElement hasMetadata = getElement("core", "relationship");
            hasMetadata.SetAttribute("type", "arfvocab:hasMetadata");
            hasMetadata.SetAttribute("subject", report_id);
            hasMetadata.AppendChild(getRef(report_id));
            relations.AppendChild(hasMetadata);
        }


        private void getAsset(BenchmarkTarget target)
        {
            IPAddress ipAddress=null;
            XmlElement nodeIP=null;
            // A host name or any text that does not parse as an address leaves nodeIP null, and no
            // asset element is written for that target.
            if (IPAddress.TryParse(target.IPAddress, out ipAddress))
            {
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    nodeIP = getElement("ai", "IPv4");
                }
                if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    nodeIP =getElement("ai", "IPv6");
                }
            }
            if (nodeIP !=null)
            {
                nodeIP.InnerText = target.IPAddress;
                XmlElement ip_address = getElement("ai", "ip-address");
                ip_address.AppendChild(nodeIP);

                XmlElement connection = getElement("ai", "connection");
                connection.AppendChild(ip_address);

                XmlElement connections = getElement("ai", "connections");
                connections.AppendChild(connection);

                // The address ends up nested as asset, computing-device, connections, connection,
                // ip-address and then the IPv4 or IPv6 element.
                XmlElement computing_device = getElement("ai","computing-device");
                computing_device.AppendChild(connections);

                XmlElement asset = getElement("ai", "asset");
                asset.SetAttribute("id", string.Format("asset_{0}",id));
                asset.AppendChild(computing_device);

                assets.AppendChild(asset);
            }
        }

        private void getReport(BenchmarkTarget target)
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(target.XccdfResultDocument.NameTable);
            nsmgr.AddNamespace("cdf", "http://checklists.nist.gov/xccdf/1.1");            
            // Selects the TestResult under the XCCDF 1.1 Benchmark root. ImportNode makes a deep
            // copy owned by _doc, because a node from another document cannot be appended
            // directly.
            XmlNode benchmark = target.XccdfResultDocument.SelectSingleNode("/cdf:Benchmark/cdf:TestResult", nsmgr);
            XmlElement content = getElement("", "content");
            content.AppendChild(_doc.ImportNode(benchmark, true));


            XmlElement report = getElement("", "report");
            report.SetAttribute("id", string.Format("report_{0}", id));
            report.AppendChild(content);
            reports.AppendChild(report);
        }

        private void getReportRequest(BenchmarkTarget target)
        {
            // Built once, from the first target: the whole Benchmark is copied after its
            // TestResult is removed, so the request carries the checklist without that host's
            // results.
            if (reportRequest == null)
            {
                reportRequest = getElement("", "report-request");
                reportRequest.SetAttribute("id","report_request_1");
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(target.XccdfResultDocument.NameTable);
                nsmgr.AddNamespace("cdf", "http://checklists.nist.gov/xccdf/1.1");
                XmlNode benchmark = target.XccdfResultDocument.SelectSingleNode("/cdf:Benchmark", nsmgr);
                XmlNode testResult =target.XccdfResultDocument.SelectSingleNode("/cdf:Benchmark/cdf:TestResult",nsmgr);
                // This changes the target's XccdfResultDocument in place, not a copy.
                target.XccdfResultDocument.DocumentElement.RemoveChild(testResult);
                reportRequest.AppendChild(_doc.ImportNode(benchmark,true));
                reportRequests.AppendChild(reportRequest);
            }
        }

        /// <summary>
        /// Wraps an id in a core:ref element, which serves as the object of a relationship.
        /// </summary>
        private XmlElement getRef(string inner)
        {
            XmlElement refEle =getElement("core", "ref");
            refEle.InnerText = inner;
            return refEle;
        }

        private void init()
        {
            // Example: job 42 writes <root>\Reports\Temp\xccdf\42_NISTARF11.xml. xsdFile is later
            // passed to ProductPath.GetReportXSD to build the schema location.
            outputFile = Path.Combine(ProductPath.GetRetinaReportPath(), string.Format("{0}_NISTARF11.xml",JobID));
            xsdFile = "asset-reporting-format_1.1.0-draft.xsd";
        }
    }
}
