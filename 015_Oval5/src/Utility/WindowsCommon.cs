/*
 * Collects trustee names from a Windows target and reads the logged-on user from WMI.
 * GetAllTrusteeNames returns the target's user names followed by its group names, converted with
 * List.ConvertAll through the two converter methods. LocalLoggedInUser queries
 * Win32_ComputerSystem and returns null on failure instead of throwing.
 */
using global::Common;
using global::Common.Target;
using Oval5.Utility;
using System;
using System.Collections.Generic;
using System.Management;

namespace Oval5.Utility
{
    public sealed class WindowsCommon
    {
        private WindowsCommon(){}

        public static List<string> GetAllTrusteeNames(Target target)
        {
            // The cast throws InvalidCastException when the target is not a WindowsTarget, so
            // callers must pass a Windows target.
            WindowsTarget winTarget = (WindowsTarget)target;

            List<string> names = new List<string>();
            names.AddRange(winTarget.Users.ConvertAll<string>(UserToString));
            names.AddRange(winTarget.Groups.ConvertAll<string>(UserGroupToString));
            return names;
        }

        internal static string UserToString(pelsaTro.Common.User user)
        {
            return user.Name;
        }
        internal static string UserGroupToString(pelsaTro.Common.UserGroup userGroup)
        {
            return userGroup.Name;
        }

        // Returns the user This code is running under. 
        internal static string LocalLoggedInUser()
        {
            string username = null;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_ComputerSystem"))
                using (ManagementObjectCollection collection = searcher.Get())
                {
                    // Only the first instance is read; with no instances the result stays null.
                    foreach (ManagementObject item in collection)
                    {
                        username = item["username"] as string;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any WMI failure is logged at Error level and swallowed, so the method returns
                // null.
                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.OVAL, pelsaTro.Common.Log.LogLevel.Error, string.Format("Exception trying to get locally logged on user. {0}", e.Message));
            }
            return username;
        }
    }
}
