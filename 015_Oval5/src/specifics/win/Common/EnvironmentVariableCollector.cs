using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using global::Common.Oval.Inteface;
using Oval5.Common;
using global::Common.Target;
using Oval5.Items;
using static Oval5.OvalEnum;

namespace Oval5.specifics.win.Common
{
    /// <summary>
    /// Windows implementation of EnvironmentVariableCollector.
    /// <remarks>
    /// On the local machine the Environment Variables are enumerated programmatically.
    /// On a remote machine they are gathered by running the following WMI query on the test machine:
    /// Select * from Win32_Environment
    /// </remarks>
    /// </summary>
    public class EnvironmentVariableCollector : IEnvironmentVariableCollector
    {
        #region Collection

        /// <summary>
        /// Returns environmentvariable_item objects. Any exception is logged rather than thrown, so
        /// the caller may get a partial or empty list.
        /// </summary>
        public List<object> GetEnvironmentVariableItems(Target t)
        {
            var colItems = new List<object>();

            try
            {
                // This test works on both Local and Remote system

                if (t.local == true)
                {
                    //Get the Environment Variables on the local machine
                    
                    IDictionary dict = Environment.GetEnvironmentVariables();
                    foreach (DictionaryEntry entry in dict)
                    {
                        var item = new environmentvariable_item();

                        item.Id = t.GetNextItemId();

                        item.name = new EntityItemStringType(entry.Key.ToString());

                        var value = new EntityItemAnySimpleType();
                        // Every value is kept as text, whatever the variable holds.
                        value.Value = entry.Value.ToString();
                        item.value = value;

                        colItems.Add(item);
                    }
                }
                else
                {
                    //The connection object lets you specify the impersonation and authentication levels that are to be used for the connection
                    var options = new ConnectionOptions();
                    // The supplied credentials and impersonation level let the WMI provider on the
                    // remote machine act as that user.
                    options.Impersonation = ImpersonationLevel.Impersonate;
                    options.Authentication = AuthenticationLevel.Default;
                    options.EnablePrivileges = true;
                    options.Username = t.Username;
                    options.Password = t.Password;

                    //Create a ManagementScope instance and set initial parameters, including machine name, namespace, and connection options.
                    var scope = new ManagementScope(string.Format("\\\\{0}{1}", t.IP, @"\root\CIMV2"), options);

                    // Win32_Environment lists system variables and per-user ones, so the same Name
                    // can come back more than once.
                    var query = new SelectQuery("SELECT * FROM Win32_Environment");

                    //Execute the query to retrieve desired WMI objects
                    using (var search = new ManagementObjectSearcher(scope, query))
                    using (var objectsCollection = search.Get())
                        foreach (var o in objectsCollection)
                        {
                            var MOEnvVar = (ManagementObject) o;
                            var item = new environmentvariable_item();

                            item.Id = t.GetNextItemId();

                            //Set the name of the item properties
                            item.name = new EntityItemStringType(MOEnvVar["Name"].ToString());

                            var value = new EntityItemAnySimpleType();
                            // A null property would throw here and end collection, keeping only
                            // the items already added.
                            value.Value = MOEnvVar["VariableValue"].ToString();
                            item.value = value;

                            item.Status = SCStatus.EXISTS_STATUS;
                            colItems.Add(item);
                        }
                }
            }
            catch (Exception ex)
            {
                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.REGEX, TraceLevel.Error,
                                          string.Format("WIN: GetEnvironmentVariableItems58 :Exception:{0}",
                                                        ex.ToString()));
            }
            return colItems;
        }

        /// <summary>
        /// Same collection as GetEnvironmentVariableItems but builds environmentvariable58_item
        /// objects. Every item, local or remote, gets pid 1, so no value is tied to a real process.
        /// </summary>
        public List<object> GetEnvironmentVariableItems58(Target t)
        {
            var colItems = new List<object>();

            try
            {
                // This test works on both Local and Remote system
                
                if (t.local == true)
                {
                    //Get the Environment Variables on the local machine
                    
                    IDictionary dict = Environment.GetEnvironmentVariables();
                    foreach (DictionaryEntry entry in dict)
                    {
                        var item = new environmentvariable58_item();

                        item.Id = t.GetNextItemId();

                        // Fixed pid of 1, the same value the remote branch uses.
                        item.pid = new EntityItemIntType(1);


                        item.name = new EntityItemStringType(entry.Key.ToString());

                        var value = new EntityItemAnySimpleType();
                        value.Value = entry.Value.ToString();
                        item.value = value;

                        colItems.Add(item);
                    }
                }
                else
                {
                    //The connection object lets you specify the impersonation and authentication levels that are to be used for the connection
                    var options = new ConnectionOptions();
                    options.Impersonation = ImpersonationLevel.Impersonate;
                    options.Authentication = AuthenticationLevel.Default;
                    options.EnablePrivileges = true;
                    options.Username = t.Username;
                    options.Password = t.Password;

                    //Create a ManagementScope instance and set initial parameters, including machine name, namespace, and connection options.
                    var scope = new ManagementScope(string.Format("\\\\{0}{1}", t.IP, @"\root\CIMV2"), options);

                    var query = new SelectQuery("SELECT * FROM Win32_Environment");

                    //Execute the query to retrieve desired WMI objects
                    using (var search = new ManagementObjectSearcher(scope, query))
                    using (var objectsCollection = search.Get())
                        foreach (var o in objectsCollection)
                        {
                            var MOEnvVar = (ManagementObject)o;
                            var item = new environmentvariable58_item();

                            item.Id = t.GetNextItemId();

                            //Set the name of the item properties
                            item.name = new EntityItemStringType(MOEnvVar["Name"].ToString());

                            var value = new EntityItemAnySimpleType();
                            value.Value = MOEnvVar["VariableValue"].ToString();
                            item.value = value;

                            item.pid = new EntityItemIntType(1);
                           
                            item.Status = SCStatus.EXISTS_STATUS;
                            colItems.Add(item);
                        }
                }
            }
            catch (Exception ex)
            {
                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.REGEX, TraceLevel.Error,
                                          string.Format("WIN: GetEnvironmentVariableItems58 :Exception:{0}",
                                                        ex.ToString()));
            }
            return colItems;
        }

        #endregion
    }
}
