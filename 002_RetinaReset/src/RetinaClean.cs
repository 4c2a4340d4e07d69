/*
 * Bit flags choosing which stored data the native cleanup clears; members combine with |.
 */
using System;

namespace RetinaReset
{
    [Flags]
    internal enum RetinaClean
    {
        None = 0,
        Queue = 1,
        Schedule = 2,
        Logs = 4,
        Jobs = 8
    }
}
