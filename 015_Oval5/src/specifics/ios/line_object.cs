using System;


using System.Diagnostics;
using System.IO;


using OvalEnum = Oval5.OvalEnum;
using Oval5.Items;
using global::Common;
using global::Common.Target;


namespace Oval5.specifics.ios {
    /// <summary>
    /// The ios_line_object element is used by an ios_line_test to reference Cisco IOS config that can be obtained through the output of
    /// EXEC mode command. This object can be used to define the operations necessary to reference the subcommands of the show command
    /// and search through each line of their output.    
    /// </summary>
    public class line_object : oval_objectType {
        /// <summary>
        /// Must be a show command; ShowSubcommand rejects anything else before a command is sent.
        /// </summary>
        public EntityObjectStringType show_subcommand {
            get;
            set;
        }

        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr) {
            // I don't expect the show_subcommands below to return an exit value != 0,
            // as none of the show commands below depend on a feature to be enabled
            // (which could possibly cause a command to return an exit value != 0) 

            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            
            //
            //Make sure the object is valid and of the correct target type
            //
            if (this.show_subcommand == null) {
                // Returns NOT_COLLECTED without setting dr.result.
                pelsaTro.Common.Log.Logger.TraceEvent(TraceEventType.Error, 0, "ios_line_object({0}): show_subcommand is null.", t.IP);
                return flag;
            }
            // Only IOS targets have the SSH session used below.
            if (t is IOSTarget == false) {
                pelsaTro.Common.Log.Logger.TraceEvent(TraceEventType.Error, 0, "ios_line_object({0}): target is not Cisco IOS.", t.IP);
                return flag;
            }

            IOSTarget target = (IOSTarget)t;
            
            //
            //If the item doesn't already exist, then start trying to collect
            // the required information from the host
            //
            if (this.CollectedItems.Count <= 0) {
               
                try {
                    // All steps go as one string, each ended by a carriage return, in a single
                    // shell call. Paging is turned off before the show command so the full output
                    // arrives.
                    string command = "enable\r";     							//Enable EXEC mode
                    command += "terminal length 0\r";							//Disable paging so the whole output is returned
                    string subcommand = Oval5.Common.Common.ShowSubcommand(this.show_subcommand.text);
                    if (subcommand == null) {
                        pelsaTro.Common.Log.Logger.TraceEvent(TraceEventType.Error, 0, "ios_line_object({0}): show_subcommand is not a show command.", target.IP);
                        return flag;
                    }
                    command += subcommand + "\r";				//Issue the show subcommand
                    command += "exit\r";										//Exit EXEC mode.

                    string rval;
                    uint retval = target.SSH_Session.DoCommand(command, pelsaTro.Common.Helper.SSH.MODE_SHELL, out rval);

                    // A non-zero return or null output counts as not collected, not as an error.
                    if ((retval != 0) || (rval == null)) {
                        pelsaTro.Common.Log.Logger.TraceEvent(TraceEventType.Error, 0, "ios_line_object({0}): Cannot execute '{1}', retval = {2}.", target.IP, command, retval);
                        return flag;
                    }

                    flag = OvalEnum.Flag.COMPLETE_FLAG;

                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;

                    StringReader retReader = new StringReader(rval);
                    string retLine;
                    // Each trimmed, non-empty line becomes one item. Lines starting with "!" are
                    // IOS comment or separator lines and are skipped.
                    while( (retLine = retReader.ReadLine()) != null ) {
                        retLine = retLine.Trim();
                        if (retLine.Length != 0) {
                            if (!retLine.StartsWith("!")) {
                                int nextItemID = target.GetNextItemId();
								line_item item = new line_item(nextItemID, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
								item.show_subcommand = new EntityItemStringType(this.show_subcommand.text);
								item.config_line = new EntityItemStringType(retLine);

								CollectedItems.Add(nextItemID.ToString(), item);
                            }
                        }
                    }
                    return flag;
                } catch (Exception ex) {
                    dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    flag = OvalEnum.Flag.ERROR_FLAG;
                    pelsaTro.Common.Log.Logger.TraceEvent(TraceEventType.Error, 0, "ios_line_object({0}): {1}", target.IP, ex.ToString());
                    return flag;
                }
            } // if
            
            // Items from an earlier call are reused as they stand.
            dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            flag = OvalEnum.Flag.COMPLETE_FLAG;

            return flag;
        } // method

    }

}
