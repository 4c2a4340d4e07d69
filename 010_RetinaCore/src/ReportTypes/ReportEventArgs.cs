using System;

namespace Retina.Core.ReportTypes
{
    /// <summary>
    /// Arguments of Retina.Core.Schedule.ReportEventHandler.
    /// </summary>
    public class ReportEventArgs : EventArgs
    {
    }
}
