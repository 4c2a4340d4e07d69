using System;

using System.Diagnostics;

using OvalEnum = Oval5.OvalEnum;
using pelsaTro.Common;
using Oval5.Items;
using global::Common;
using global::Common.Target;
using System.IO;



namespace Oval5.specifics.ios {
    /// <summary>
    /// The ios_tclsh_object element is used by an ios_tclsh_test to collect information about Tool Command Language (Tcl)
    /// shell environment in EXEC mode on Cisco IOS systems.
    /// </summary>
    public class tclsh_object : oval_objectType {
        /// <summary>
        /// Each collection adds exactly one item, whose available flag tells whether tclsh was
        /// listed.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr) {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

            if (t is IOSTarget == false) {
                pelsaTro.Common.Log.Logger.TraceEvent(TraceEventType.Error, 0, "tclsh_object({0}): target is not Cisco IOS.", t.IP);
                return flag;
            }

            IOSTarget target = (IOSTarget)t;

            //
            //If the item doesn't already exist, then start trying to collect
            // the required information from the host
            //
            if (this.CollectedItems.Count <= 0) {

                try {
                    string command = "enable\r";                    //Enable EXEC mode
                    command += "terminal length 0\r";             //Disable paging so the whole output is returned
                    command += "?\r";                               //Issue the '?' because the tclsh command isn't always listed in the 'show commands'
                    command += "exit\r";                            //Exit EXEC mode.

                    string rval;
                    uint retval = target.SSH_Session.DoCommand(command, pelsaTro.Common.Helper.SSH.MODE_SHELL, out rval);

                    if ((retval != 0) || (rval == null))
                    {
                        pelsaTro.Common.Log.Logger.TraceEvent(TraceEventType.Error, 0, "tclsh_object({0}): Cannot execute '{1}', retval = {2}.", target.IP, command, retval);
                        return flag;
                    }

                    flag = OvalEnum.Flag.COMPLETE_FLAG;

                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;

                    // Only the first word is tested; e.g. a line "tclsh  <description>" splits
                    // into ["tclsh", ...] and sets found. The scan stops at the first hit.
                    bool found = false;
                    StringReader retReader = new StringReader(rval);
                    string retLine;
                    while((retLine = retReader.ReadLine()) != null ) {
                        retLine = retLine.Trim();
                        if (retLine.Length > 0)
                        {
                            string[] elements = retLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((elements.Length >= 1) && (elements[0] == "tclsh"))
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    // The item status is EXISTS even when tclsh was not found; absence is carried
                    // by available being false.
                    int nextItemID = target.GetNextItemId();
                    tclsh_item item = new tclsh_item(nextItemID, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                    item.available = new EntityItemBoolType(found);
                    CollectedItems.Add(nextItemID.ToString(), item);
                }
                catch (Exception ex)
                {
                    dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    flag = OvalEnum.Flag.ERROR_FLAG;
                    pelsaTro.Common.Log.Logger.TraceEvent(TraceEventType.Error, 0, "tclsh_object({0}): {1}", target.IP, ex.ToString());
                }
            } // if
            else {
                // Collected earlier, so no new command is sent.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            return flag;
        } // method
    }
}
