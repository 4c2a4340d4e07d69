/*
 * Tracks whether a scan may run by checking the scan-window status for ScanRequestPath once at
 * Start and then every 60 seconds on a timer. Each status change updates the job log, sends
 * messages through RetHelper, and sets or resets a ManualResetEvent that worker threads block on
 * in WaitForContinueStatus. JobLog, ScanRequestDoc and ScanRequestPath must be assigned before
 * Start, because a Continue or Pause change reads JobLog and ScanRequestDoc. Stop releases any
 * waiting threads and closes the event.
 */
using RetHelper;

using System;
using System.Diagnostics;
using System.Threading;

namespace pelsaTro.Common
{
    public static class ScanMonitor
    {
        private static Timer statusMonitor;
        private static ManualResetEvent StatusChangedEvent;
        private static object lockObject = new object();

        /// <summary>
        /// The event starts unsignalled, so waiters block until a change to Continue sets it. The
        /// first check runs on the caller's thread before the timer exists. The timer first fires
        /// after 60000 ms and then every 60000 ms. Calling Start again reuses both the event and
        /// the timer.
        /// </summary>
        public static void Start()
        {
            if (StatusChangedEvent == null)
            {
                StatusChangedEvent = new ManualResetEvent(false);
            }

            UpdateScanStatus();

            if (statusMonitor == null)
            {
                statusMonitor = new Timer(StatusCallback, null, 60000, 60000);
            }
        }

        /// <summary>
        /// Disposing the timer stops further ticks; an update already running finds the field null
        /// under the lock and skips. Set wakes every blocked waiter before Close, and clearing the
        /// field makes later waits return at once.
        /// </summary>
        public static void Stop()
        {
            if (statusMonitor != null)
            {
                statusMonitor.Dispose();
                statusMonitor = null;
            }
            lock (lockObject)
            {
                if (StatusChangedEvent != null)
                {
                    StatusChangedEvent.Set();
                    StatusChangedEvent.Close();
                    StatusChangedEvent = null;
                }
            }
        }

        public static JobLogItem JobLog
        {
            get;
            set;
        }

        public static RetinaScanRequestDoc ScanRequestDoc
        {
            get;
            set;
        }

        public static string ScanRequestPath
        {
            get;
            set;
        }

        /// <summary>
        /// Only UpdateScanStatus changes it, and only when the polled status differs from the
        /// stored one.
        /// </summary>
        public static RetHelper.RetHelper.ScanWindowAction ScanStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// Takes the event reference under the lock but waits outside it, so UpdateScanStatus and
        /// Stop can still take the lock and signal. Returns true at once when the monitor was never
        /// started or is stopped, and also when Stop closes the handle mid-wait. After Abort it
        /// also returns true, so callers need CheckForPausedScan or ScanStatus to tell going on
        /// from aborting.
        /// </summary>
        public static bool WaitForContinueStatus()
        {
            ManualResetEvent statusEvent;
            lock (lockObject)
            {
                statusEvent = StatusChangedEvent;
            }
            try
            {
                return (statusEvent == null || statusEvent.WaitOne());
            }
            catch (ObjectDisposedException)
            {
                return true;
            }
        }

        /// <summary>
        /// Throws ScanPausedException carrying the current status for any value other than
        /// Continue, Abort included.
        /// </summary>
        public static void CheckForPausedScan()
        {
            if (ScanStatus != RetHelper.RetHelper.ScanWindowAction.Continue)
            {
                throw new ScanPausedException(ScanStatus);
            }
        }

        private static void StatusCallback(object state)
        {
            UpdateScanStatus();
        }

        /// <summary>
        /// Acts only on a change. Continue and Abort set the event, and Pause resets it. Continue
        /// and Pause also write the job status and send a REFRESH message keyed by job and
        /// InstanceID; Abort only logs.
        /// </summary>
        private static void UpdateScanStatus()
        {
            lock (lockObject)
            {
                if (StatusChangedEvent != null)
                {
                    RetHelper.RetHelper.ScanWindowAction currentStatus = RetHelper.RetHelper.IsValidScanWindow(ScanRequestPath);
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Verbose, "Current scan window status. " + currentStatus.ToString());

                    if (currentStatus != ScanStatus)
                    {
                        ScanStatus = currentStatus;
                        switch (ScanStatus)
                        {
                            case RetHelper.RetHelper.ScanWindowAction.Continue:
                                JobLog.Status = "Running";
                                xccdfJobLog.AddJobLog(JobLog);
                                RetHelper.RetHelper.ExtServerMessage("", ScanRequestDoc.rsr.job + ":" + JobLog.InstanceID,"REFRESH");
                                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Scan window is now valid.");
                                StatusChangedEvent.Set();
                                break;
                            case RetHelper.RetHelper.ScanWindowAction.Pause:
                                JobLog.Status = "BlackoutPause";
                                xccdfJobLog.AddJobLog(JobLog);
                                RetHelper.RetHelper.ExtServerMessage("", ScanRequestDoc.rsr.job + ":" + JobLog.InstanceID, "Scan is paused during restrict window.");
                                RetHelper.RetHelper.ExtServerMessage("", ScanRequestDoc.rsr.job + ":" + JobLog.InstanceID, "REFRESH");
                                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Scan window is not currently valid.");
                                StatusChangedEvent.Reset();
                                break;
                            case RetHelper.RetHelper.ScanWindowAction.Abort:
                                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "Scan window is aborting.");
                                StatusChangedEvent.Set();
                                break;
                        }
                    }
                }
            }
        }
    }
}
