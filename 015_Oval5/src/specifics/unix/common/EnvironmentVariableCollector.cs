/*
 * Reads a Unix target's environment by running env over SSH and turns each NAME=value line into an
 * item. The two public methods differ only in the item type they build, environmentvariable_item
 * or environmentvariable58_item, each through its own private parser. Both return whatever items
 * were parsed, possibly none, and log errors instead of throwing.
 */
namespace Oval5.specifics.unix.common
{
    using global::Common;
    using global::Common.Oval.Inteface;
    using global::Common.Target;
    using pelsaTro.Common;
    using Oval5.Items;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;

    public class EnvironmentVariableCollector : IEnvironmentVariableCollector
    {
        /// <summary>
        /// A non-zero exit status is only logged, and parsing continues on whatever output came
        /// back; if that output is null, the StringReader constructor throws and the catch returns
        /// an empty list.
        /// </summary>
        public List<object> GetEnvironmentVariableItems(Target t)
        {
            List<object> items = new List<object>();
            UnixTarget target = (UnixTarget)t;
            String output = null;
            try
            {
                string oscommand = "env";
                uint retval = target.SSH_Session.DoCommand(oscommand, target.SSH_Session.CommandMode, out output);
                if (retval != 0)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "GetEnvironmentVariableItems{0} failed.", target.IP);
                }
                StringReader reader = new StringReader(output);
                string line;
                // Reading stops at the first empty line, not only at the end of output, so lines
                // after a blank one are never parsed.
                while (!String.IsNullOrEmpty(line = reader.ReadLine()))
                {
                    environmentvariable_item ev_item = getEnvironmentVariableItem(line, t);
                    if (ev_item != null)
                        items.Add(ev_item);
                }
            }
            catch (Exception ex)
            {
                pelsaTro.Common.Log.writeline(Log.LogArea.CoreScanner, TraceLevel.Error, string.Format("WIN: GetEnvironmentVariableItems58 :Exception:{0}", ex));
            }
            return items;
        }

        /// <summary>
        /// Splits at the first equals sign, so 'A=b=c' gives name A and value b=c, and 'A=' gives
        /// an empty value; a line without an equals sign returns null and is skipped by the caller.
        /// </summary>
        private environmentvariable_item getEnvironmentVariableItem(string data, Target t)
        {

            int index = data.IndexOf('=');
            if (index == -1)
                return null;
            string name = data.Substring(0, index);
            string value = data.Substring(index + 1);

            environmentvariable_item ev_item = new environmentvariable_item();
            // Each item takes the next id from the target, so the target's ids advance once per
            // parsed line.
            ev_item.Id = t.GetNextItemId();
            ev_item.name = new EntityItemStringType(name);
            EntityItemAnySimpleType val = new EntityItemAnySimpleType();
            val.Value = value;
            ev_item.value = val;
            // That's it!
            ev_item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
            return ev_item;
        }

        /// <summary>
        /// Same flow as GetEnvironmentVariableItems, except that the result holds
        /// environmentvariable58_item objects.
        /// </summary>
        public List<object> GetEnvironmentVariableItems58(Target t)
        {
            List<object> items = new List<object>();
            UnixTarget target = (UnixTarget)t;
            String output = null;
            try
            {
                string oscommand = "env";
                uint retval = target.SSH_Session.DoCommand(oscommand, target.SSH_Session.CommandMode, out output);
                if (retval != 0)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "GetEnvironmentVariableItems{0} failed.", target.IP);
                }
                StringReader reader = new StringReader(output);
                string line;
                while (!String.IsNullOrEmpty(line = reader.ReadLine()))
                {
                    environmentvariable58_item ev_item = getEnvironmentVariable58Item(line, t);
                    if (ev_item != null)
                        items.Add(ev_item);
                }
            }
            catch (Exception ex)
            {
                pelsaTro.Common.Log.writeline(Log.LogArea.CoreScanner, TraceLevel.Error, string.Format("WIN: GetEnvironmentVariableItems58 :Exception:{0}", ex));
            }
            return items;
        }

        /// <summary>
        /// Same parsing as getEnvironmentVariableItem, building the 58 item type instead.
        /// </summary>
        private environmentvariable58_item getEnvironmentVariable58Item(string data, Target t)
        {

            int index = data.IndexOf('=');
            if (index == -1)
                return null;
            string name = data.Substring(0, index);
            string value = data.Substring(index + 1);

            environmentvariable58_item ev_item = new environmentvariable58_item();
            ev_item.Id = t.GetNextItemId();
            ev_item.name = new EntityItemStringType(name);
            EntityItemAnySimpleType val = new EntityItemAnySimpleType();
            val.Value = value;
            ev_item.value = val;
            // That's it!
            ev_item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
            return ev_item;
        }
    }
}
