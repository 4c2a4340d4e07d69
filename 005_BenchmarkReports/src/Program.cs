/*
 * Command-line entry point that turns a job ID and a report type name into a generated report
 * file. It checks that the job's xccdf result folder exists, parses the type name into ReportType,
 * asks ReportManager for the matching report object, runs it and prints the output path. Each
 * return statement gives exit code 0, and failures are both traced through Logging and printed.
 */
using System;
using System.IO;
using BenchmarkReports.Utility;
using System.Diagnostics;
using BenchmarkReports.Reports;

namespace BenchmarkReports
{
    class Program
    {
        static int Main(string[] args)
        {
            // With no arguments only the usage routine runs; any argument count other than zero or
            // two skips both branches and reaches the final return without doing anything.
            if (args.Length == 0)
            {
                PrintUsage();
                return 0;
            }

            if (args.Length == 2)
            {
                // These are declared before the try so the outer catch can still put them in its
                // log message, even when the failure happens early.
                string jobID = "";
                string reportTypeStr = "";
                try
                {
                    jobID = args[0];
                    reportTypeStr = args[1];
                    ReportType reportType;

                    // The job must already have a result folder named after its ID under the xccdf
                    // output folder. This check runs before the type is parsed, so an unknown job
                    // is reported even when the type is also wrong.
                    string XCCDFFolder = Path.Combine(ProductPath.GetRetinaOutputPath(), "xccdf");
                    XCCDFFolder = Path.Combine(XCCDFFolder, jobID);
                    DirectoryInfo di = new DirectoryInfo(XCCDFFolder);
                    if (!di.Exists)
                    {
                        Console.WriteLine(String.Format("=========== Requested job instance does not exist : {0} ===========", jobID));
                        Console.WriteLine("Report is not generated.");
                        Console.WriteLine("=================================");
                        return 0;
                    }
                    try
                    {
                        // Parsing ignores case, so "fullarf" selects FullARF; a name that is not
                        // in the enum throws and is reported as an invalid type.
                        reportType = (ReportType)Enum.Parse(typeof(ReportType), reportTypeStr, true);
                    }
                    catch(Exception)
                    {
                        Console.WriteLine(String.Format("=========== Invalid report type: {0} ===========", reportTypeStr));
                        Console.WriteLine("Use one of the following types: MicroARF, FullARF or NISTARF");
                        Console.WriteLine("=================================");
                        return 0;
                    }

                    ReportManager reportManager = new ReportManager();
                    BaseReport report = reportManager.GetReport(jobID, reportType);
                    report.Run();

                    Console.WriteLine(String.Format("Report Generated: {0}", report.outputFile));
                }
                catch (Exception e)
                {
                    Logging.Logger.TraceEvent(TraceEventType.Error, 0, String.Format("Error running report: JobID:{0}:ReportType:{1}:Error:{2}", jobID, reportTypeStr, e));
                    Console.WriteLine("Error Generating Report: " + e); //Report to console in case we can't write to the log
                }
            }
            return 0;
        }

        private static void PrintUsage()
        {
        }
    }
}
