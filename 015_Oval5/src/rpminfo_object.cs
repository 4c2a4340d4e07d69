#region Using directives

using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;
using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;
#endregion

namespace Oval5
{
    /// <summary>
    /// Collects one item per installed package whose name matches the object's name entity, read
    /// from a one-line-per-package rpm query. When nothing matches it records one item marked as
    /// not existing.
    /// </summary>
    public class rpminfo_object : oval_objectType
    {
        #region Public Properties
        public EntityObjectStringType name { get; set; }
        #endregion

        #region Private Properties
        /// <summary>
        /// The target must be a UnixTarget. The cast sits before the try, so any other target type
        /// throws to the caller instead of returning ERROR_FLAG.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            UnixTarget target = (UnixTarget)t;

            try
            {
                // A second call on the same object returns COMPLETE at once and reuses the items
                // from the first run instead of querying again.
                if (CollectedItems.Count > 0)
                {
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    return OvalEnum.Flag.COMPLETE_FLAG;
                }

                string RpmQueryResults;

                //if there is a rpmquery cached we use it,
                if (target.PackageCache != null && target.PackageCache.Length > 0)
                {
                    // The package list is cached on the target. Every rpminfo object on that host
                    // parses the same output, and only the first one runs the query.
                    RpmQueryResults = target.PackageCache;
                }
                //else we run it and cache it now
                else
                {
                    // Include signature so that we can get the signature key
                    //                                   Name  Epoch Version  Release  Arch   Sig
                    string RpmQueryCommand = "rpm -q --all --qf '%{NAME} %{EPOCH} %{VERSION} ";
                    RpmQueryCommand += "%{RELEASE} %{ARCH} %{SIGGPG:pgpsig}\n' ";
                    // Error output is discarded so that only lines in the format above reach the
                    // parser.
                    RpmQueryCommand += "2>/dev/null";

                    uint errorCode = target.SSH_Session.DoCommand(RpmQueryCommand, target.SSH_Session.CommandMode, out RpmQueryResults);
                    // On failure nothing is cached and dr is left unchanged, so the next object
                    // runs the query again. This call returns NOT_COLLECTED_FLAG.
                    if (errorCode != 0)
                    {
                        Log.Logger.TraceEvent(TraceEventType.Error, 0, "rpminfo_object({0}): rpm -q --qf failed.", t.IP);
                        return flag;
                    }
                    else
                        target.PackageCache = RpmQueryResults;
                }

                StringReader sr = new StringReader(RpmQueryResults);
                while (true)
                {
                    int index = 0;
                    int pgpoffset = 0;

                    string line = sr.ReadLine();
                    if (line == null)
                       break;
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;

                    string[] rpm_Package;

                    // Runs of spaces count as one separator. The signature text holds spaces of
                    // its own, so it spreads over several trailing tokens.
                    rpm_Package = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // Make sure we got the 5 necessary values
                    if ( rpm_Package.Length < 5 )
                        continue;

                    // Lines starting with ">" carry the package fields one position later
                    if (rpm_Package[0] == ">")
                    {
                        // After the marker, six tokens are needed so that pgpoffset + 4 still
                        // falls inside the array.
                        if (rpm_Package.Length < 6)
                            continue;

                        // Fields start after the leading marker
                        pgpoffset = 1;
                    }

                    // Index of the last field, used for the signature key id
                    index = rpm_Package.Length - 1;

                    OvalEnum.ResultEnumeration OperationResult;
                    // A null name entity throws here, and the whole collection ends as ERROR.
                    OperationResult = oval_testType.StringValueCompare(rpm_Package[pgpoffset], name.text, name._operation);

                    if (OperationResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        continue;

                    int ItemId = target.GetNextItemId();

                    rpminfo_item item = new rpminfo_item(ItemId, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                    item.name       = new EntityItemStringType(rpm_Package[pgpoffset]);          // Name
                    item.epoch      = new EntityItemAnySimpleType(rpm_Package[pgpoffset + 1]);      // epoch
                    item.version    = new EntityItemAnySimpleType(rpm_Package[pgpoffset + 2]);    // version
                    item.release    = new EntityItemAnySimpleType(rpm_Package[pgpoffset + 3]);    // release
                    item.arch       = new EntityItemStringType(rpm_Package[pgpoffset + 4]);       // architecture
                    // Example: epoch "1", version "2.3" and release "4.el7" give "1:2.3-4.el7". An
                    // epoch of "(none)" is written as epoch "0", as rpm treats a missing epoch.
                    item.evr        = new EntityItemEVRStringType(((rpm_Package[pgpoffset + 1] != "(none)") ? rpm_Package[pgpoffset + 1] : "0") + ":" + rpm_Package[pgpoffset + 2] + "-" + rpm_Package[pgpoffset + 3]);

                    // The key id is taken only when the last three tokens read "Key ID <id>" and
                    // "Key" sits at token five or later. Otherwise signature_keyid stays null.
                    if (index >= 7 && 
                        rpm_Package[index - 2].Equals("Key", StringComparison.OrdinalIgnoreCase) &&
                        rpm_Package[index - 1].Equals("ID", StringComparison.OrdinalIgnoreCase))
                            item.signature_keyid = new EntityItemStringType(rpm_Package[index]); // key id from signature field

                    CollectedItems.Add(ItemId.ToString(), item);
                }

                // if we don't have any, we need to push a NOT EXIST IEC
                if (CollectedItems.Count == 0)
                {
                    // This item carries only the requested name; every other field stays null.
                    int ItemId = target.GetNextItemId();

                    rpminfo_item item = new rpminfo_item(ItemId, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                    item.name = new EntityItemStringType(name.text);      // package name
                    CollectedItems.Add(ItemId.ToString(), item);
                }

                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception ex)
            {
                // Any exception, including one from a malformed line, turns the object into ERROR.
                // Items added before it stay in CollectedItems, so a later call returns COMPLETE
                // with them.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                flag = OvalEnum.Flag.ERROR_FLAG;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "rpminfo_object({0}): {1}", t.IP, ex.ToString());
            }
            return flag;
        }
        #endregion
    }
}
