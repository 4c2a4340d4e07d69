using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Common.Target;

namespace pelsaTro.Common.Helper
{
    /// <summary>
    /// The IPC$ connection to a remote Windows target (mpr.dll), made with the target's
    /// credentials before its users, groups and registry are read.
    /// </summary>
    public class MPR
    {
        #region IMPORTS
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(ref NETRESOURCE netResource, string password, string username, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);
        #endregion

        #region STRUCTS
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }
        #endregion

        private const int RESOURCETYPE_ANY = 0;

        private MPR()
        {
        }

        private static string IPCName(Target t)
        {
            return Net32Helper.GetServer(t) + @"\IPC$";
        }

        /// <summary>
        /// Connects to the target's IPC$ share; returns 0 on success, else the Windows error code.
        /// </summary>
        public static int OpenIPC(Target t)
        {
            NETRESOURCE nr = new NETRESOURCE();
            nr.dwType = RESOURCETYPE_ANY;
            nr.lpRemoteName = IPCName(t);
            int ret = WNetAddConnection2(ref nr, t.Password, t.Username, 0);
            Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, "OpenIPC " + nr.lpRemoteName + " result " + ret);
            WindowsTarget wt = t as WindowsTarget;
            if (wt != null)
            {
                wt.HaveIPC = (ret == 0);
            }
            return ret;
        }

        /// <summary>
        /// Drops the IPC$ connection that OpenIPC made.
        /// </summary>
        public static void CloseIPC(Target t)
        {
            WindowsTarget wt = t as WindowsTarget;
            if (wt != null && wt.HaveIPC)
            {
                WNetCancelConnection2(IPCName(t), 0, true);
                wt.HaveIPC = false;
            }
        }
    }
}
