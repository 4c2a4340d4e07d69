/*
 * Collects one version55_item from a CatOSTarget by running show version over its SSH session. The
 * output is read line by line until both a model line and an image name are found. The first line
 * starting WS-C supplies the switch series and, as its last token, the release. Only after that
 * line does a later line containing .bin supply the image name. The parsed strings are copied onto
 * the item after the loop, and the item is kept in CollectedItems so later calls return at once.
 */
using System;
using System.IO;
using global::Common.Target;
using pelsaTro.Common;

namespace Oval5.specifics.catos
{
    public class version55_object : oval_objectType
    {
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            // Stays NOT_COLLECTED_FLAG on the early returns for a wrong target type or a failed
            // command; dr.result is not set on those paths.
            OvalEnum.Flag retval = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            CatOSTarget target;
            String cmd, result;
            uint success;
            int item_key;
            version55_item ver;

            if (!(t is CatOSTarget))
            {
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "version55_object({0}): target is not CatOS.", t.IP);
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
                    Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "version55_object({0}): Cannot execute '{1}', retval = {2}.", target.IP, cmd, success);
                    return retval;
                }

                item_key = target.GetNextItemId();
                ver = new version55_item(item_key, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);

                StringReader reader = new StringReader(result);
                String line;
                String model = null;
                String release = null;
                String image_name = null;

                // Ends as soon as both values are known; otherwise it reads to the end of the
                // output.
                while (model == null || image_name == null)
                {
                    line = reader.ReadLine();
                    if (line == null)
                        break;
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;
                    // Splitting on spaces, commas and colons makes the first token the model and
                    // the last token the release. For example "WS-C1 x, y: 5.5(1)" gives model
                    // WS-C1 and release 5.5(1); a one-token line gives a model and no release.
                    if (line.StartsWith("WS-C") && model == null)
                    {
                        char[] splitChars = new char[] { ' ', ',', ':' };
                        String[] pieces = line.Split(splitChars, System.StringSplitOptions.RemoveEmptyEntries);
                        if (pieces.Length >= 1)
                        {
                            ver.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                            model = pieces[0];
                            if (pieces.Length > 1)
                            {
                                release = pieces[pieces.Length - 1];
                            }
                        }
                        continue;
                    }
                    // Image names are looked for only after the model line, so a .bin name printed
                    // before it is ignored.
                    if (image_name == null && model != null)
                    {
                        int pos = line.IndexOf(".bin");   // Note: this is case sensitive
                        // The scan goes back from the dot to the nearest whitespace or quote. In
                        // "image is 'cat.bin'" it takes cat.bin, and with nothing before it the
                        // name starts at index 0. A .bin at index 0 is skipped because pos must be
                        // above 0.
                        if (pos > 0)
                        {
                            int endpos = pos + 4;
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
                            image_name = line.Substring(pos, endpos - pos);
                        }
                    }
                }

                // Only values found in the output are set; with no WS-C line the item is stored
                // empty, with DOES_NOT_EXIST_STATUS.
                if (model != null)
                    ver.switch_series = new Items.EntityItemStringType(model);
                if (release != null)
                    ver.catos_release = new Items.EntityItemVersionType(release);

                if (image_name != null)
                    ver.image_name = new Items.EntityItemStringType(image_name);

                this.CollectedItems.Add(item_key.ToString(), ver);
                retval = OvalEnum.Flag.COMPLETE_FLAG;
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            }
            catch (Exception ex)
            {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                retval = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "version55_object({0}): {1}", target.IP, ex.ToString());
            }

            return retval;
        }

        public version55_object()
            : base()
        {
        }
    }
}
