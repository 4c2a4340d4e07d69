/*
 * Collects the Unix routing table from a target over SSH and keeps the rows whose destination
 * matches this object's destination entity. On the first call for a target, DoCollect checks for
 * sudo and runs route in numeric mode. It then finds the header line, maps each column name to its
 * position, and passes every later line to getRoutingtableItem, which builds one item per row. The
 * parsed rows are stored in the target cache under "routingtable", so later objects on the same
 * target filter the cached rows instead of running the command again. Any exception marks the
 * result as an error.
 */
using System.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Oval5.Items;
using global::Common.Target;
using pelsaTro.Common;

namespace Oval5.specifics.unix.routingtable
{
	/// <remarks/>
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable=false)]
	public class routingtable_object : oval_objectType
	{
        /// <summary>
        /// The destination entity whose text and operation decide which cached routes are
        /// collected.
        /// </summary>
        [System.Xml.Serialization.XmlElement("destination", typeof(EntityObjectStringType))]
        public EntityObjectStringType destination
        {
            get;
            set;
        }

		protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
		{
			// Stays NOT_COLLECTED on the early returns below and becomes COMPLETE only after
			// filtering finishes.
			OvalEnum.Flag rFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			UnixTarget targ = (UnixTarget)t;
            
			string standardOutput = null;
			try
            {
                // routingtable will cache the entire routing table into a dictonary
                if (!t.TargetCache.ContainsKey("routingtable"))
                {
                    // Returning here leaves the cache unset, so a later object on the same target
                    // tries again.
                    if (!targ.SSH_Session.CheckForSUDO())
                    {
                        Log.Logger.TraceEvent(TraceEventType.Error, 0, String.Format("routingtable_object({0}): SUDO Access not available.", t.IP));
                        return rFlag;
                    }
                    
                    String route = "/sbin/route -n";
                    uint routeResult = targ.SSH_Session.DoCommand(route, 3u, out standardOutput);
                    // A nonzero exit code ends collection without caching, just as a failed sudo
                    // check does.
                    if (routeResult != 0u)
                    {
                        Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "routingtable_object{0}: route failed.", targ.IP);
                        return rFlag;
                    }
                    
                    Dictionary<String, ItemEntity> items = new Dictionary<string, ItemEntity>();
                    StringReader outputReader = new StringReader(standardOutput);
                    // Lines before the header, such as a title line, are skipped until the header
                    // row turns parsing on.
                    bool isParseable = false;
                    Hashtable dataColumns = new Hashtable();
                    while (true)
                    {
                        string line = outputReader.ReadLine();
                        if (line == null)
                        {
                            break;
                        }

                        line = line.Trim();
                        if (line.Length == 0)
                        {
                            continue;
                        }

                        if (isParseable)
                        {
                            routingtable_item rt_item = getRoutingtableItem(t, line, dataColumns);

                            items.Add(rt_item.Id.ToString(),rt_item);
                            continue;
                        }

                        // The header match ignores case. Each column name is stored upper-cased
                        // with its zero-based position, so the row parser finds fields by name
                        // rather than by fixed index. A repeated column name makes Hashtable.Add
                        // throw, and the catch below reports that as an error.
                        if (line.StartsWith("Destination", true, System.Globalization.CultureInfo.InvariantCulture))
                        {
                            isParseable = true;
                            String[] data = line.Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);

                            for (int c = 0; c < data.Length; c++)
                            {
                                dataColumns.Add(data[c].ToUpper(), c);
                            }
                            continue;
                        }

                    }
                    // Only a fully parsed table is cached; an exception before this point leaves
                    // nothing cached.
                    t.SetCache("routingtable", (object)items);
                }

                Dictionary<String, ItemEntity> cachedItems = (Dictionary<String, ItemEntity>)t.TargetCache["routingtable"];
                
                foreach (KeyValuePair<String, ItemEntity> entry in cachedItems)
                {
                    routingtable_item item = (routingtable_item)entry.Value;
                    if (oval_testType.StringValueCompare(item.destination.Value, this.destination.text, this.destination._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        // The id check keeps an item from being added twice if it is already in
                        // collectedItems.
                        if (!this.collectedItems.ContainsKey(item.Id.ToString()))
                        {
                            this.collectedItems.Add(item.Id.ToString(), item);
                        }
                    }
                }

                rFlag = OvalEnum.Flag.COMPLETE_FLAG;
                
            }
            catch (Exception e)
			{
                // Both the definition result and the returned flag report the error.
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;            
				rFlag = OvalEnum.Flag.ERROR_FLAG;
				
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "routingtable_object{0}: {1}", t.IP, e.ToString());
			}

            return rFlag;
		}
        
        private routingtable_item getRoutingtableItem(Target t, String line, Hashtable dataColumns)
        {
            routingtable_item item = new routingtable_item();
            item.Id = t.GetNextItemId();
            String[] data = line.Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (dataColumns.ContainsKey("DESTINATION"))
            {
                String destination = data[(int)dataColumns["DESTINATION"]];
                item.destination = new EntityItemIPAddressType(destination);
            }

            if (dataColumns.ContainsKey("GATEWAY"))
            {
                String gateway = data[(int)dataColumns["GATEWAY"]];
                item.gateway = new EntityItemIPAddressType(gateway);
            }

            if (dataColumns.ContainsKey("FLAGS"))
            {
                String flags = data[(int)dataColumns["FLAGS"]];
                item.flags = RoutingTableFlags.GetFlags(t, flags);
                
            }

            if (dataColumns.ContainsKey("IFACE"))
            {
                String iFace = data[(int)dataColumns["IFACE"]];
                item.interface_name = new EntityItemStringType(iFace);
            }
            // Every parsed row is marked as existing; a column absent from the header just leaves
            // its field unset.
            item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
            return item;
        }
	}
}
