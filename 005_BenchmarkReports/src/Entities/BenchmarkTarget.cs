/*
 * Holds one scanned host of a job and loads that host's result files from the job's xccdf output
 * folder into XML documents. The folder is the registry "output" path plus "xccdf" and JobID, so
 * JobID and IPAddress must be set before any load call. The LoadXCCDFResult overloads read
 * {IP}-xccdf-out.xml into XccdfResultDocument, either as is or through an XSL transform.
 * LoadOVALResultDocuments fills OvalResultDocuments with the host's OVAL result files after
 * removing their definitions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Xsl;
using System.Globalization;
using System.Text;
using BenchmarkReports.Utility;


namespace BenchmarkReports.Entities
{
    public class BenchmarkTarget
    {
        public enum ScanStatus
        {
            error,
            success,
        }

        /// <summary>
        /// Identifier set by the report base class to a new GUID per target; the DOD report writes
        /// it as the device record identifier.
        /// </summary>
        public string ID { get; set; }

        public ScanStatus Status { get; set; }

        public string IPAddress { get; set; }

        public string JobID { get; set; }


        /// <summary>
        /// Null until one of the LoadXCCDFResult overloads runs; the NIST report removes the
        /// TestResult node from the first target's document in place.
        /// </summary>
        public XmlDocument XccdfResultDocument { get; private set; }

        public Dictionary<string, XmlDocument> OvalResultDocuments { get; private set; }

        private string getXccdfOutputPath()
        {
            string xccdfOutPath = System.IO.Path.Combine(getOutputFolder(), String.Format("{0}-xccdf-out.xml", IPAddress));
            return xccdfOutPath;
        }

        private string getOutputFolder()
        {
            string reportOutputPath = ProductPath.GetRetinaOutputPath();
            string fileNameOutputPath = Path.Combine(reportOutputPath, "xccdf");
            fileNameOutputPath = Path.Combine(fileNameOutputPath, JobID);
            return fileNameOutputPath;
        }

        public void LoadXCCDFResult()
        {

            string fileNameOutputPath = getXccdfOutputPath();
            //read from the file and create XccdfResultDocument
            XccdfResultDocument = new XmlDocument();
            // A null resolver keeps the loader from fetching DTDs or other external resources that
            // the file refers to.
            XccdfResultDocument.XmlResolver = null;
            XccdfResultDocument.Load(fileNameOutputPath);
        }

        /// <summary>
        /// Runs the raw result file through the named stylesheet from the XCCDF templates folder
        /// and parses the transformed text, so XccdfResultDocument holds the stylesheet's output
        /// rather than the file itself.
        /// </summary>
        public void LoadXCCDFResult(string strXSL)
        {
            string fileNameOutputPath = getXccdfOutputPath();
            StringBuilder sb1 = new StringBuilder();
            StringWriter sw1 = new StringWriter(sb1);
            XslCompiledTransform xslt1 = new XslCompiledTransform();
            xslt1.Load(ProductPath.GetReportXSLPath(strXSL));
            xslt1.Transform(fileNameOutputPath, null, sw1);
            XccdfResultDocument = new XmlDocument();
            XccdfResultDocument.LoadXml(sb1.ToString());
        }


        public void LoadOVALResultDocuments()
        {
            // Replaced on each call, so documents from an earlier load do not accumulate.
            OvalResultDocuments = new Dictionary<string, XmlDocument>();
            DirectoryInfo fileDir = new DirectoryInfo(getOutputFolder());

            foreach (FileInfo file in fileDir.GetFiles())
            {
                string name = file.Name;
                // The IP prefix and the OVAL-out.xml suffix are compared case-insensitively, but
                // the "cpe" exclusion is case-sensitive.
                if (name.StartsWith(IPAddress, true, CultureInfo.InvariantCulture) && name.EndsWith("OVAL-out.xml", true, CultureInfo.InvariantCulture) && !name.Contains("cpe"))
                {
                    XmlDocument resultDoc = new XmlDocument();
                    resultDoc.XmlResolver = null;
                    resultDoc.Load(file.FullName);
                    if (resultDoc.DocumentElement != null)
                    {
                        XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultDoc.NameTable);
                        nsmgr.AddNamespace("oval-res", "http://oval.mitre.org/XMLSchema/oval-results-5");
                        nsmgr.AddNamespace("oval-def", "http://oval.mitre.org/XMLSchema/oval-definitions-5");
                        XmlNode definitionNode = resultDoc.SelectSingleNode("/oval-res:oval_results/oval-def:oval_definitions", nsmgr);
                        if (definitionNode != null)
                        {
                            // Removing the embedded oval_definitions leaves only the results part,
                            // which is stored under the file name.
                            resultDoc.DocumentElement.RemoveChild(definitionNode);
                        }
                        OvalResultDocuments.Add(file.Name, resultDoc);
                    }
                }
            }

        }
    }
}
