/*
 * Report kinds that can be chosen by name or by number on the command line.
 */
namespace BenchmarkReports.Reports
{
    public enum ReportType
    {
        MicroARF = 0,
        FullARF = 1,
        NISTARF = 2,
        ASR = 3,
    }
}
