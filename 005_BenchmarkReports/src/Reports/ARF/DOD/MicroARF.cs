/*
 * Builds the smaller ARF variant, in which each device entry carries only its ID, its identifiers
 * and a copy of the XCCDF TestResult, with no configuration, tagged data or OVAL content. Results
 * are loaded through a dedicated XSL transform, and only the XCCDF result document is read. The
 * output file is the job ID followed by _DODMicroARF.xml in the report folder.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using BenchmarkReports.Entities;
using BenchmarkReports.Reports;
using BenchmarkReports.Utility;


namespace BenchmarkReports.Reports.ARF.DOD
{
    public class MicroARF : BaseDODARF
    {
        /// <summary>
        /// Registers only the core assessment namespaces plus xsi, which the comment ties to
        /// nillable elements. The empty prefix makes the assessment report namespace the default.
        /// </summary>
        public MicroARF(string jobID) : base(jobID)
        {
            //DOD MicroARF ns
            _nameSpaces.Add("cdf", "http://checklists.nist.gov/xccdf/1.1");
            _nameSpaces.Add("cndc", "http://metadata.dod.mil/mdr/ns/netops/net_defense/cnd-core/0.41");
            _nameSpaces.Add("assessment", "http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment/0.41");
            _nameSpaces.Add("assessment_report", "http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41");
            _nameSpaces.Add("device", "http://metadata.dod.mil/mdr/ns/netops/shared_data/device/0.41");
            //nil:nillable 
            _nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

            //default namespace
            _nameSpaces.Add("", "http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41");
        }

        protected override void init()
        {
            outputFile = Path.Combine(ProductPath.GetRetinaReportPath(), String.Format("{0}_DODMicroARF.xml", JobID));
            xsdFile = "assessment_report.xsd";
        }

        /// <summary>
        /// Unlike FullARF, no OVAL documents are loaded, and getDevice here reads only
        /// XccdfResultDocument.
        /// </summary>
        protected override void loadResult(BenchmarkTarget benchmarkTarget)
        { 
            benchmarkTarget.LoadXCCDFResult("GetXCCDFTestResultForMicroARF.xsl");
        }

        protected override XmlElement getDevice(BenchmarkTarget benchmarkTarget)
        {
            XmlNamespaceManager ccdfResultNSMgr = new XmlNamespaceManager(benchmarkTarget.XccdfResultDocument.NameTable);
            ccdfResultNSMgr.AddNamespace("cdf", "http://checklists.nist.gov/xccdf/1.1");
            // The TestResult found at this path is passed to both getIdentifiers and
            // getScapResults.
            XmlNode testResult = benchmarkTarget.XccdfResultDocument.SelectSingleNode("/cdf:Benchmark/cdf:TestResult", ccdfResultNSMgr);

            XmlElement deviceNode = getElement("assessment_report", "device");

            //device ID
            deviceNode.AppendChild(getDeviceID(benchmarkTarget));

            ////Identifiers
            deviceNode.AppendChild(getIdentifiers(benchmarkTarget, testResult));
          
            //ScapResults
            deviceNode.AppendChild(getScapResults(testResult));

            return deviceNode;
        }

        #region ScapResults
        /// <summary>
        /// Rebuilds the TestResult as an assessment element. Attributes are copied by local name
        /// with no namespace, and each child is deep-imported because nodes from the result
        /// document cannot be appended to _doc directly. The result is wrapped as scap_results &gt;
        /// xccdf_results &gt; TestResult.
        /// </summary>
        private XmlElement getScapResults(XmlNode testResult)
        {
            //scap_results
            XmlElement testResultElemnt = getElement("assessment", "TestResult");
            foreach (XmlAttribute att in testResult.Attributes)
            {  
               testResultElemnt.SetAttribute(att.LocalName, att.Value);
            }

            foreach (XmlNode childNode in testResult.ChildNodes)
            {
                testResultElemnt.AppendChild(_doc.ImportNode(childNode, true));
            }

            
            XmlElement xccdfResults = getElement("assessment", "xccdf_results");
            xccdfResults.AppendChild(testResultElemnt);

            XmlElement scapResults = getElement("device", "scap_results");
            scapResults.AppendChild(xccdfResults);

            return scapResults;
        }
        #endregion
    }
 
}
