using System;
using System.Diagnostics;
using System.Linq;

namespace Retina.Core.Logging
{
    /// <summary>
    /// The product's trace source. Listeners and level come from the program's configuration
    /// file (system.diagnostics, source "Retina.Core").
    /// </summary>
    public static class Log
    {
        private static readonly TraceSource _logger = new TraceSource("Retina.Core", SourceLevels.Warning);

        public static TraceSource Logger
        {
            get { return _logger; }
        }

        /// <summary>
        /// Writes an error event naming the class, method and arguments of the failed call.
        /// </summary>
        public static void LogError(string className, string methodName, object[] args, Exception ex)
        {
            string argText = args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()).ToArray());
            _logger.TraceEvent(TraceEventType.Error, 0, string.Format("{0}.{1}({2}): {3}", className, methodName, argText, ex));
            _logger.Flush();
        }
    }
}
