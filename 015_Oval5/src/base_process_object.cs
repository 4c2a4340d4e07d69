using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using pelsaTro.Common;
using global::Common.Target;
using pelsaTro.Common.Helper;
using Oval5.Items;

namespace Oval5
{
    /// <summary>
    /// This class contains all the common functionality between the Process and Process58. Since
    /// they are very similar in implementation except for the minor difference we will have a central
    /// base class to contain all the implementation. For all the functiosn you need to specify the namespace
    /// along with the function name since the namespace are different for both process as well as process58.
    /// Since abstract class cannot be serialized we will make this class as abstract and implement all the
    /// serialization properties into the child classes.
    /// </summary>
    public abstract class base_process_object : oval_objectType
    {
        /// <summary>
        /// Retrieves a list of processes based on the host information
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        protected List<process_item> getProcesses(Target target)
        {
            System.Diagnostics.Process[] processes;
            List<process_item> ProcessItems = new List<process_item>();
            try
            {
                if (target.local)
                {
                    processes = System.Diagnostics.Process.GetProcesses();
                }
                else
                {
                    RetinaDetails.iu.Impersonate();
                    string Target = Net32Helper.GetServer(target);
                    processes = System.Diagnostics.Process.GetProcesses(Target);
                }
                
                if (processes != null )
                {
                    foreach (System.Diagnostics.Process process in processes)
                    {
                        process_item item = new process_item();
                        item.pid = new EntityItemIntType(process.Id);
                        item.ppid = new EntityItemIntType(getParentProcessId(process));
                        item.priority = new EntityItemStringType(process.BasePriority.ToString());
                        // The System and Idle processes, protected ones and those of a remote
                        // host give no main module; they are listed without image path and folder.
                        try
                        {
                            item.image_path = new EntityItemStringType((System.IO.Path.GetFileName(process.MainModule.FileName)));
                            item.current_dir.Value = Path.GetDirectoryName(process.MainModule.FileName);
                        }
                        catch (Exception)
                        {
                        }
                        ProcessItems.Add(item);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (!target.local)
                {
                    RetinaDetails.iu.Revert();
                }
            }
            
            return ProcessItems;
        }
        /// <summary>
        /// Create a PerformanceCounter on the process's own machine and return the Id of the Parent Process.
        /// Same-named processes are the instances name, name#1, name#2...; this process's own is the
        /// one whose ID Process is its id. The parent may have exited since.
        /// </summary>
        /// <param name="process"></param>
        /// <returns></returns>
        private int getParentProcessId(System.Diagnostics.Process process)
        {
            string instance = process.ProcessName;
            for (int n = 1; new PerformanceCounter("Process", "ID Process", instance, process.MachineName).RawValue != process.Id; n++)
                instance = process.ProcessName + "#" + n;
            PerformanceCounter performanceCounter = new PerformanceCounter("Process", "Creating Process Id", instance, process.MachineName);
            return (int)performanceCounter.RawValue;
        }
        /// <summary>
        /// Used in cases where Process.GetProcess() methods are not supported.
        /// Examples include Win2K, WinXP Home Edition and WinVista
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        protected List<process_item> getProcessesWMI(Target target)
        {
            List<process_item> ProcessItems = new List<process_item>();

            try
            {
                // Connect scope with the provided ConnectionOptions
                ConnectionOptions options = new ConnectionOptions();
                options.Impersonation = ImpersonationLevel.Impersonate;
                options.Authentication = AuthenticationLevel.Default;
                options.EnablePrivileges = true;

                // Connect the scope with appropriate confiuration
                ManagementScope scope;
                if (target.local)
                {
                    scope = new ManagementScope(@"\root\CIMV2", options);
                }
                else
                {
                    options.Username = target.Username;
                    options.Password = target.Password;
                    scope = new ManagementScope(String.Format(@"\\{0}{1}", target.IP,@"\root\CIMV2"), options);
                }

                //Create select Query
                ObjectQuery query = new SelectQuery("SELECT * FROM Win32_Process");

                // Initialize ManagementObjectSearcher
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
                {
                    using (ManagementObjectCollection results = searcher.Get())
                    {
                        foreach (ManagementObject mo in results)
                        {
                            process_item item = new process_item();
                            if (mo["CommandLine"] != null)
                            {
                                item.command_line = new EntityItemStringType(mo["CommandLine"].ToString());
                            }
                            else
                            {
                                item.command_line = new EntityItemStringType("UNKNOWN");
                            }
                            if (mo["ProcessId"] != null)
                            {
                                item.pid = new EntityItemIntType((int)(uint)mo["ProcessId"]);
                            }
                            if (mo["ParentProcessId"] != null)
                            {
                                item.ppid = new EntityItemIntType((int)(uint)mo["ParentProcessId"]);
                            }
                            if (mo["Priority"] != null)
                            {
                                item.priority = new EntityItemStringType(mo["Priority"].ToString());
                            }
                            if (mo["ExecutablePath"] != null)
                            {
                                item.image_path = new EntityItemStringType(System.IO.Path.GetFileName(mo["ExecutablePath"].ToString()));
                                item.current_dir = new EntityItemStringType(System.IO.Path.GetDirectoryName(mo["ExecutablePath"].ToString()));
                            }
                            item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                            ProcessItems.Add(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
                throw;
            }

            return ProcessItems;
        }
    }
}
