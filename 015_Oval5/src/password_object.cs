/*
 * Collects account records by running `cat /etc/passwd` over the target's SSH session. It keeps
 * the lines whose first field passes the object's username entity. Each kept line becomes a
 * password_item in CollectedItems. If items are already present, DoCollect returns at once with
 * COMPLETE and a TRUE result.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;
using pelsaTro.Common;
using Oval5.Common;

using OvalEnum = Oval5.OvalEnum;
using Oval5.Items;

using System.Text.RegularExpressions;
using global::Common.Target;


namespace Oval5
{
    public class password_object : oval_objectType
    {
        /// <summary>
        /// Bound from the XML element "username". It is required, and a null value stops collection
        /// before the command runs.
        /// </summary>
        [XmlElement("username", typeof(EntityObjectStringType))]
        public EntityObjectStringType username { get; set; }

        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag f = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            UnixTarget ut = (UnixTarget)t;
            // Reuses items from an earlier call. When nothing matched before, the dictionary is
            // empty and the command runs again.
            if (CollectedItems.Count > 0)
            {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }

            if (this.username == null)
            {
                Log.Logger.TraceEvent(
                    TraceEventType.Error,
                    0,
                    "password_object({0}): username is null.",
                    ut.IP);
                return f;
            }

            try
            {
                string cmdLine = "cat /etc/passwd";
                string output = null;
                uint ret = ut.SSH_Session.DoCommand(cmdLine, ut.SSH_Session.CommandMode, out output);
                // A non-zero exit status returns NOT_COLLECTED with dr.result unchanged.
                if (ret != 0)
                {
                    Log.Logger.TraceEvent(
                        TraceEventType.Error,
                        0,
                        "password_object({0}): Cannot cat /etc/passwd.",
                        ut.IP);
                    return OvalEnum.Flag.NOT_COLLECTED_FLAG;
                }
                char[] splitArray = { ':' };

                StringReader sr = new StringReader(output);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;
                    // Blank lines and lines starting with '#' after trimming are not account
                    // entries.
                    if (line.StartsWith("#"))
                        continue;
                    // StringSplitOptions.None keeps empty fields, so
                    // "svc:x:998:998::/var/svc:/bin/false" still gives 7 tokens with an empty
                    // gcos. Lines with fewer fields are skipped, and fields past the seventh are
                    // ignored.
                    String[] tokens = line.Split(splitArray, StringSplitOptions.None);
                    if (tokens.Length < 7)
                        continue;
                    
                    OvalEnum.ResultEnumeration r = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    // Pattern matching goes through TransformPosixRegex and Regex. Other
                    // operations use StringValueCompare on the login name.
                    if (this.username._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                    {
                        if (false == Regex.IsMatch(tokens[0], Oval5.Common.Common.TransformPosixRegex(this.username.text)))
                            continue;
                        r = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else
                        r = oval_testType.StringValueCompare(tokens[0], username.text, username._operation);

                    if (r == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        // add item
                        int id = ut.GetNextItemId();
                        password_item item = new password_item(
                            id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                        item.username = new EntityItemStringType(tokens[0]);
                        item.password = new EntityItemStringType(tokens[1]);
                        // A non-numeric uid is only logged as a warning. The item is still added
                        // with user_id left null.
                        try
                        {
                            int user_id = System.Convert.ToInt32(tokens[2]);
                            item.user_id = new EntityItemIntType(user_id);
                        }
                        catch (Exception eUid)
                        {
                            Log.Logger.TraceEvent(
                                TraceEventType.Warning,
                                0,
                                "password_object({0}): Parse Warning: {1}.",
                                ut.IP,
                                eUid.ToString());
                        }
                        // The gid is handled the same way: a parse failure leaves group_id null
                        // and the item is kept.
                        try
                        {
                            int group_id = System.Convert.ToInt32(tokens[3]);
                            item.group_id = new EntityItemIntType(group_id);
                        }
                        catch (Exception eGid)
                        {
                            Log.Logger.TraceEvent(
                                TraceEventType.Warning,
                                0,
                                "password_object({0}): Parse Warning: {1}.",
                                ut.IP,
                                eGid.ToString());
                        }
                        item.gcos = new EntityItemStringType(tokens[4]);
                        item.home_dir = new EntityItemStringType(tokens[5]);
                        item.login_shell = new EntityItemStringType(tokens[6]);

                        // Keyed by the id's decimal string, like the other collectors.
                        this.CollectedItems.Add(id.ToString(), item);
                    }
                }
                // No placeholder item is added when no line matched, so an empty CollectedItems
                // still returns COMPLETE and TRUE.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                f = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception eExec)
            {
                // An exception while reading or matching, such as a bad regex, marks both the
                // result and the flag as errors.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT; f = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(
                    TraceEventType.Error,
                    0,
                    "password_object({0}): {1}",
                    ut.IP,
                    eExec.ToString());
            }

            return f;
        }
    }
}
