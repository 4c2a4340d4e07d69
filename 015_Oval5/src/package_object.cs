/*
 * Collects package items from Solaris targets over SSH. DoCollect first gets the list of installed
 * package instance names from GetPackageCache. That method runs pkginfo once per target and keeps
 * the output on the target's PackageCache, so later objects on the same target reuse it. Each name
 * that satisfies the pkginst entity is then queried with pkginfo -l, and GetPackageValue parses
 * the reply one label at a time. An item goes into CollectedItems when at least one label yields a
 * value, and items already present there short-circuit the whole collection.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.IO;

using global::Common;
using global::Common.Target;

using pelsaTro.Common;
using RetHelper;

namespace Oval5
{
    public class package_object : oval_objectType
    {
        /// <summary>
        /// Object entity that selects packages; its text and operation are tested against every
        /// name in the package cache.
        /// </summary>
        public EntityObjectStringType pkginst { get; set; }

         /// <summary>
         /// Returns COMPLETE_FLAG and sets dr.result to TRUE only if at least one package item was
         /// added. If no name matches, or every pkginfo -l call fails or gives nothing usable, the
         /// flag stays NOT_COLLECTED_FLAG and dr.result is left untouched. Any exception inside the
         /// try sets both to their error values.
         /// </summary>
         protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag retFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

            // The cast sits outside the try, so an InvalidCastException for a non-Unix target
            // reaches the caller instead of being logged here.
            UnixTarget ut = (UnixTarget)t;

            // Items from an earlier collection on this object are reused rather than queried
            // again.
            if (CollectedItems.Count > 0)
            {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }
            if (pkginst == null)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "package_object({0}): pkginst is null.", t.IP);
                return retFlag;
            }

            try
            {
                if (ut.Flavor != UnixTarget.UnixFlavor.SOLARIS)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "package_object({0}): target is not solaris.", t.IP);
                    return retFlag;
                }

                // A failed pkginfo run leaves nothing cached, so this returns null and the object
                // reports NOT_COLLECTED_FLAG.
                string pkgCache = GetPackageCache(ut);
                if (pkgCache == null)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "package_object({0}): cannot load package cache.", t.IP);
                    return retFlag;
                }

                StringReader sr = new StringReader(pkgCache);
                // Each non-blank line of the cache is one package instance name, taken from the
                // second column of pkginfo output; blank lines are skipped rather than ending the
                // loop.
                while (true)
                {
                    string line = sr.ReadLine();
                    if (line == null)
                        break;
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;

                    OvalEnum.ResultEnumeration pkginstRes = OvalEnum.ResultEnumeration.FALSE_RESULT;
                    // For a pattern match the name only has to contain a match somewhere, since
                    // Regex.IsMatch is unanchored unless the converted pattern anchors itself. For
                    // every other operation StringValueCompare decides.
                    if (pkginst._operation == OvalEnum.Operation.PATTERN_MATCH_OPERATION)
                    {
                        if (Regex.IsMatch(line, Common.Common.TransformPosixRegex(pkginst.text)) == false)
                            continue;
                        pkginstRes = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else
                    {
                        pkginstRes = oval_testType.StringValueCompare(line, pkginst.text, pkginst._operation);
                    }
                    if (pkginstRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        continue;

                    // The name is single-quoted so that shell metacharacters in it reach pkginfo
                    // literally.
                    string cmd = "pkginfo -l " + QuoteShellArgument(line);
                    string response = null;
                    uint retval = 0;
                    retval = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out response);
                    // A failing command for one package only skips that package; the loop goes on
                    // with the next name.
                    if (retval != 0)
                    {
                        Log.Logger.TraceEvent(TraceEventType.Warning, 0, "package_object({0}): Cannot execute '{1}', retval = {2}.", t.IP, cmd, retval);
                        continue;
                    }
                    if (response == null || response.Length == 0)
                    {
                        Log.Logger.TraceEvent(TraceEventType.Warning, 0, "package_object({0}): No response to: '{1}'.", t.IP, cmd);
                        continue;
                    }

                    int item_id = t.GetNextItemId();
                    // The item starts with EXISTS_STATUS and an empty value; its entities are
                    // filled from the pkginfo -l lines below.
                    package_item item = new package_item(item_id, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);

                    bool matched = false;
                    StringReader srResponse = new StringReader(response);
                    // pkginfo -l prints one 'LABEL: value' pair per line. Reading stops at the
                    // first blank line, so only the first block of the reply is parsed. Each line
                    // is tried against the labels in turn, and the first label that yields a value
                    // wins.
                    while (true)
                    {
                        string responseLine = srResponse.ReadLine();
                        if (responseLine == null)
                            break;
                        responseLine = responseLine.Trim();
                        if (responseLine.Length == 0)
                            break;

                        // Labels match case-insensitively as prefixes, and a later line with the
                        // same label overwrites the earlier value.
                        string val = GetPackageValue("PKGINST:", responseLine, ref matched);
                        if (val != null)
                        {
                            item.pkginst = new Items.EntityItemStringType(val);
                            continue;
                        }
                        val = GetPackageValue("NAME:", responseLine, ref matched);
                        if (val != null)
                        {
                            item.name = new Items.EntityItemStringType(val);
                            continue;
                        }
                        val = GetPackageValue("CATEGORY:", responseLine, ref matched);
                        if (val != null)
                        {
                            item.category = new Items.EntityItemStringType(val);
                            continue;
                        }
                        val = GetPackageValue("VERSION:", responseLine, ref matched);
                        if (val != null)
                        {
                            item.version = new Items.EntityItemStringType(val);
                            continue;
                        }
                        val = GetPackageValue("VENDOR:", responseLine, ref matched);
                        if (val != null)
                        {
                            item.vendor = new Items.EntityItemStringType(val);
                            continue;
                        }
                        val = GetPackageValue("DESC:", responseLine, ref matched);
                        if (val != null)
                        {
                            item.description = new Items.EntityItemStringType(val);
                            continue;
                        }
                    }

                    // at least one value should match, and we not collect the following values,
                    // arch, basedir, hotline, email, packageversion, patchlist, status
                    if (matched)
                    {
                        // The item id, as a string, is the key, so each item added here needs a
                        // distinct id.
                        CollectedItems.Add(item_id.ToString(), (ItemEntity)item);
                        retFlag = OvalEnum.Flag.COMPLETE_FLAG;
                        dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    }
                    else
                    {
                        item = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including ArgumentException from an invalid regular expression,
                // ends collection for all remaining names. Items already added stay in
                // CollectedItems.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                retFlag = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "package_object({0}): {1}", t.IP, ex.ToString());
            }
            return retFlag;
        }

        /// <summary>
        /// Returns the target's cached name list, or runs pkginfo and stores the second column that
        /// awk extracts on the target. A non-zero exit returns null without caching, so the next
        /// object on the same target retries the command.
        /// </summary>
        private string GetPackageCache(UnixTarget ut)
        {
            if (ut.PackageCache != null)
                return ut.PackageCache;

            string cmd = "pkginfo | awk '{ print $2; }'";
            string response = null;
            uint retval = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out response);
            if (retval != 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "package_object({0}): Cannot execute '{1}', retval = {2}.", ut.IP, cmd, retval);
                return null;
            }

            ut.PackageCache = response;
            return ut.PackageCache;
        }

        /// <summary>
        /// Wraps the value in single quotes and turns each embedded quote into '\'' (close quote,
        /// escaped quote, reopen). For example, ab'c becomes 'ab'\''c'.
        /// </summary>
        private static string QuoteShellArgument(string value)
        {
            return "'" + value.Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Check to see if a certain piece of the response matches a name. 
        /// If so, return the value and set the 'matched' flag to true.
        /// </summary>
        /// <param name="name">name of the package info value to search for in 'line'</param>
        /// <param name="line">line of the response to parse for the package info</param>
        /// <param name="matched">set to true (in caller's context) if any value is successfully pulled from 'line'.</param>
        /// <returns>the value of the requested item (if found), otherwise null.</returns>
        private string GetPackageValue(string name, string line, ref bool matched)
        {
            // A line that is only the label has no value to return.
            if (line.Length == name.Length)
                return null;
            if (line.StartsWith(name, StringComparison.InvariantCultureIgnoreCase) == false)
                return null;

            // Example: with name "VERSION:" the trimmed line "version:   1.2" yields "1.2",
            // because the prefix test ignores case and the remainder is trimmed.
            string val = line.Substring(name.Length).Trim();
            if (val.Length == 0)
                return null;

            matched = true;
            return val;
        }
    }
}
