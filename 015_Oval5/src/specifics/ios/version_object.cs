/*
 * Collects one version item from an IOS target by running a version command over SSH and reading
 * the first output line that contains "Version" and parses. Unlike version55_object, it keeps the
 * pieces as strings. The text up to the comma becomes the major release, the part before the first
 * parenthesis becomes the train number, and the first character of the third part becomes the
 * train identifier. Once an item is stored, later calls return success from CollectedItems without
 * running the command again.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;
using pelsaTro.Common;

namespace Oval5.specifics.ios
{
    public class version_object : oval_objectType
    {
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag f = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            global::Common.Target.IOSTarget iosTarget;
            string verCmd, text;
            uint retVal;
            int id;
            version_item new_item;
            System.IO.StringReader sr;
            string line;
            int index;
            string version;
            char[] splitArray;
            string[] values;
            string trainId;

            // A non-IOS target gives NOT_COLLECTED_FLAG and leaves dr.result unset.
            if (!(t is global::Common.Target.IOSTarget))
            {
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "ios_version_object({0}): target is not Cisco IOS.", t.IP);
                return f;
            }
            iosTarget = (global::Common.Target.IOSTarget)t;

            if (CollectedItems.Count > 0)
            {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                f = OvalEnum.Flag.COMPLETE_FLAG;
                return f;
            }

            try
            {
                verCmd = "sh vers | i Version";
                text = null;
                retVal = iosTarget.SSH_Session.DoCommand(verCmd, 16u, out text);
                // No output or a nonzero return code ends with ERROR_RESULT and
                // NOT_COLLECTED_FLAG.
                if (retVal != 0 || text == null)
                {
                    Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "ios_version_object({0}): Cannot execute '{1}', retval = {2}.", iosTarget.IP, verCmd, retVal);
                    dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    f = OvalEnum.Flag.NOT_COLLECTED_FLAG;
                    return f;
                }
                id = iosTarget.GetNextItemId();
                // Added after the loop even when no line parses, still marked
                // DOES_NOT_EXIST_STATUS.
                new_item = new version_item(id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);

                sr = new System.IO.StringReader(text);

                while (true)
                {
                    line = sr.ReadLine();
                    if (line == null)
                        break;
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    index = line.IndexOf("Version");
                    if (index < 0) continue;
                    version = line.Substring(index + 7).Trim();
                    if (version.Length == 0) continue;
                    index = version.IndexOf(",");
                    if (index >= 0)
                        version = version.Substring(0, index).Trim();

                    // These three are set before the split checks, so a line that then fails parse
                    // #1 or #2 still marks the item as existing, and a later matching line
                    // overwrites them.
                    new_item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                    new_item.version_string = new EntityItemIOSVersionType(line);
                    // For "Software Version 12.4(15)T7, RELEASE SOFTWARE" the major release
                    // becomes "12.4(15)T7".
                    new_item.major_release = new EntityItemStringType(version);

                    splitArray = new char[2];
                    splitArray[0] = '(';
                    splitArray[1] = ')';
                    values = version.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length == 0)
                    {
                        Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "ios_version_object({0}): Bad Version Parse #1: '{1}'.", iosTarget.IP, line);
                        continue;
                    }
                    version = values[0].Trim();
                    if (version.Length == 0)
                    {
                        Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "ios_version_object({0}): Bad Version Parse #2: '{1}'.", iosTarget.IP, line);
                        continue;
                    }

                    // Splitting on parentheses gives ["12.4", "15", "T7"], so train_number is
                    // "12.4"; the middle part is not stored.
                    new_item.train_number = new EntityItemStringType(version);
                    // A third part exists only when text follows the closing parenthesis, so
                    // "12.4(15)" leaves train_identifier null.
                    if (values.Length > 2)
                    {
                        trainId = values[2].Trim();
                        if (trainId.Length != 0)
                            new_item.train_identifier = new EntityItemStringType(trainId.Substring(0, 1));
                    }
                    // Stops after the first line that yields a train number.
                    break;
                }

                CollectedItems.Add(id.ToString(), new_item);
                f = OvalEnum.Flag.COMPLETE_FLAG;
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            }
            catch (Exception e)
            {
                // Exceptions give ERROR_FLAG and ERROR_RESULT, and the item is not added.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                f = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "ios_version_object({0}): {1}", iosTarget.IP, e.ToString());
            }
            return f;
        }
    }
}
