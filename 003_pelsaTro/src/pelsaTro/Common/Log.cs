using System;
using System.Diagnostics;
using System.IO;

namespace pelsaTro.Common
{
    /// <summary>
    /// The engine's trace log. Every writeline form goes to one TraceSource (Logger); Init adds the
    /// log file &lt;Logs&gt;\&lt;yyyyMMdd&gt;_XCCDFEngine.log, the Logs folder being read from the registry.
    /// </summary>
    public static class Log
    {
        public enum LogArea
        {
            General = 0,
            LogEngine,
            LogOval,
            LogExecption,
            error,
            Reporter,
            Collect,
            CollectObject,
            OVAL,
            OVALInternal,
            OVALFamily,
            OvalProcessing,
            ProcessOvalDef,
            ComponentService,
            CoreScanner,
            Capability,
            Evaluation,
            EVALUATION,
            State,
            REGEX,
            Error,
            Generic,
            GENERAL,
            TEST,
            OTHER,
            ALL
        }

        public enum LogLevel
        {
            Info,
            Error
        }

        public enum ReportingLevel
        {
            Error,
            Warning,
            Info
        }

        public enum SEV
        {
            ERROR,
            DEBUG
        }

        public enum EVT
        {
            Scan,
            System
        }

        public enum EventType
        {
            ERROR,
            WARNING,
            INFO
        }

        public enum ModuleType
        {
            OVAL5
        }

        /// <summary>The area of the core scanner's own messages.</summary>
        public static readonly LogArea Core = LogArea.CoreScanner;

        private static readonly TraceSource _logger = new TraceSource("XCCDFEngine", SourceLevels.All);

        public static TraceSource Logger
        {
            get { return _logger; }
        }

        public static void Init()
        {
            string logs = null;
            using (Microsoft.Win32.RegistryKey regKey =
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\pelsaTro\Retina\5.0\Paths"))
            {
                if (regKey != null)
                {
                    logs = regKey.GetValue("Logs") as string;
                }
            }
            if (string.IsNullOrEmpty(logs))
            {
                return;
            }
            Directory.CreateDirectory(logs);
            string file = Path.Combine(logs, DateTime.Now.ToString("yyyyMMdd") + "_XCCDFEngine.log");
            TextWriterTraceListener listener = new TextWriterTraceListener(file, "XCCDFEngineFile");
            listener.TraceOutputOptions = TraceOptions.DateTime | TraceOptions.ThreadId;
            _logger.Listeners.Add(listener);
            Trace.AutoFlush = true;
        }

        private static void write(TraceEventType type, int id, string message)
        {
            _logger.TraceEvent(type, id, message);
        }

        public static void writeline(LogArea area, TraceLevel level, string message)
        {
            switch (level)
            {
                case TraceLevel.Off:
                    return;
                case TraceLevel.Error:
                    write(TraceEventType.Error, (int)area, message);
                    break;
                case TraceLevel.Warning:
                    write(TraceEventType.Warning, (int)area, message);
                    break;
                case TraceLevel.Info:
                    write(TraceEventType.Information, (int)area, message);
                    break;
                default:
                    write(TraceEventType.Verbose, (int)area, message);
                    break;
            }
        }

        public static void writeline(LogArea area, LogLevel level, string message)
        {
            write(level == LogLevel.Error ? TraceEventType.Error : TraceEventType.Information, (int)area, message);
        }

        public static void writeline(LogArea area, ReportingLevel level, string message)
        {
            write(level == ReportingLevel.Error ? TraceEventType.Error
                : level == ReportingLevel.Warning ? TraceEventType.Warning : TraceEventType.Information, (int)area, message);
        }

        /// <summary>The older form: severity 1 is an error, 2 information, any other detail; then an area number.</summary>
        public static void writeline(int severity, int area, string message)
        {
            write(severity == 1 ? TraceEventType.Error : severity == 2 ? TraceEventType.Information : TraceEventType.Verbose, area, message);
        }

        public static void writeline(Euler.Flog.LoggedLevel level, int id, string message)
        {
            write(level == Euler.Flog.LoggedLevel.Critical ? TraceEventType.Critical
                : level == Euler.Flog.LoggedLevel.Error ? TraceEventType.Error : TraceEventType.Warning, id, message);
        }

        public static void writeline(SEV severity, EVT evt, string message)
        {
            write(severity == SEV.ERROR ? TraceEventType.Error : TraceEventType.Verbose, (int)evt, message);
        }

        public static void writeline(EventType type, ModuleType module, string message)
        {
            write(type == EventType.ERROR ? TraceEventType.Error
                : type == EventType.WARNING ? TraceEventType.Warning : TraceEventType.Information, (int)module, message);
        }
    }
}
