/*
 * Collects Windows services through WMI and records those that match an optional name filter as
 * collected items. DoCollect calls getServiceItems, which queries Win32_Service either locally or
 * on target.IP with the target's credentials, and turns WMI's display strings into the item's
 * enumeration names. A null list from getServiceItems means the query failed, and DoCollect
 * reports ERROR_FLAG. Otherwise each kept item gets a fresh id from the target and is stored in
 * collectedItems under that id's string form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5 {
    public class service_object : oval_objectType {
        private EntityObjectStringType _service_name;

        [System.Xml.Serialization.XmlElementAttribute("service_name", typeof(EntityObjectStringType))]
        public EntityObjectStringType service_name {
            get { return _service_name; }
            set { _service_name = value; }
        }

        /// <summary>
        /// Gathers the service data from the system and returns the matching collection flag.
        /// </summary>
        /// <param name="t">Target data is returned from</param>
        /// <param name="dr">Definition return data for this collection</param>
        override protected OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr) {
            // Every path below either returns early or overwrites this starting value.
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            List<service_item> items = getServiceItems(t);
            // Null means the WMI query threw. An empty list is handled separately and yields
            // DOES_NOT_EXIST_FLAG.
            if (items == null)
                return OvalEnum.Flag.ERROR_FLAG;

            if (items.Count > 0) {
                // With no service_name entity, every service found is collected and the result is
                // COMPLETE_FLAG.
                if (service_name == null) {
                    flag = OvalEnum.Flag.COMPLETE_FLAG;
                    foreach (service_item item in items) {
                        // Ids are drawn from the target only for items that are kept.
                        item.Id = t.GetNextItemId();
                        collectedItems.Add(item.Id.ToString(), item);
                    }
                } else {
                    bool exists = false;
                    // The comparison below reads service_name.text, so any variable reference has
                    // to be expanded before the loop.
                    if (!String.IsNullOrEmpty(service_name.var_ref))
                        service_name.ExpandVar(t);

                    foreach (service_item item in items) {
                        // Names match when they are equal ignoring case under the invariant
                        // culture, so a name written as "wuauserv" matches "WuAuServ". Every
                        // matching item is collected, not just the first.
                        if (String.Compare(item.service_name.Value, service_name.text, true,
                            System.Globalization.CultureInfo.InvariantCulture) == 0) {
                            item.Id = t.GetNextItemId();
                            collectedItems.Add(item.Id.ToString(), item);
                            exists = true;
                        }
                    }
                    // Services were found but none matched the requested name.
                    if (exists)
                        flag = OvalEnum.Flag.COMPLETE_FLAG;
                    else
                        flag = OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
                }
            } else
                flag = OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
            return flag;
        }

        private List<service_item> getServiceItems(global::Common.Target.Target target) {
            List<service_item> items = new List<service_item>();

            try {
                ManagementScope scope;
                ConnectionOptions options = new ConnectionOptions();
                // These options apply to both the local and the remote connection. Credentials are
                // added only in the remote branch.
                options.Impersonation = System.Management.ImpersonationLevel.Impersonate;
                options.Authentication = System.Management.AuthenticationLevel.Default;
                options.EnablePrivileges = true;

                // A local scope has no machine prefix and no credentials. WMI rejects user
                // credentials on local connections.
                if (target.local) {
                    scope = new ManagementScope(@"\root\CIMV2", options);
                } else {
                    options.Username = target.Username;
                    options.Password = target.Password;
                    scope = new ManagementScope(@"\\" + target.IP + @"\root\CIMV2", options);
                }

                SelectQuery query = new SelectQuery("SELECT * FROM Win32_Service");

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query)) {
                    using (ManagementObjectCollection moc = searcher.Get()) {
                        foreach (ManagementObject mo in moc) {
                            service_item si = new service_item();
                            // Indexing and ToString throw if Name, DisplayName, State, PathName,
                            // ServiceType or StartMode is null. Any such exception abandons the
                            // whole list and returns null.
                            si.service_name = new EntityItemStringType(mo["Name"].ToString());
                            si.display_name = new EntityItemStringType(mo["DisplayName"].ToString());
                            string state = mo["State"].ToString();
                            // Only "Stopped" and "Running" are renamed. Other states such as
                            // "Paused" pass through unchanged, and they must still be valid for
                            // EntityItemServiceCurrentStateType.
                            switch (state.ToUpper()) {
                                case "STOPPED":
                                    state = "SERVICE_STOPPED";
                                    break;
                                case "RUNNING":
                                    state = "SERVICE_RUNNING";
                                    break;
                            }
                            si.current_state = new EntityItemServiceCurrentStateType(state);
                            // A missing description becomes an empty string instead of causing a
                            // null dereference.
                            if (mo["Description"] != null)
                                si.description = new EntityItemStringType(mo["Description"].ToString());
                            else
                                si.description = new EntityItemStringType("");
                            si.path = new EntityItemStringType(mo["PathName"].ToString());
                            // WMI boxes ProcessId as uint, and unboxing needs the exact type, so
                            // it is unboxed to uint before being narrowed to int. A pid of 0 marks
                            // the service as not running, which sets service_flag to false.
                            si.pid = new EntityItemIntType((int)(uint)mo["ProcessId"]);
                            if (si.pid.IntValue == 0)
                                si.service_flag = new EntityItemBoolType(false);
                            else
                                si.service_flag = new EntityItemBoolType(true);
                            // Only one service type is recorded, in a one-element array.
                            EntityItemServiceTypeType[] ets = new EntityItemServiceTypeType[1];
                            string stype = mo["ServiceType"].ToString();
                            switch (stype.ToUpper()) {
                                case "KERNEL DRIVER":
                                    stype = "SERVICE_KERNEL_DRIVER";
                                    break;
                                case "FILE SYSTEM DRIVER":
                                    stype = "SERVICE_FILE_SYSTEM_DRIVER";
                                    break;
                                case "OWN PROCESS":
                                    stype = "SERVICE_WIN32_OWN_PROCESS";
                                    break;
                                case "SHARE PROCESS":
                                    stype = "SERVICE_WIN32_SHARE_PROCESS";
                                    break;
                                case "INTERACTIVE PROCESS":
                                    stype = "SERVICE_INTERACTIVE_PROCESS";
                                    break;
                            }
                            ets[0] = new EntityItemServiceTypeType(stype);
                            si.service_type = ets;
                            // Convert.ToString turns a null StartName into an empty string, unlike
                            // the ToString calls elsewhere in this loop.
                            si.start_name = new EntityItemStringType(Convert.ToString(mo["StartName"]));
                            string smode = mo["StartMode"].ToString();
                            // WMI's "Manual" maps to SERVICE_DEMAND_START, and "Auto" maps to
                            // SERVICE_AUTO_START. Unlisted modes pass through unchanged.
                            switch (smode.ToUpper()) {
                                case "BOOT":
                                    smode = "SERVICE_BOOT_START";
                                    break;
                                case "SYSTEM":
                                    smode = "SERVICE_SYSTEM_START";
                                    break;
                                case "AUTO":
                                    smode = "SERVICE_AUTO_START";
                                    break;
                                case "MANUAL":
                                    smode = "SERVICE_DEMAND_START";
                                    break;
                                case "DISABLED":
                                    smode = "SERVICE_DISABLED";
                                    break;
                            }
                            si.start_type = new EntityItemServiceStartTypeType(smode);
                            ArrayList controls_accepted = new ArrayList();
                            // AcceptPause and AcceptStop are unboxed directly as bool. The
                            // controls array is empty when neither is set.
                            if ((bool)mo["AcceptPause"]) {
                                controls_accepted.Add(new EntityItemServiceControlsAcceptedType("SERVICE_ACCEPT_PAUSE_CONTINUE"));
                            }
                            if ((bool)mo["AcceptStop"]) {
                                controls_accepted.Add(new EntityItemServiceControlsAcceptedType("SERVICE_ACCEPT_STOP"));
                            }
                            // ToArray(Type) builds a typed array, which is what makes the cast
                            // valid.
                            si.controls_accepted = (EntityItemServiceControlsAcceptedType[])controls_accepted.ToArray(typeof(EntityItemServiceControlsAcceptedType));
                            si.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                            items.Add(si);
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Only the exception message is logged, at Info level. The null return makes
                // DoCollect report ERROR_FLAG.
                Log.writeline(Log.Core, TraceLevel.Info, ex.Message);
                return null;
            }
        return items;
        }

    }
}
