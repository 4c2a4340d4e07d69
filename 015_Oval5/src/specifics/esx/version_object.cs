/*
 * Collects one version_item per VM target, holding the target's version string and its build
 * number. After the target-type check, items from an earlier call short-circuit to success.
 * Otherwise one item is built and added. Any exception while doing so sets ERROR_FLAG and
 * ERROR_RESULT and logs the target IP.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using static pelsaTro.Common.Log;

using global::Common.Target;



using OType = Oval5.Items;
using Oval5.Behaviors.FileBehaviors;

namespace Oval5.specifics.esx
{
    public class version_object : oval_objectType
    {
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag colFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            VMTarget vmt;

            if (!(t is VMTarget))
            {
                Logger.TraceEvent(TraceEventType.Error, 0,
                String.Format("esx_version_object({0}): target is not VMware.", t.IP));
                return colFlag;
            }

            vmt = (VMTarget)t;

            /* The object can only collect the information about the current system. */
            if (CollectedItems.Count > 0)
            {
                // Repeat calls reuse the one item already collected and report success.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                return (OvalEnum.Flag.COMPLETE_FLAG);
            }

            try
            {
                String version = vmt.Version;
                String build = vmt.Build;
                int itemId = vmt.GetNextItemId();
                version_item item = new version_item(itemId, "",
                    OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                item.release = new OType.EntityItemVersionType(version);
                // Convert.ToInt32 turns a null build into 0 and throws on non-numeric or
                // out-of-range text; "3620759" gives 3620759.
                item.build = new OType.EntityItemIntType(Convert.ToInt32(build));
                CollectedItems.Add(itemId.ToString(), item);
                // The flag and result are set only after the item is added, so a throw anywhere
                // above never reports COMPLETE.
                colFlag = OvalEnum.Flag.COMPLETE_FLAG;
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            }
            catch (Exception ex)
            {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                colFlag = OvalEnum.Flag.ERROR_FLAG;
                Logger.TraceEvent(TraceEventType.Error, 0,
                    String.Format("esx_version_object({0}): {1}", vmt.IP, ex.ToString()));
            }//catch

            return colFlag;
        }//DoCollect
    }//version_object

}
