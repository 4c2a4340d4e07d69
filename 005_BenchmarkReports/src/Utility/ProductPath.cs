/*
 * Builds file system paths for reports from directory values read under a fixed key in
 * HKEY_LOCAL_MACHINE, combined with fixed subfolders.
 */
using System.IO;
using BenchmarkReports.Reports;
using Microsoft.Win32;

namespace BenchmarkReports.Utility
{
    internal static class ProductPath
    {
        public static string GetRetinaOutputPath()
        {
            return getPath("output");
        }

        public static string GetRetinaReportPath()
        {
            string rootPath = getPath("root");
            // Example: a root of C:\App gives C:\App\Reports\Temp\xccdf.
            return Path.Combine(rootPath, "Reports\\Temp\\xccdf");
        }

        public static string GetJobOutputPath()
        {
            string scanPath = getPath("scan");
            scanPath = Path.Combine(scanPath, "xccdf");
            return scanPath;
        }


        /// <summary>
        /// Returns an empty string when the key can't be opened; if the key opens but the value is
        /// missing, the cast yields null.
        /// </summary>
        private static string getPath(string pathName)
        {
            string path = "";
            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\pelsaTro\\Retina\\5.0\\Paths"))
            {

                if (regKey != null)
                {
                    path = (string)regKey.GetValue(pathName);
                }
            }
            return path;
        }

        public static string GetReportXSLPath(string xslFileName)
        {
            string xslDataPath = getPath("data");
            string xslPath = System.IO.Path.Combine(xslDataPath, "Reports\\Templates\\SCAP\\XCCDF");
            return System.IO.Path.Combine(xslPath, xslFileName);
        }

        /// <summary>
        /// Maps the report type to a schema folder version. For example, NISTARF with
        /// asset-reporting-format_1.1.0-draft.xsd gives
        /// &lt;data&gt;\Schemas\ARF\1.1\asset-reporting-format_1.1.0-draft.xsd. An unlisted type
        /// returns an empty string without reading the registry.
        /// </summary>
        public static string GetReportXSD(ReportType eReportType, string xsdFileName)
        {
            string reportType = "";
            switch (eReportType)
            {
                case ReportType.MicroARF:
                    reportType = "0.41Micro";
                    break;
                case ReportType.FullARF:
                    reportType = "0.41Full";
                    break;
                case ReportType.NISTARF:
                    reportType = "1.1";
                    break;
                default:
                    return "";
            }


            string xsdPath = System.IO.Path.Combine(getPath("data"), string.Format("Schemas\\ARF\\{0}", reportType));
            return System.IO.Path.Combine(xsdPath, xsdFileName);
        }
    }
}
