/*
 * Collects Slackware packages on a Unix target by listing /var/log/packages over SSH, filtering
 * the names with grep and turning each listed file name into a slackwarepkginfo_item. Each item
 * goes into CollectedItems keyed by its numeric id, and the definition result becomes TRUE_RESULT
 * once at least one name parses.
 */
using System;
using global::Common.Target;
using pelsaTro.Common;
using System.Diagnostics;
using Oval5.Items;
using System.IO;
using static Oval5.OvalEnum;

namespace Oval5
{
    public class slackwarepkginfo_object : oval_objectType
    {
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Returns DOES_NOT_EXIST_FLAG when grep finds no match, NOT_COLLECTED_FLAG on any other
        /// non-zero status or when no output line splits into four or more parts, COMPLETE_FLAG
        /// once an item is added, and ERROR_FLAG after an exception.
        /// </summary>
        protected override Flag DoCollect(Target t, DefinitionReturn dr)
        {
            Flag flag = Flag.NOT_COLLECTED_FLAG;
            string strCommand;
            string strOutput = null;
            uint retVal;
            char[] token = { '-' };

            // The cast sits outside the try, so a target that is not a UnixTarget throws to the
            // caller rather than producing ERROR_FLAG.
            UnixTarget target = (UnixTarget)t;

            try
            {
                // Each single quote becomes '\'' so that the name stays inside the single-quoted
                // grep pattern. A null name becomes an empty pattern, which matches every listed
                // package, and because the pattern is anchored only at the start, name "foo" also
                // matches "foo-bar-..." files, each becoming its own item.
                string safeName = (name ?? string.Empty).Replace("'", "'\\''");
                strCommand = "ls -1 /var/log/packages | grep '^" + safeName + "'";
                retVal = target.SSH_Session.DoCommand(strCommand, pelsaTro.Common.Helper.SSH.MODE_EXEC, out strOutput);
                if (retVal == 1)
                {
                    // grep exits with 1 when no installed package matches the name
                    return Flag.DOES_NOT_EXIST_FLAG;
                }
                if (retVal != 0)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "slackwarepkginfo_object{0}: ls -1 /var/log/packages failed.", target.IP);
                    return flag;
                }

                StringReader strReader = new StringReader(strOutput);
                string result;

                while ((result = strReader.ReadLine()) != null)
                {
                    result = result.Trim();
                    if (result.Length == 0) continue;

                    // Only the last three dash-separated parts are taken as fixed fields; a line
                    // with fewer than four parts produces no item and leaves the flag unchanged.
                    string[] nameParts = result.Split(token);

                    // Name Version Architecture Rev
                    // name-name-name-00.00.00-arch-00

                    if (nameParts.Length >= 4)
                    {
                        // The package name may have multiple '-' characters whereas the rest of the parts don't.
                        // Reassemble the package name
                        string pkgName = nameParts[0];
                        // Example: "foo-bar-1.2.3-x86_64-1" splits into five parts; this loop
                        // joins parts 0 and 1 into "foo-bar", and the last three give version
                        // "1.2.3", architecture "x86_64" and revision "1".
                        for (int i = 1; i < nameParts.Length - 3; ++i)
                            pkgName = pkgName + "-" + nameParts[i];

                        int itemID = target.GetNextItemId();
                        slackwarepkginfo_item item = new slackwarepkginfo_item(itemID, "", Datatype.STRING_TYPE, true, SCStatus.NOT_COLLECTED_STATUS);

                        item.name = new EntityItemStringType(pkgName);
                        item.version = new EntityItemStringType(nameParts[nameParts.Length - 3]);
                        item.architecture = new EntityItemStringType(nameParts[nameParts.Length - 2]);
                        item.revision = new EntityItemStringType(nameParts[nameParts.Length - 1]);

                        // The status is raised to EXISTS_STATUS only after all four entities are
                        // set.
                        item.Status = SCStatus.EXISTS_STATUS;
                        this.CollectedItems.Add(itemID.ToString(), item);
                        dr.result = ResultEnumeration.TRUE_RESULT;
                        flag = Flag.COMPLETE_FLAG;
                    }
                }
            }
            catch (Exception e)
            {
                dr.result = ResultEnumeration.ERROR_RESULT;
                flag = Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "slackwarepkginfo_object{0}: {1}", target.IP, e.ToString());
            }

            return flag;
        }
    }
}
