/*
 * Base for the DOD assessment report writers: it builds an AssessmentReport root with schema
 * location and namespace declarations, appends one reportObject per successfully scanned target,
 * and saves the document to outputFile. For each target the subclass first loads results through
 * loadResult and then builds the device element through getDevice, which can use getDeviceID and
 * getIdentifiers as building blocks. init, called from the constructor, is where a subclass sets
 * values such as reportType, xsdFile and outputFile before the report runs.
 */
using System.Xml;
using BenchmarkReports.Utility;
using BenchmarkReports.Entities;
using System.Web;

namespace BenchmarkReports.Reports.ARF.DOD
{
    public abstract class BaseDODARF:BaseReport
    {
        #region Members
        protected ReportType reportType;
        #endregion 
        #region Constructor

        /// <summary>
        /// init runs after BaseReport has read the status file but before any subclass constructor
        /// body, so it cannot rely on values assigned there.
        /// </summary>
        public BaseDODARF(string jobID)
            : base(jobID)
        {
            init();        
        }
        #endregion 

        #region Implimentaion
        /// <summary>
        /// BaseReport has already put the XML declaration into _doc, so the root goes in after it.
        /// </summary>
        protected override void doRun()
        {
            _doc.AppendChild(getRoot());
            _doc.Save(outputFile);
        }
        #endregion 

        protected XmlElement getDeviceID(BenchmarkTarget benchmarkTarget)
        {
            // The cndc, device and assessment_report prefixes must be registered in _nameSpaces;
            // otherwise getElement throws KeyNotFoundException.
            XmlElement resource = getElement("cndc", "resource");
            resource.InnerText = "";

            XmlElement recordIdentifier = getElement("cndc", "record_identifier");
            recordIdentifier.InnerText = benchmarkTarget.ID;

            XmlElement deviceID = getElement("device", "device_ID");
            deviceID.AppendChild(resource);
            deviceID.AppendChild(recordIdentifier);
            return deviceID;
        }

        /// <summary>
        /// Takes the host name from the cdf:target child of the given TestResult node in the XCCDF
        /// 1.1 namespace; when that child is missing, host_name stays empty.
        /// </summary>
        protected XmlElement getIdentifiers(BenchmarkTarget benchmarkTarget, XmlNode testResult)
        {
            string fullName = "";

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(benchmarkTarget.XccdfResultDocument.NameTable);
            nsmgr.AddNamespace("cdf", "http://checklists.nist.gov/xccdf/1.1");
            XmlNode target = testResult.SelectSingleNode("cdf:target",nsmgr);
            if (target != null)
            {
                fullName = target.InnerText;
            }

            XmlElement realm = getElement("device", "realm");
            realm.InnerText = "";

            XmlElement hostName = getElement("device", "host_name");
            hostName.InnerText = fullName;

            XmlElement fqdn = getElement("device", "FQDN");
            fqdn.AppendChild(realm);
            fqdn.AppendChild(hostName);

            XmlElement identifiers = getElement("device", "identifiers");
            identifiers.AppendChild(fqdn);
            return identifiers;
        }

        protected XmlElement getRoot()
        {
            XmlElement root = _doc.CreateElement("AssessmentReport", "http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41");
            XmlAttribute attch = _doc.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            // schemaLocation pairs the namespace with the local XSD path; URL path encoding turns
            // spaces in that path into %20.
            attch.Value = string.Format("{0} {1}", "http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41", HttpUtility.UrlPathEncode(ProductPath.GetReportXSD(reportType, xsdFile)));
            root.SetAttributeNode(attch);
            foreach (var pair in _nameSpaces)
            {
                // An empty prefix becomes the default xmlns declaration.
                if (string.IsNullOrEmpty(pair.Key))
                {
                    root.SetAttribute("xmlns", pair.Value);
                }
                else
                {
                    root.SetAttribute(string.Format("xmlns:{0}", pair.Key), pair.Value);
                }
            }

            foreach (BenchmarkTarget target in TargetIPs.Values)
            {
                root.AppendChild(getReportObject(target));
            }
            return root;
        }

        private XmlElement getReportObject(BenchmarkTarget benchmarkTarget)
        {
            // load result                   
            loadResult(benchmarkTarget);
            XmlElement device = getDevice(benchmarkTarget);
            XmlElement reportObject = getElement("assessment_report", "reportObject");
            reportObject.AppendChild(device);
            return reportObject;
        }

        protected abstract XmlElement getDevice(BenchmarkTarget t);
        protected abstract void loadResult(BenchmarkTarget t);
        protected abstract void init();
        protected string xsdFile = "";
    }
}
