/*
 * Factory that builds a new report object for one job ID from a ReportType and returns it as a
 * BaseReport.
 */
using BenchmarkReports.Reports.ARF.DOD;
using BenchmarkReports.Reports.ARF.NIST;

namespace BenchmarkReports
{
    public class ReportManager
    {
        public ReportManager()
        {
        }

        public Reports.BaseReport GetReport(string jobID, Reports.ReportType reportType)
        {
            Reports.BaseReport report = null;
            // Only MicroARF, FullARF and NISTARF have cases. Any other value, such as ASR, leaves
            // report null, and that null is returned.
            switch (reportType)
            {
                case Reports.ReportType.MicroARF:
                    report = new MicroARF(jobID); 
                    break;
                case Reports.ReportType.FullARF:
                    report = new FullARF(jobID); 
                    break;
                case Reports.ReportType.NISTARF:
                    report = new NISTARF(jobID); 
                    break;
                default:
                    break;
            }
            return report;
        }
    }
}
