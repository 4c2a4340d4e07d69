/*
 * Builds file-system paths for report input and output from folder values stored under a fixed
 * HKLM registry key. The "output", "root" and "data" values each serve as the base for different
 * subfolders, and template and asset files are found by adding a file name.
 */
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using Microsoft.Win32;



namespace SCAPReport
{
    static class ProductPath
    {
        public static string GetRetinaOutputPath()
        {
            return getPath("output");
        }
        public static string GetRetinaReportPath()
        {
            return Path.Combine(getPath("root"), @"Reports\Temp\xccdf");
        }
        public static string GetJobOutputPath()
        {
            return Path.Combine(GetRetinaOutputPath(), "xccdf");
        }
        /// <summary>
        /// Returns the named string value, or an empty string when the key cannot be opened, so
        /// combined paths then become relative to the working directory.
        /// </summary>
        private static string getPath(string pathName)
        {
            string outputPath = "";
            using (RegistryKey path = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\pelsaTro\Retina\5.0\Paths"))
            {
                if (path != null)
                {
                    //get data folder
                    outputPath = (string)path.GetValue(pathName);
                }

            }

            return outputPath;
        }
        public static string GetXCCDFReportElement(string fileName)
        {
            string reportPath = Path.Combine(getPath("data"), @"Reports\Templates\SCAP\XCCDF");
            return Path.Combine(reportPath, fileName);
        }
        public static string GetReportAsset(string fileName)
        {
            string reportPath = Path.Combine(getPath("data"), @"Reports\Assets");
            return Path.Combine(reportPath, fileName);
        }

    }
}
