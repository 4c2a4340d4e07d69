/*
 * Shared base of the report writers. Its constructor reads the job's xccdf-status.xml, turns each
 * successful Status entry into a BenchmarkTarget keyed by IP address, and starts an XmlDocument
 * with an XML declaration. Run calls the subclass's doRun, which builds on _doc using getElement
 * and the namespace map that subclasses fill.
 */
using System.Collections.Generic;
using System.Xml;
using BenchmarkReports.Entities;
using BenchmarkReports.Utility;
using System;
using System.IO;


namespace BenchmarkReports.Reports
{
    public abstract class BaseReport
    {
        #region Properties

        public string outputFile { get; protected set; }
        #endregion

        #region Public Methods
        public Dictionary<string, BenchmarkTarget> TargetIPs
        {
            get
            {
                return _targetIPs;
            }
        }       
        #endregion

        public string JobID { get; private set; }

        #region Members
        protected XmlDocument _doc;
        /// <summary>
        /// Holds only targets whose Reason text was exactly Success, compared case-sensitively;
        /// filled once in the constructor.
        /// </summary>
        protected Dictionary<string, BenchmarkTarget> _targetIPs = new Dictionary<string, BenchmarkTarget>();
        /// <summary>
        /// Maps each prefix to its namespace URI; the empty-string key is the default namespace.
        /// </summary>
        protected Dictionary<string, string> _nameSpaces = new Dictionary<string, string>();
        #endregion
        #region Constructor
        public BaseReport()
        {
        }


        /// <summary>
        /// A prefix not in _nameSpaces makes the indexer throw KeyNotFoundException, so every
        /// prefix used must be registered first.
        /// </summary>
        protected XmlElement getElement(string namespacePrefix, string nodeName)
        {
            string ns = _nameSpaces[namespacePrefix];
            return _doc.CreateElement(namespacePrefix, nodeName, ns);
        }

        public BaseReport(string jobID)
        {

            JobID = jobID;
            _doc = new XmlDocument();
            //get the target ips from the status file
            string homeOfHTTP = ProductPath.GetRetinaOutputPath();
            string pathToProcess = Path.Combine(homeOfHTTP, "xccdf");
            pathToProcess = Path.Combine(pathToProcess, jobID);

            string fileToProcess = Path.Combine(pathToProcess, "xccdf-status.xml");
            var mStatusDoc = new XmlDocument();
            mStatusDoc.XmlResolver = null;
            mStatusDoc.Load(fileToProcess);
            XmlNodeList statusNodes = mStatusDoc.SelectNodes("/xccdfStatus/Status");
            if (statusNodes != null)
                foreach (XmlNode status in statusNodes)
                {
                    XmlNode ipAddress = status.SelectSingleNode("IP");
                    XmlNode statusDetail = status.SelectSingleNode("Reason");
                    // Status entries lacking an IP or a Reason child are skipped.
                    if ((ipAddress != null) && (statusDetail != null))
                    {
                        BenchmarkTarget eachTarget = new BenchmarkTarget();
                        // A fresh GUID per target, so target IDs differ from one run to the next.
                        eachTarget.ID = Guid.NewGuid().ToString();
                        eachTarget.JobID = jobID;
                        eachTarget.IPAddress = ipAddress.InnerText;
                        // the engine writes "Success" or an error reason; only a scanned host has results to report
                        eachTarget.Status = statusDetail.InnerText == "Success" ? BenchmarkTarget.ScanStatus.success : BenchmarkTarget.ScanStatus.error;
                        // A second successful entry with the same IP makes Dictionary.Add throw
                        // ArgumentException.
                        if (eachTarget.Status == BenchmarkTarget.ScanStatus.success)
                            _targetIPs.Add(ipAddress.InnerText, eachTarget);
                    }
                }


            // add Xml Declaration
            XmlDeclaration newNode = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            // Added here so that subclasses append their root element after the declaration.
            _doc.AppendChild(newNode);

        }
        #endregion

        #region Methods
        /// <summary>
        /// Template method: subclasses do all their work in doRun.
        /// </summary>
        public void Run()
        {
            doRun();
        }

        protected abstract void doRun();

        protected string GetIdentifier()
        {
            return Guid.NewGuid().ToString();
        }
        #endregion
    }
}
