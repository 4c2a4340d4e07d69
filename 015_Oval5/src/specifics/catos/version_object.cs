/*
 * Collects one version_item from a CatOSTarget by running show version over its SSH session. Each
 * output line is either the first line starting WS-C, or a candidate for a .bin image name. The
 * WS-C line gives the switch series and a release token, which PopulateRelease breaks into major,
 * individual and version-id parts. The image name is taken whether it appears before or after the
 * WS-C line, and the loop ends once both are known. The item is kept in CollectedItems, so later
 * calls return at once.
 */
using System;
using System.IO;
using global::Common.Target;
using pelsaTro.Common;

namespace Oval5.specifics.catos
    {
    public class version_object : oval_objectType
        {

        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
            {
            // Stays NOT_COLLECTED_FLAG on the early returns for a wrong target type or a failed
            // command; dr.result is not set there.
            OvalEnum.Flag retval = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            CatOSTarget target;
            String cmd, result;
            uint success;
            int item_key;
            version_item ver;

            if (!(t is CatOSTarget))
                {
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "version_object({0}): target is not CatOS.", t.IP);
                return retval;
                }

            target = (CatOSTarget)t;

            // I don't want to waste cycles looking at the same target twice.
            if (CollectedItems.Count > 0)
                {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;  // it's already been collected.
                return OvalEnum.Flag.COMPLETE_FLAG;
                }

            try
                {
                cmd = "show version";
                result = null;

                success = target.SSH_Session.DoCommand(cmd, (uint)1 << 4, out result);
                if (success != 0 || result == null)
                    {
                    Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "version_object({0}): Cannot execute '{1}', retval = {2}.", target.IP, cmd, success);
                    return retval;
                    }

                item_key = target.GetNextItemId();
                ver = new version_item(item_key, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);

                StringReader reader = new StringReader(result);
                while (true)
                    {
                    String line = reader.ReadLine();
                    if (line == null)
                        break;
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;
                    // The status doubles as the model-found flag: once it is set, later WS-C lines
                    // fall through to the .bin search in the else branch.
                    if (line.StartsWith("WS-C") && ver.Status != OvalEnum.SCStatus.EXISTS_STATUS)
                        {
                        char[] splitChars = new char[] { ' ', ',', ':' };
                        // For example "WS-C1 x, y: 5.5(7a)" gives series WS-C1 and hands 5.5(7a)
                        // to PopulateRelease.
                        String[] pieces = line.Split(splitChars, System.StringSplitOptions.RemoveEmptyEntries);
                        if (pieces.Length < 1)
                            continue;
                        ver.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                        ver.switch_series = new Items.EntityItemStringType(pieces[0]);
                        if (pieces.Length > 1)
                            PopulateRelease(ver, pieces[pieces.Length - 1].Trim());
                        // Reading continues only while the image name is still unknown; if it was
                        // found earlier, this line completes the pair.
                        if (ver.image_name == null)
                            continue;
                        break;
                        }
                    else 
                        {
                        // Before the model is known, each .bin line overwrites the previous name;
                        // after it is known, the first .bin line ends the loop.
                        int pos = line.IndexOf(".bin");   // Note: this is case sensitive
                        if (pos > 0)
                        {
                            int endpos = pos + 4;
                            // Same back-scan as for the model line: stop at whitespace or a quote,
                            // so "x 'cat.bin'" yields cat.bin.
                            --pos;  // back-up one spot;
                            while (pos >= 0)
                            {
                                char cc = line[pos];
                                if (Char.IsWhiteSpace(cc) || cc == '\'' || cc == '"')
                                {
                                    ++pos;  // move forward one
                                    break;
                                }
                                --pos;
                            }
                            if (pos < 0)
                                pos = 0;
                            ver.image_name = new Items.EntityItemStringType(line.Substring(pos, endpos - pos));
                            if (ver.Status == OvalEnum.SCStatus.EXISTS_STATUS)
                                break;
                        }
                    }
                    }

                // Stored even if no WS-C line was found, in which case the status stays
                // DOES_NOT_EXIST_STATUS.
                this.CollectedItems.Add(item_key.ToString(), ver);
                retval = OvalEnum.Flag.COMPLETE_FLAG;
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                }
            catch (Exception ex)
                {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                retval = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "version_object({0}): {1}", target.IP, ex.ToString());
                }

            return retval;
            }

        /// <summary>
        /// Splits a release token on parentheses. Text before the first parenthesis is the major
        /// release. Inside the first parenthesised part, leading digits form the individual
        /// release, and everything from the first non-digit on is the version id. A third piece is
        /// appended to the major release. For example "5.5(7a)" gives major 5.5, individual 7 and
        /// version id a, while "5.5(7)b" gives major 5.5b and individual 7.
        /// </summary>
        private void PopulateRelease(version_item ver_item, String release)
            {
            char[] splitChars = new char[] { '(', ')' };
            String[] pieces = release.Split(splitChars, System.StringSplitOptions.RemoveEmptyEntries);
            if (pieces.Length == 0)
                return;

            String part = pieces[0].Trim();
            if (part.Length == 0)
                return;

            if (pieces.Length > 1)
                {
                int indiv_release = 0;
                String version_id = "";
                char cc;
                String part2 = pieces[1].Trim();
                for (int index = 0; index < part2.Length; index++)
                    {
                    cc = part2[index];
                    // Once a non-digit is seen, every following character, digits included, joins
                    // the version id: 7a1 gives 7 and a1.
                    if (version_id.Length > 0)
                        {
                        version_id += cc;
                        continue;
                        }
                    if (Char.IsDigit(cc))
                        {
                        indiv_release *= 10;
                        indiv_release += Convert.ToInt32(cc) - Convert.ToInt32('0');
                        continue;
                        }
                    version_id += cc;
                    }
                // An individual release of 0, or one with no leading digits, leaves the field
                // unset.
                if (indiv_release > 0)
                    ver_item.catos_individual_release = new Items.EntityItemIntType(indiv_release);
                if (version_id.Length > 0)
                    ver_item.catos_version_id = new Items.EntityItemStringType(version_id);
                }

            if (pieces.Length > 2)
                {
                part += pieces[2].Trim();
                }

            // Set even without parentheses, in which case the whole token is the major release.
            ver_item.catos_major_release = new Items.EntityItemVersionType(part);

            }

        }
    }
