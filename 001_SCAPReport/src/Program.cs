/*
 * Command-line tool that turns the per-host XCCDF results of one scan job into a single PDF. Main
 * finds the job's record in the jobs log and loads the shared host stylesheet and CSS document
 * into static fields. generatePDFReport then renders a cover page from the job record and adds one
 * bookmarked page for each successful host, made by transforming that host's XCCDF output to HTML.
 * The static fields must be set before generatePDFReport runs, because the helpers read them. Any
 * exception thrown after argument checking is caught in Main and printed as an error block.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using System.Reflection;
using Winnovative.WnvHtmlConvert;
using Winnovative.WnvHtmlConvert.PdfDocument;
using System.Drawing;


namespace SCAPReport
{
    class Program
    {

        /// <summary>
        /// Compiled once in Main and reused by getHTMLReport for every host page.
        /// </summary>
        static XslCompiledTransform _xslTransform;
        /// <summary>
        /// Its root element is passed to each host transform as the CssStyle parameter.
        /// </summary>
        static XmlDocument _style;
        /// <summary>
        /// Base folder that holds the jobs log and one subfolder per job instance; it is set first
        /// in Main because validation and lookups build paths from it.
        /// </summary>
        static string _xccdfOutputFolder;

        static void Main(string[] args)
        {
            _xccdfOutputFolder = ProductPath.GetJobOutputPath();
            string fileOutput = "";
            string targetIP = "";
            string jobInstanceID = "";
            XmlNode jobNode = null;
            // Only an empty argument list shows usage; with a single argument, reading args[1]
            // throws and the catch below prints the error.
            if (args.Length == 0)
            {
                printUsage();
                return;
            }
            try
            {
                #region Command Line
                // args[0] reaches generatePDFReport as its output path and args[1] as the job
                // instance ID, since the call below passes them in that method's parameter order;
                // this matches the usage text.
                jobInstanceID = args[0];
                fileOutput = args[1];
                // Stops before any stylesheet is loaded when the job's result subfolder is
                // missing; the message is printed inside the check.
                if (!validateOutputFolder(fileOutput))
                {
                    return;
                }
                if (args.Length > 2)
                {
                    targetIP = args[2];

                }

                #endregion

                // Null when no jobLogItem has this instance ID; generatePDFReport then throws on
                // its first use of the node, and the catch reports it.
                jobNode = getJobInformation(fileOutput);
                _xslTransform = new XslCompiledTransform();
                _xslTransform.Load(ProductPath.GetXCCDFReportElement("xccdf_output.xsl"));
                _style = new XmlDocument();
                _style.Load(ProductPath.GetXCCDFReportElement("style.xml"));

                generatePDFReport(jobNode, jobInstanceID, fileOutput, targetIP);

            }
            catch (Exception ex)
            {
                printErrorMessage(ex.Message);
            }

        }

        private static void printUsage()
        {
            string cmd = Path.GetFileNameWithoutExtension(Assembly.GetCallingAssembly().Location) + ".exe";
            Console.WriteLine("Usage {0} ", cmd);
            Console.WriteLine();
            Console.WriteLine("       First Parameter (Required):       PDF Output File Name.");
            Console.WriteLine("       Second Parameter (Required):      Job InstanceID to generate Report for.");
            Console.WriteLine("       Third Parameter (Optional):      Target IP Address to generate Report for.");
            Console.WriteLine(@"Example: {0} {1} {2} {3}", cmd, @"c:\outputfolder\myfile.pdf", @"A606BA34173546F3881CCF18011FBF94",@"10.10.10.10");
            Console.WriteLine();
            
        }

        private static void generatePDFReport(XmlNode jobNode, string fileOutput,string jobInstanceID, string targetIP )
        {

            string scapXmlPath;
            string xPathExcludeIgnoreHosts = "";
            string scapOutputFolder, xmlFile;
            string jobName = "";
            string outputPath = "";

            
            // Job folder holding xccdf-status.xml and the per-host result files.
            scapXmlPath = Path.Combine(_xccdfOutputFolder, jobInstanceID);
            XmlNode jobNameNode = jobNode.SelectSingleNode("JobName");
            if (jobNameNode != null)
            {
                jobName = jobNameNode.InnerText;
            }

            if (string.IsNullOrEmpty(fileOutput))
            {
                scapOutputFolder = scapXmlPath;
                xmlFile = jobName;
                if (string.IsNullOrEmpty(targetIP))
                {
                    outputPath = string.Format("{0} {1}.pdf", xmlFile, jobInstanceID);
                    // Keeps only hosts whose Status entry has Reason 'Success'; the target form
                    // also requires the IP text to equal the given address, so an unmatched
                    // address yields a PDF with only the cover.
                    xPathExcludeIgnoreHosts = "/xccdfStatus/Status/IP[../Reason = 'Success']";
                }
                else
                {
                    outputPath = string.Format("{0} {1} {2}.pdf", xmlFile, jobInstanceID, targetIP);
                    xPathExcludeIgnoreHosts = string.Format("/xccdfStatus/Status/IP[text() = '{0}' and ../Reason = 'Success']",targetIP);
                }
                outputPath = Path.Combine(scapOutputFolder, outputPath);
            }
            else
            {
                outputPath = fileOutput;
                if (string.IsNullOrEmpty(targetIP))
                {
                    xPathExcludeIgnoreHosts = "/xccdfStatus/Status/IP[../Reason = 'Success']";
                }
                else
                {
                    xPathExcludeIgnoreHosts = string.Format("/xccdfStatus/Status/IP[text() = '{0}' and ../Reason = 'Success']", targetIP);
                }
            }
 
            

                XmlDocument scapXMLOutput = new XmlDocument();
                scapXMLOutput.Load(Path.Combine(scapXmlPath, "xccdf-status.xml"));
                XmlNodeList nodes = scapXMLOutput.SelectNodes(xPathExcludeIgnoreHosts);

                PdfConverter pdfConverter = new PdfConverter();
                //serial key for retina output.
                pdfConverter.LicenseKey = "YOUR-LICENSE-KEY";
                addFooter(pdfConverter);


                // The cover HTML starts the document; each selected host then gets a new page with
                // its report placed at the top-left and a bookmark titled with its IP, in
                // status-file order.
                Document pdfDoc = pdfConverter.GetPdfDocumentObjectFromHtmlString(getCoverPage(jobNode));
                foreach (XmlNode node in nodes)
                {
                    String targetIPAddress = node.InnerText;
                    PdfPage pdfPage = pdfDoc.Pages.AddNewPage();
                    HtmlToPdfElement element = new HtmlToPdfElement(0, 0, getHTMLReport(scapXmlPath, targetIPAddress), null);
                    pdfPage.AddElement(element);
                    pdfDoc.AddBookmark(targetIPAddress, new ExplicitDestination(pdfPage));
                }
                pdfDoc.Save(outputPath);
          
        }

        /// <summary>
        /// The footer has no text, only a line above it and black page numbers of size 7.
        /// </summary>
        private static void addFooter(PdfConverter pdfConverter)
        {
            pdfConverter.PdfDocumentOptions.ShowFooter = true;


            pdfConverter.PdfFooterOptions.FooterText = "";
            pdfConverter.PdfFooterOptions.FooterHeight = 25;


            // set the footer text font to Verdana
            pdfConverter.PdfFooterOptions.FooterTextFontType = PdfFontType.Verdana;

            // display a line above the footer
            pdfConverter.PdfFooterOptions.DrawFooterLine = true;

            pdfConverter.PdfFooterOptions.PageNumberTextColor = Color.Black;
            pdfConverter.PdfFooterOptions.PageNumberTextFontSize = 7;
            pdfConverter.PdfFooterOptions.ShowPageNumber = true;
        }

        /// <summary>
        /// Transforms "&lt;ip&gt;-xccdf-out.xml" from the job folder with the shared stylesheet;
        /// when that file is absent the result is an empty string, so the host still gets a blank
        /// page and a bookmark.
        /// </summary>
        private static string getHTMLReport(string scapOutputFolder, string ip)
        {

            string xccdfFile = string.Format("{0}-xccdf-out.xml", ip);
            xccdfFile = Path.Combine(scapOutputFolder, xccdfFile);

            XsltArgumentList xslArg = new XsltArgumentList();
            xslArg.AddParam("CssStyle", "", _style.DocumentElement);
            System.Text.StringBuilder sSB = new System.Text.StringBuilder();
            if (File.Exists(xccdfFile))
            {
                using (StringWriter stringw = new StringWriter(sSB))
                {

                    _xslTransform.Transform(xccdfFile, xslArg, stringw);
                }
            }

            return sSB.ToString();

        }

        /// <summary>
        /// Loads xccdf-jobs.xml from the base folder and returns the first jobLogItem whose
        /// InstanceID child equals the given ID.
        /// </summary>
        private static XmlNode getJobInformation(string jobInstanceID)
        {

            string outputXml = Path.Combine(_xccdfOutputFolder, "xccdf-jobs.xml");
            XmlDocument jobXmlDoc = new XmlDocument();
            jobXmlDoc.Load(outputXml);
            string xPathJobInstID = string.Format("xccdfJobLog/jobLogItem[InstanceID = '{0}']", jobInstanceID);
            XmlNode jobNode = jobXmlDoc.SelectSingleNode(xPathJobInstID);
            return jobNode;

        }

        /// <summary>
        /// Loads coverpage.xsl on every call and transforms the job record itself, passing the
        /// start and end times as strings formatted for the current culture.
        /// </summary>
        private static string getCoverPage(XmlNode job)
        {

            StringBuilder sSB = new System.Text.StringBuilder();
            string xslPath = ProductPath.GetXCCDFReportElement("coverpage.xsl");

            XslCompiledTransform xslCoverPage = new XslCompiledTransform();
            xslCoverPage.Load(xslPath);

            string strStartTime = job["startTime"].InnerText;
            string strEndTime = job["endTime"].InnerText;
            DateTime startTime = DateTime.MinValue;
            // An unparseable time leaves DateTime.MinValue, which is still passed to the
            // stylesheet as text.
            DateTime.TryParse(strStartTime, out startTime);
            DateTime endTime = DateTime.MinValue;
            DateTime.TryParse(strEndTime, out endTime);
            XsltArgumentList arg = new XsltArgumentList();
            arg.AddParam("startTime", "", startTime.ToString());
            arg.AddParam("endTime", "", endTime.ToString());
            using (StringWriter stringw = new StringWriter(sSB))
            {


                xslCoverPage.Transform(job, arg, stringw);

            }
            return sSB.ToString();
        }

        /// <summary>
        /// Checks only that a subfolder with the given name exists under the base folder; the PDF
        /// output path is not checked here.
        /// </summary>
        private static bool validateOutputFolder(string jobInstanceID)
        {
            string scapXmlPath = Path.Combine(_xccdfOutputFolder, jobInstanceID);
            DirectoryInfo jobFolder = new DirectoryInfo(scapXmlPath);
            if (!jobFolder.Exists)
            {
                printErrorMessage(String.Format("Output Folder does not exist"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prints a framed block to standard output; both the folder check and Main's catch report
        /// through here.
        /// </summary>
        private static void printErrorMessage(string message)
        {
            Console.WriteLine("=====================Error Generating SCAP PDF Report==============================");
            Console.WriteLine(string.Format("Error: {0}", message));
            Console.WriteLine("===================================================================================");
        }
    }


}
