/*
 * Compares a Solaris file's current state with what the package database records for it, and
 * stores the differences as one packagecheck_item. DoCollect checks its inputs and the target
 * flavor, then gets the current values from GetActualValues and the recorded values from
 * GetExpectedValues; both run shell commands over the target's SSH session. Both return a private
 * packagecheck_data holder, or null if any command or parse fails. The object's behaviors decide
 * which comparisons go into the item. The checksum, size, modification-time and permission fields
 * then report whether each matches. CollectedItems persists across calls, so a second DoCollect on
 * the same object reuses the first result instead of querying the target again.
 */
using System;
using System.Diagnostics;
using System.IO;
using global::Common;
using pelsaTro.Common;
using global::Common.Target;
using Oval5;
using Oval5.Items;
using Oval5.specifics.unix.common;

namespace Oval5
{
	/// <summary>
	/// This is a OVAL5 extended object for a Solaris system.  It is not a part of the
	/// OVAL standard, but rather, a vendor extension.
	/// </summary>
    public class packagecheck_object : oval_objectType
    {
        /// <summary>
        /// Backing field for behaviors; it stays null when the definition has no behaviors element,
        /// and DoCollect then uses all-false defaults.
        /// </summary>
        private packagecheck_behaviors m_behaviors;

        /// <summary>
        /// Bound to the "behaviors" element in the Solaris definitions namespace, so XML
        /// deserialization fills m_behaviors through this setter.
        /// </summary>
        [System.Xml.Serialization.XmlElement("behaviors", typeof(packagecheck_behaviors), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
        public packagecheck_behaviors behaviors
        {
            get { return m_behaviors; }
            set { m_behaviors = value; }
        }
        /// <summary>
        /// Package instance name handed to pkgchk; DoCollect refuses to collect while it is null.
        /// </summary>
        public EntityObjectStringType pkginst { get; set; }
        /// <summary>
        /// Path of the file to check, used by sum, the perl stat call and pkgchk; DoCollect refuses
        /// to collect while it is null.
        /// </summary>
        public EntityObjectStringType filepath { get; set; }

        /// <summary>
        /// Gathers information about a local or remote target (usually by invoking
        /// embeded commands on the target), producing Items populated witht the required
        /// Entities for this particular object.
        /// </summary>
        /// <param name="t">The target being scanned.</param>
        /// <returns>A flag indicating success or failure.</returns>
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag rc = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            UnixTarget ut = (UnixTarget)t;

            // An earlier successful call already added the item, so report completion and a TRUE
            // result without contacting the target again.
            if (this.CollectedItems.Count > 0)
            {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return OvalEnum.Flag.COMPLETE_FLAG;
            }

            // A missing pkginst or filepath is logged as bad XML and returns NOT_COLLECTED without
            // setting dr.result.
            if (pkginst == null)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): bad XML: pkginst is null.",
					ut.IP);
                return rc;
            }
            if (filepath == null)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): bad XML: filepath is null.",
					ut.IP);
                return rc;
            }

            try
            {
				// pkgchk and the sum output format are Solaris-specific, so any other flavor is
				// logged and left NOT_COLLECTED.
				if (ut.Flavor != UnixTarget.UnixFlavor.SOLARIS)
				{
					Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): target is not solaris.",
						ut.IP);
					return rc;
				}

                // Actually check the value against the file.
                packagecheck_data actualValues = GetActualValues(ut);
                // A null from either gatherer means the failure was already logged there; the
                // object stays NOT_COLLECTED rather than ERROR.
                if (actualValues == null)
                {
                    return rc;
                }
                packagecheck_data expectedValues = GetExpectedValues(ut);
                if (expectedValues == null)
                {
                    return rc;
                }

                int nextItemId = t.GetNextItemId();
                packagecheck_item newItem = new packagecheck_item(nextItemId, "",
					OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);

                bool fileattributesOnly = false;
                bool filecontentsOnly = false;
                bool noVolatileEditable = false;
                if (behaviors != null)
                {
                    fileattributesOnly = behaviors.fileattributes_only;
                    filecontentsOnly = behaviors.filecontents_only;
                    noVolatileEditable = behaviors.no_volatileeditable;
                }

                newItem.pkginst = new EntityItemStringType(pkginst.text);
                newItem.filepath = new EntityItemStringType(filepath.text);
                if (!fileattributesOnly)
                {
                    // 0x92 is the owner, group and other write bits (0x80, 0x10, 0x02, as used for
                    // uwrite, gwrite and owrite below). With no_volatileeditable set, content
                    // fields are filled only when the recorded mode grants no write access. With
                    // fileattributes_only set, they are always omitted.
                    if (!noVolatileEditable || ((expectedValues.stat_data.Mode & 0x92) == 0))
                    {
                        // actual.checksum comes from sum and expected.checksum from pkgchk's
                        // contents line, so these are compared as plain integers.
                        newItem.checksum_differs = new EntityItemBoolType(actualValues.checksum != expectedValues.checksum);
                        newItem.size_differs = new EntityItemBoolType(actualValues.stat_data.Size != expectedValues.stat_data.Size);
                        newItem.mtime_differs = new EntityItemBoolType(actualValues.stat_data.ModifiedTime != expectedValues.stat_data.ModifiedTime);
                    }
                }
                // Permission fields are skipped when filecontents_only is set; otherwise each of
                // the nine mode bits gets a more, less or same verdict.
                if (!filecontentsOnly)
                {
                    newItem.uread = new EntityItemPermissionCompareType(ComparePermission(actualValues, expectedValues, 0x0100));
                    newItem.uwrite = new EntityItemPermissionCompareType(ComparePermission(actualValues, expectedValues, 0x0080));
                    newItem.uexec = new EntityItemPermissionCompareType(ComparePermission(actualValues, expectedValues, 0x0040));
                    newItem.gread = new EntityItemPermissionCompareType(ComparePermission(actualValues, expectedValues, 0x0020));
                    newItem.gwrite = new EntityItemPermissionCompareType(ComparePermission(actualValues, expectedValues, 0x0010));
                    newItem.gexec = new EntityItemPermissionCompareType(ComparePermission(actualValues, expectedValues, 0x0008));
                    newItem.oread = new EntityItemPermissionCompareType(ComparePermission(actualValues, expectedValues, 0x0004));
                    newItem.owrite = new EntityItemPermissionCompareType(ComparePermission(actualValues, expectedValues, 0x0002));
                    newItem.oexec = new EntityItemPermissionCompareType(ComparePermission(actualValues, expectedValues, 0x0001));
                }

                // Keyed by the item id's string form, the same id passed to the item's
                // constructor.
                this.CollectedItems.Add(nextItemId.ToString(), newItem);

                rc = OvalEnum.Flag.COMPLETE_FLAG;
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            }
            catch (Exception ex)
            {
                // Any exception marks both the flag and the result as ERROR and logs the full
                // exception text.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                rc = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): {1}",
					ut.IP, ex.ToString());
            }
            return (rc);
        }

        /// <summary>
        /// Masks one mode bit in both values and compares them. Example with bit 0x0080: actual
        /// mode 0x1A4 (0644) gives 0x80, expected 0x124 (0444) gives 0, so the actual file has
        /// "more" of that permission.
        /// </summary>
        private string ComparePermission(packagecheck_data actual, packagecheck_data expected, uint bit)
        {
            if ((actual.stat_data.Mode & bit) > (expected.stat_data.Mode & bit))
            {
                return ("more");
            }
            else if ((actual.stat_data.Mode & bit) < (expected.stat_data.Mode & bit))
            {
                return ("less");
            }
            return ("same");
        }

        private class packagecheck_data
        {
            /// <summary>
            /// Checksum starts at -1 so GetActualValues can tell that no sum line was parsed;
            /// stat_data starts null until a gatherer fills it.
            /// </summary>
            public packagecheck_data()
            {
                this.checksum = -1;
                this.stat_data = null;
            }
            public int checksum { get; set; }
            public StatData stat_data { get; set; }
        }

        /// <summary>
        /// Wraps a value in single quotes and turns each embedded quote into '\'' so the shell
        /// reads it as one literal word; for example it's becomes 'it'\''s'. A null value becomes
        /// an empty quoted string.
        /// </summary>
        private static string ShellQuote(string value)
        {
            if (value == null)
            {
                return ("''");
            }
            return ("'" + value.Replace("'", "'\\''") + "'");
        }

        /// <summary>
        /// Runs two commands: sum for the content checksum, then a perl one-liner for stat data. It
        /// returns null on a non-zero exit code, an unparsable reply or a negative checksum.
        /// </summary>
        private packagecheck_data GetActualValues(UnixTarget ut)
        {
            // What is the checksum of the file?
            string command = "sum " + ShellQuote(filepath.text);
            string reply = null;
            uint retval = 0;
            packagecheck_data ret = new packagecheck_data();
            retval = ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out reply);
            if (retval != 0)
            {
				Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): Cannot execute '{1}', retval = {2}.",
					ut.IP, command, retval);
                return (null);
            }
            char[] splitDelims = new char[1];
            splitDelims[0] = ' ';
            StringReader sr = new StringReader(reply);
            string line;
            string[] toks = null;
            bool foundSum = false;
            // Takes the first non-blank line that splits into exactly three space-separated
            // tokens; the first token is read as the checksum.
            while (true)
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                toks = line.Split(splitDelims, StringSplitOptions.RemoveEmptyEntries);
                if (toks.Length == 3)
                {
                    // we are OK.
                    foundSum = true;
                    break;
                }
            }
            if (foundSum)
            {
                try
                {
                    ret.checksum = Convert.ToInt32(toks[0]);
                }
                catch (Exception ex)
                {
				    Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): Exception: '{1}'.",
					    ut.IP, command, ex.ToString());
                    return (null);
			    }
            }
			// Also covers the case where no three-token line was found, because the checksum then
			// keeps its -1 initial value.
			if (ret.checksum < 0)
			{
				Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): Invalid checksum.",
					ut.IP);
				return (null);
			}

            // Prints seven space-separated fields on one line: the mode in hex, then uid, gid,
            // atime, ctime, mtime and size in decimal.
            command = "perl -e 'use File::stat; $sb = stat($ARGV[0]); printf \"%x %s %s %s %s %s %s\\n\", $sb->mode, $sb->uid, $sb->gid, $sb->atime, $sb->ctime, $sb->mtime, $sb->size;' " + ShellQuote(filepath.text);
            retval = ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out reply);
            if (retval != 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): " + command + " failed.",
					ut.IP);
				return (null);
            }
			sr = new StringReader(reply);
			bool foundStatData = false;
			while (!foundStatData)
			{
				line = sr.ReadLine();
				if (line == null)
				{
					break;
				}
				line = line.Trim();
				if (line.Length == 0)
				{
					continue;
				}	
				toks = line.Split(splitDelims, StringSplitOptions.RemoveEmptyEntries);
				// Only a seven-token line is handed to StatData.Load; if Load rejects it,
				// stat_data goes back to null and the search continues with the next line.
				if (toks.Length == 7)
				{
					// we are OK.
					ret.stat_data = new StatData();
					if (ret.stat_data.Load(toks, 0))
						foundStatData = true;
					else
						ret.stat_data = null;
				}
			}
			if (!foundStatData)
			{
				Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): " + command + " returned no data.",
					ut.IP);
				return (null);
			}
			return (ret);
        }

        /// <summary>
        /// Reads the text after the last occurrence of delimeter as an int, for example a line
        /// ending in "(bytes): 1234" with "(bytes):" gives 1234. It returns false, leaving value
        /// unchanged, when the delimiter is missing, nothing follows it, or the text is not a whole
        /// number.
        /// </summary>
        private bool ExtractPkgChkInteger(string line, string delimeter, ref int value)
        {
            int delimIndex = line.LastIndexOf(delimeter);
            if (delimIndex < 0)
            {
                return (false);
            }
            delimIndex += delimeter.Length;
            if (delimIndex == line.Length)
            {
                return (false);
            }
            string valueText = line.Substring(delimIndex).Trim();
            if (valueText.Length == 0)
            {
                return (false);
            }
            try
            {
                value = Convert.ToInt32(valueText);
            }
            catch (Exception ex)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Parses the text after the delimiter as four tokens, month abbreviation, day, hh:mm:ss
        /// and four-digit year, into seconds since the Unix epoch. The result is written to value.
        /// A single-word value such as none fails the four-token check and returns false.
        /// </summary>
        private bool ExtractPkgChkTime(string line, string delimeter, ref int value)
        {

            int delimIndex = line.LastIndexOf(delimeter);
            if (delimIndex < 0)
            {
                return (false);
            }
            delimIndex += delimeter.Length;
            if (delimIndex == line.Length)
            {
                return (false);
            }
            string valueText = line.Substring(delimIndex).Trim();
            if (valueText.Length == 0)
            {
                return (false);
            }
            // Want to reject "none".
            char[] splitDelims = new char[1];
            splitDelims[0] = ' ';
            string[] toks = valueText.Split(splitDelims, StringSplitOptions.RemoveEmptyEntries);
            if (toks.Length != 4)
            {
                return (false);
            }
            int year;
            int day;
            try
            {
                year = Convert.ToInt32(toks[3]);
                day = Convert.ToInt32(toks[1]);
            }
            catch (Exception ex)
            {
                return (false);
            }
            int month;
            switch (toks[0])
            {
                case "Jan":
                    month = 1;
                    break;
                case "Feb":
                    month = 2;
                    break;
                case "Mar":
                    month = 3;
                    break;
                case "Apr":
                    month = 4;
                    break;
                case "May":
                    month = 5;
                    break;
                case "Jun":
                    month = 6;
                    break;
                case "Jul":
                    month = 7;
                    break;
                case "Aug":
                    month = 8;
                    break;
                case "Sep":
                    month = 9;
                    break;
                case "Oct":
                    month = 10;
                    break;
                case "Nov":
                    month = 11;
                    break;
                case "Dec":
                    month = 12;
                    break;
                default:
                    return (false);
            }
            splitDelims[0] = ':';
            // The time token must split into exactly three colon-separated numbers; anything else
            // rejects the line.
            string[] timeToks = toks[2].Split(splitDelims, StringSplitOptions.None);
            if (timeToks.Length != 3)
            {
                return (false);
            }
            int hour;
            int min;
            int sec;
            try
            {
                hour = Convert.ToInt32(timeToks[0]);
                min = Convert.ToInt32(timeToks[1]);
                sec = Convert.ToInt32(timeToks[2]);
            }
            catch (Exception ex)
            {
                return (false);
            }

            // The date is built as UTC because GetExpectedValues runs pkgchk with TZ=UTC, so the
            // printed time is already in UTC.
            DateTime date = new DateTime(year, month, day, hour, min, sec, DateTimeKind.Utc);
            DateTime utcDate = date.ToUniversalTime();
            DateTime unixDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The int conversion gives whole seconds comparable to the mtime that the perl stat
            // call reports.
            value = Convert.ToInt32((utcDate - unixDate).TotalSeconds);

            return (true);
        }

        private packagecheck_data GetExpectedValues(UnixTarget ut)
        {
			// TZ=UTC makes pkgchk print the modification time in UTC, which is what
			// ExtractPkgChkTime assumes.
			string command = "TZ=UTC pkgchk -l -p " + ShellQuote(filepath.text) + " " + ShellQuote(pkginst.text);
			string reply = null;
			uint retval = 0;
			packagecheck_data ret = new packagecheck_data();
			ret.stat_data = new StatData();
			retval = ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out reply);
			if (retval != 0)
			{
				Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): Cannot execute '{1}', retval = {2}.",
					ut.IP, command, retval);
				return (null);
			}
			bool foundMode = false;
			bool foundSize = false;
			bool foundContents = false;
			bool foundMTime = false;
			int value = 0;
			StringReader sr = new StringReader(reply);
			string line;
			// Scans pkgchk's listing until all four fields are found or the reply ends. Each field
			// keeps its first match, and a line that yields one field is not tested for the
			// others.
			while (true)
			{
				if (foundMode && foundSize && foundContents && foundMTime)
				{
					break;
				}
				line = sr.ReadLine();
				if (line == null)
				{
					break;
				}
				line = line.Trim();
				if (line.Length == 0)
				{
					continue;
				}
				if (!foundMode && ExtractPkgChkInteger(line, "mode:", ref value))
				{
                    // Turns the octal digits that were read as a decimal number into a mode value.
                    // For example 644 gives 6*64 + 4*8 + 4 = 420 (0x1A4); the first % 1000 drops
                    // any leading digit beyond the last three.
                    value %= 1000;
                    ret.stat_data.Mode = (uint) ((value / 100) * 64);
                    value %= 100;
                    ret.stat_data.Mode += (uint) ((value / 10) * 8);
                    value %= 10;
                    ret.stat_data.Mode += (uint) value;
					foundMode = true;
					continue;
				}
				if (!foundSize && ExtractPkgChkInteger(line, "(bytes):", ref value))
				{
					ret.stat_data.Size = value;
					foundSize = true;
					continue;
				}
				if (!foundContents && ExtractPkgChkInteger(line, "contents:", ref value))
				{
					ret.checksum = value;
					foundContents = true;
					continue;
				}
                if (!foundMTime)
                {
				    if (ExtractPkgChkTime(line, "modification:", ref value))
				    {
                        ret.stat_data.ModifiedTime = value;
					    foundMTime = true;
					    continue;
				    }
                }
			}
			// Any field not found makes the whole result null, so DoCollect never compares partly
			// filled expected values.
			if (!foundMode || !foundSize || !foundContents || !foundMTime)
			{
				Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_object({0}): Incomplete response to: '{1}'",
					ut.IP, command);
				return (null);
			}
			return (ret);
        }
    }
}
