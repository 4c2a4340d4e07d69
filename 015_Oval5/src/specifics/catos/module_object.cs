/*
 * Collects one module_item for a CatOSTarget by running a show module command over the target's
 * SSH session and parsing its tabular output. DoCollect walks the output line by line and tracks
 * which table it is in with module_parse_state, along with the dashed underline that follows each
 * table header. Rows for the requested module_number go to ExtractTypeInformation or
 * ExtractReleaseInformation. Both helpers call ExtractPositions to turn the underline into column
 * spans, then cut the row at those spans. The result is stored in CollectedItems, and later calls
 * on the same object are answered from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using global::Common.Target;
using pelsaTro.Common;

namespace Oval5.specifics.catos
{
    public class module_object : oval_objectType
    {
        /// <summary>
        /// Required selector. DoCollect returns NOT_COLLECTED_FLAG when it is null. Its text forms
        /// the command argument, and its IntValue is the only module number whose rows are parsed.
        /// </summary>
        public EntityObjectIntType module_number { get; set; }

        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            // Stays NOT_COLLECTED_FLAG on each early return before parsing (null selector, wrong
            // target type, failed command); dr.result is not set on those paths.
            OvalEnum.Flag retval = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            CatOSTarget target;
            String cmd, result;
            uint success;
            int item_key;
            module_item module;

            if (module_number == null)
                {
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "catos_module_object({0}): module_number is null.", t.IP);
                return retval;
                }

            if (!(t is CatOSTarget))
                {
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "catos_module_object({0}): target is not CatOS.", t.IP);
                return retval;
                }

            target = (CatOSTarget)t;

            // I don't want to waste cycles looking at the same target twice.
            if (CollectedItems.Count > 0)
                {
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;  // it's already been collected.
                return OvalEnum.Flag.COMPLETE_FLAG;
                }

            // Any exception from the SSH call or the parsing lands in the catch, which reports
            // ERROR_FLAG and ERROR_RESULT instead of letting it propagate.
            try
                {
                cmd = "show module " + module_number.ToString();
                result = null;

                // A non-zero return code or a null output counts as failure and returns without
                // adding any item.
                success = target.SSH_Session.DoCommand(cmd, (uint)1 << 4, out result);
                if (success != 0 || result == null)
                    {
                    Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "catos_module_object({0}): Cannot execute '{1}', retval = {2}.", target.IP, cmd, success);
                    return retval;
                    }

                item_key = target.GetNextItemId();
                // The item starts as DOES_NOT_EXIST_STATUS and keeps that status unless the type
                // table yields the requested module number.
                module = new module_item(item_key, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);

                // A data row is parsed only after a recognised MOD header and then its dashed
                // underline have been seen; state none means rows are skipped.
                module_parse_state mod_parse_state = module_parse_state.none;
                StringReader reader = new StringReader(result);
                String dashedLine = null;
                char[] splitChars = new char[] { ' ' };

                while (true)
                    {
                    String line = reader.ReadLine();
                    if (line == null)
                        break;

                    line = line.Trim();
                    if (line.Length == 0)
                        continue;

                    // The underline fixes the column layout for the rows below it; only lines
                    // starting with three dashes and a space are taken as underlines.
                    if (line.StartsWith("--- "))
                        {
                        dashedLine = line;
                        continue;
                        }

                    if (line.StartsWith("MOD "))
                        {
                        // A new header discards the previous underline, so rows are never cut with
                        // the column layout of an earlier table.
                        dashedLine = null;
                        // Module-Type opens the type table, and a header naming Hw, Fw and Sw
                        // opens the release table; any other MOD header switches parsing off until
                        // the next header.
                        if (line.Contains("Module-Type"))
                            mod_parse_state = module_parse_state.type;
                        else if (line.StartsWith("MOD ") && line.Contains("Hw") && line.Contains("Fw") && line.Contains("Sw"))
                            mod_parse_state = module_parse_state.release;
                        else
                            mod_parse_state = module_parse_state.none;
                        continue;
                        }

                    if (mod_parse_state == module_parse_state.none)
                        continue;

                    // Rows that come after a header but before its underline are skipped.
                    if (dashedLine == null)
                        continue;

                    // The first space-separated token must be an integer equal to
                    // module_number.IntValue. A token that does not convert, or that names another
                    // module, is logged and the row skipped.
                    String[] pieces = line.Split(splitChars, System.StringSplitOptions.RemoveEmptyEntries);
                    if (pieces.Length == 0)
                        continue;
                    String numberString = pieces[0].Trim();
                    if (numberString.Length == 0)
                        continue;
                    int possibleModuleNumber;
                    try
                        {
                        possibleModuleNumber = Convert.ToInt32(numberString);
                        }
                    catch (Exception ex)
                        {
                        Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "catos_module_object({0}): {1}", target.IP, ex.ToString());                          
                        continue; // not a module #.
                        }
                    if (possibleModuleNumber != module_number.IntValue)
                        {
                        Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "catos_module_object({0}): Unexpected module number: {1}, Expecting: {2}", target.IP, possibleModuleNumber, this.module_number.IntValue);
                        continue; // not the module number we want.
                        }

                    // Only the first matching row of each table is used. The state drops to none
                    // after it, so later rows are skipped until the next header.
                    if (mod_parse_state == module_parse_state.type)
                        {
                        ExtractTypeInformation(target, module, line, dashedLine);
                        mod_parse_state = module_parse_state.none;
                        }
                    else
                        {
                        if (mod_parse_state == module_parse_state.release)
                            {
                            if (dashedLine != null)
                                {
                                ExtractReleaseInformation(target, module, line, dashedLine);
                                mod_parse_state = module_parse_state.none;
                                }
                            continue;
                            }
                        }
                    }

                // module_number is set only by ExtractTypeInformation after its own column check,
                // so its presence means the module was found.
                if (module.module_number != null)
                    {
                    module.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                    }

                // The item is stored and COMPLETE_FLAG returned even when no matching row was
                // found; in that case its status stays DOES_NOT_EXIST_STATUS.
                this.CollectedItems.Add(item_key.ToString(), module);
                retval = OvalEnum.Flag.COMPLETE_FLAG;
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                }
            catch (Exception ex)
                {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                retval = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "catos_module_object({0}): {1}", target.IP, ex.ToString());
                }

            return retval;
        }

        /// <summary>
        /// Half-open character span of one column in a dashed underline, ready for
        /// Substring(startPos, endPos - startPos).
        /// </summary>
        private class module_position
        {

            public int startPos;  // this is the first character
            public int endPos;    // this is one after the end.

            public module_position()
            {
                startPos = 0;
                endPos = 0;
            }

        }

        /// <summary>
        /// Each maximal run of '-' becomes one module_position, and any other character ends the
        /// run. For example "--- ----- --" yields [0,3), [4,9) and [10,12); a run that reaches the
        /// end of the string is closed by the check after the loop. An empty or dash-free line
        /// yields an empty list, which both callers treat as nothing to read.
        /// </summary>
        private List<module_position> ExtractPositions(String dashedLine)
        {
            List<module_position> positions = new List<module_position>();
            module_position pos = null;
            // True while outside a run of dashes; it starts true so that a dash at index 0 opens
            // the first column.
            bool endWhiteSpace = true;
            int pointer;
            for (pointer = 0; pointer < dashedLine.Length; pointer++)
                {
                if (dashedLine[pointer] != '-')
                    {
                    if (!endWhiteSpace)
                        {
                        if (pos != null)
                            {
                            pos.endPos = pointer;
                            positions.Add(pos);
                            pos = null;
                            }
                        endWhiteSpace = true;
                        }
                    continue;
                    }
                if (endWhiteSpace)
                    {
                    pos = new module_position();
                    pos.startPos = pointer;
                    endWhiteSpace = false;
                    }
                }
            if (pos != null)
                {
                pos.endPos = pointer;  // just go to the end.
                positions.Add(pos);
                }

            return positions;
            }

        /// <summary>
        /// Reads a type-table row by the underline's columns. Column 0 must hold the requested
        /// module number, column 3 becomes type and column 4 becomes model; columns 1 and 2 are not
        /// read. It stops when column 0 is blank, not an integer or another number, or when the
        /// underline has too few columns. A blank type cell leaves type unset, but model is still
        /// read.
        /// </summary>
        private void ExtractTypeInformation(CatOSTarget cot, module_item mod_item, String line, String dashedLine)
            {

            List<module_position> posList = ExtractPositions(dashedLine);
            if (posList == null || posList.Count == 0)
                return;

            // Padding to the underline length keeps Substring in range when the row's trailing
            // cells are blank; a row longer than the underline is left unchanged.
            line = line.PadRight(dashedLine.Length);

            module_position pos = posList[0];
            String str = line.Substring(pos.startPos, pos.endPos - pos.startPos).Trim();
            if (str.Length == 0)
                return;

            int num;
            try
                {
                num = Convert.ToInt32(str);
                }
            catch (Exception ex)
                {
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "catos_module_object({0}): {1}", cot.IP, ex.ToString());
                return;
                }
            if (num != this.module_number.IntValue)
                {
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "catos_module_object({0}): Unexpected module number: {1}, Expecting: {2}", cot.IP, num, this.module_number.IntValue);
                return;
                }
            // This is the only place module_number is assigned, and DoCollect later reads it as
            // proof that the module exists.
            mod_item.module_number = new Items.EntityItemIntType(num);

            if (posList.Count < 4)
                return;

            pos = posList[3];
            str = line.Substring(pos.startPos, pos.endPos - pos.startPos).Trim();
            if (str.Length > 0)
                mod_item.type = new Items.EntityItemStringType(str);

            if (posList.Count < 5)
                return;

            pos = posList[4];
            str = line.Substring(pos.startPos, pos.endPos - pos.startPos).Trim();
            if (str.Length > 0)
                mod_item.model = new Items.EntityItemStringType(str);

            }

        /// <summary>
        /// Reads columns 2, 3 and 4 of a release row as hardware, firmware and software. Each cell
        /// is split on parentheses: the first piece is the major release and the last
        /// period-separated part of the second piece is the individual release. For software only,
        /// a third piece becomes software_version_id. For example "7.6(1)" gives major 7.6 and
        /// individual 1, and "5.1(2.3)x" in the software column gives major 5.1, individual 3 and
        /// version id x.
        /// </summary>
        private void ExtractReleaseInformation(CatOSTarget cot, module_item mod_item, String line, String dashedLine)
            {

            List<module_position> posList = ExtractPositions(dashedLine);
            if (posList == null || posList.Count == 0)
                return;

            line = line.PadRight(dashedLine.Length);

            char[] parenChars = new char[] { '(', ')' };
            char[] periodChars = new char[] { '.' };

            // Returns, rather than skipping, once the underline has no column jj, so a narrow
            // table leaves the later fields unset.
            for (int jj = 2; jj < 5; jj++)
                {
                if (jj >= posList.Count)
                    return;
                module_position pos = posList[jj];
                String str = line.Substring(pos.startPos, pos.endPos - pos.startPos).Trim();
                if (str.Length == 0)
                    continue;

                String[] pieces = str.Split(parenChars, System.StringSplitOptions.RemoveEmptyEntries);
                if (pieces.Length == 0)
                    continue;
                str = pieces[0].Trim();
                if (str.Length == 0)
                    continue;

                if (jj == 2)
                    mod_item.hardware_major_release = new Items.EntityItemVersionType(str);
                else if (jj == 3)
                    mod_item.firmware_major_release = new Items.EntityItemVersionType(str);
                else if (jj == 4)
                    mod_item.software_major_release = new Items.EntityItemVersionType(str);

                // A cell with no parenthesised part sets only its major release.
                if (pieces.Length == 1)
                    continue;

                if (jj == 4 && pieces.Length > 2)
                    {
                    str = pieces[2].Trim();
                    if (str.Length > 0)
                        mod_item.software_version_id = new Items.EntityItemStringType(str);
                    }

                str = pieces[1].Trim();
                if (str.Length == 0)
                    continue;

                String[] pieces2 = str.Split(periodChars, System.StringSplitOptions.RemoveEmptyEntries);
                if (pieces2.Length == 0)
                    continue;
                // Only the last period-separated part is kept. A part that is not a whole number,
                // such as 2a, is logged as a warning; it leaves this individual release unset but
                // keeps the major release already stored.
                str = pieces2[pieces2.Length - 1].Trim();
                if (str.Length == 0)
                    continue;

                int num = 0;
                try
                    {
                    num = Convert.ToInt32(str);
                    }
                catch (Exception ex)
                    {
                    Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, "catos_module_object({0}): {1}", cot.IP, ex.ToString());
                    continue;
                    }

                if (jj == 2)
                    mod_item.hardware_individual_release = new Items.EntityItemIntType(num);
                else if (jj == 3)
                    mod_item.firmware_individual_release = new Items.EntityItemIntType(num);
                else if (jj == 4)
                    mod_item.software_individual_release = new Items.EntityItemIntType(num);

                }

            }

        /// <summary>
        /// Which table DoCollect is reading: none skips rows, type sends the matching row to
        /// ExtractTypeInformation, and release sends it to ExtractReleaseInformation.
        /// </summary>
        private enum module_parse_state
            {
            none,
            type,
            release,
            }

        }
    }
