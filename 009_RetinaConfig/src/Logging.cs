/*
 * Holds one shared TraceSource for diagnostic output; the class cannot be instantiated.
 */
using System.Diagnostics;

namespace Retina.Config
{
    internal sealed class Logging
    {
        private Logging() { }

        public static TraceSource Logger = new TraceSource("pelsaTroLogging");
    }
}
