/*
 * Provides one shared TraceSource, which the static constructor creates and equips with listeners
 * before Logger is first used. A file listener is added only when a machine-wide registry value
 * names a log folder. A console listener is always added after it, so errors still reach the
 * console.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;


namespace BenchmarkReports.Utility
{
    public static class Logging
    {
        public static TraceSource Logger;

        static Logging()
        {
            // Whether events reach the listeners also depends on the source's switch level, which
            // this code never sets.
            Logger = new TraceSource("pelsaTroLogging");
            init();
        }

        private static void init()
        {
            using (RegistryKey logKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\pelsaTro\\Retina\\5.0\\Paths"))
            {
                if (logKey != null)
                {
                    string logFolder = logKey.GetValue("Logs") as string;
                    if (!String.IsNullOrEmpty(logFolder))
                    {
                        // The file is placed in the folder named by the registry "Logs" value; a
                        // missing key or an empty value skips file logging entirely.
                        TextWriterTraceListener fileListener = new TextWriterTraceListener(Path.Combine(logFolder, "RetinaScanManager.log"));
                        fileListener.TraceOutputOptions = TraceOptions.DateTime | TraceOptions.ProcessId | TraceOptions.ThreadId;
                        Logger.Listeners.Add(fileListener);
                    }
                }
            }
            TextWriterTraceListener listener = new TextWriterTraceListener(Console.Out);
            // Each entry also records the date-time, the process ID and the thread ID, matching
            // the file listener.
            listener.TraceOutputOptions = TraceOptions.DateTime | TraceOptions.ProcessId | TraceOptions.ThreadId;
            Logger.Listeners.Add(listener);
        }
    }
}
