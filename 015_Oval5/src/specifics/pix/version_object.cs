/*
 * Reads the release of a PixOSTarget by running a filtered show-version command over SSH and
 * parsing the first output line that has text after "Version". Each run that gets output adds one
 * version_item, whether or not such a line is found. A non-empty CollectedItems makes later calls
 * return COMPLETE_FLAG without running the command again.
 */
using System;
using global::Common.Target;
using pelsaTro.Common;
using System.Diagnostics;
using Oval5.Items;
using System.IO;
using static Oval5.OvalEnum;

namespace Oval5.specifics.pix
{
    public class version_object:oval_objectType {
        /// <summary>
        /// Returns NOT_COLLECTED_FLAG for a target that is not a PixOSTarget or for a failed
        /// command, and ERROR_FLAG after an exception. Otherwise it returns COMPLETE_FLAG with
        /// TRUE_RESULT, even when no version line is found.
        /// </summary>
        protected override Flag DoCollect(Target t, DefinitionReturn dr) {
            Flag flag = Flag.NOT_COLLECTED_FLAG;

            if ( !(t is PixOSTarget) )
            {
                Log.Logger.TraceEvent( TraceEventType.Error, 0,
                    "pix_version_object({0}): target is not Cisco PIX.", t.IP );
                return flag;
            }

            PixOSTarget target = (PixOSTarget)t;

            if ( CollectedItems.Count > 0 )
            {
                dr.result = ResultEnumeration.TRUE_RESULT;
                return Flag.COMPLETE_FLAG;
            }

            try
            {
                string strCommand = "sh vers | i Version";
                string strOutput = null;

                uint retVal = target.SSH_Session.DoCommand( strCommand, 0x10, out strOutput );
                // A non-zero return or null output is treated as failure, and the method returns
                // NOT_COLLECTED_FLAG without adding an item.
                if ( retVal != 0 || strOutput == null )
                {
                    Log.Logger.TraceEvent( TraceEventType.Error, 0,
                        "pix_version_object({0}): Cannot execute '{1}', retval = {2}.",
                        target.IP, strCommand, retVal );
                    return flag;
                }

                // The item is created before parsing with DOES_NOT_EXIST_STATUS, so if no line
                // yields a version it is still stored with that status.
                int itemId = target.GetNextItemId();
                version_item item = new version_item( itemId, "", Datatype.STRING_TYPE, true,
                    SCStatus.DOES_NOT_EXIST_STATUS );

                StringReader sr = new StringReader( strOutput );

                string result;

                while ((result = sr.ReadLine()) != null)
                {
                    result = result.Trim();
                    if ( result.Length == 0 ) continue;

                    // IndexOf finds "Version" anywhere in the trimmed line and matches
                    // case-sensitively, so lines without that exact word are skipped.
                    int n = result.IndexOf( "Version" );
                    if ( n < 0 ) continue;

                    // Move forward to the actual string after "Version" and trim it
                    string strVersion = result.Substring( n + "Version".Length ).Trim();
                    if ( strVersion.Length == 0 ) continue;

                    // This is presumably a valid version line.  Mark it as exists.
                    item.Status = SCStatus.EXISTS_STATUS;
                    item.pix_release = new EntityItemStringType( strVersion );

                    // Separately parse and store its major version, minor version and build number
                    char[] delim = new char[2] { '(', ')' };
                    // Example: "7.0(1)5" splits on both parentheses into "7.0", "1" and "5",
                    // giving major "7.0", minor "1" and build 5; "6.3(4)" gives only major and
                    // minor, and a third part that is not an integer leaves pix_build null.
                    string[] versionParts = strVersion.Split( delim, StringSplitOptions.RemoveEmptyEntries );
                    if ( versionParts.Length == 0 )
                    {
                        // Nothing to parse but, hmm, this is weird
                        Log.Logger.TraceEvent( TraceEventType.Warning, 0,
                            "pix_version_object({0}): Bad Version Parse #1: '{1}'.", target.IP, result );
                        // Only text made up entirely of parentheses leaves no parts; the loop
                        // stops with pix_release set and the item already marked EXISTS_STATUS.
                        break;
                    }

                    strVersion = versionParts[0].Trim();    // First one is major-minor
                    if ( strVersion.Length == 0 )
                    {
                        // Major-minor parse failed; try the next line
                        Log.Logger.TraceEvent( TraceEventType.Warning, 0,
                            "pix_version_object({0}): Bad Version Parse #2: '{1}'.", target.IP, result );
                        // The status and pix_release set above remain in place; a later matching
                        // line overwrites pix_release and parses again.
                        continue;
                    }

                    item.pix_major_release = new EntityItemVersionType( strVersion );
                    if ( versionParts.Length > 1 )
                    {
                        strVersion = versionParts[1].Trim();
                        if ( strVersion.Length > 0 )
                        {
                            item.pix_minor_release = new EntityItemVersionType( strVersion );
                        }
                    }

                    if ( versionParts.Length > 2 )
                    {
                        strVersion = versionParts[2].Trim();
                        int build;
                        if ( strVersion.Length > 0 && int.TryParse( strVersion, out build ) )
                        {
                            item.pix_build = new EntityItemIntType( build );
                        }
                    }

                    // Only the first line that reaches this point is used, and any later version
                    // lines are ignored.
                    break;
                }

                // The item is added even when no line matched, so its status rather than its
                // presence tells whether a version was found.
                CollectedItems.Add( itemId.ToString(), item );
                flag = Flag.COMPLETE_FLAG;
                dr.result = ResultEnumeration.TRUE_RESULT;
            }
            catch (Exception e)
            {
                dr.result = ResultEnumeration.ERROR_RESULT;
                flag = Flag.ERROR_FLAG;

                Log.Logger.TraceEvent( TraceEventType.Error, 0, "pix_version_object({0}): {1}", target.IP, e.ToString() );
            }

            return flag;
        }
    }
}
