/*
 * Collects, over an SSH session on a Unix target, the packet sockets bound to network interfaces
 * whose names match this object's interface_name entity. DoCollect first checks for sudo, then
 * parses `ip -o link show` into an interface_list of index, name and hardware address. It then
 * runs three passes in a fixed order: ParseProcNetPacket attaches socket inodes and protocol
 * numbers to interfaces, ParseLsof fills program name, PID and user name per inode, and
 * ParseEtcPasswd turns those user names into numeric UIDs. Every pass mutates the same
 * inode_object instances in place, so each relies on the one before it. Each resulting inode
 * becomes one iflisteners_item in CollectedItems.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using global::Common.Target;
using pelsaTro.Common;
using Oval5.Items;
using System.Diagnostics;

namespace Oval5
{
    public class iflisteners_object : oval_objectType
    {
        /// <summary>
        /// One packet socket found on an interface, identified by its inode number. The -1 and null
        /// defaults mark details that later passes did not find, and DoCollect emits pid, user_id
        /// and program_name only when those defaults were replaced.
        /// </summary>
        private class inode_object
        {
            public int m_inode;
            public string m_programName;
            public int m_pid;
            public int m_protNum;
            /// <summary>
            /// Read only by ParseEtcPasswd to look up m_uid; it is never copied to the item.
            /// </summary>
            public string m_userName;
            public int m_uid;

            public inode_object(int inode, int protNum)
            {
                m_inode = inode;
                m_protNum = protNum;
                m_programName = null;
                m_pid = -1;
                m_userName = null;
                m_uid = -1;
            }
        } //end inode_object

        private class inode_list : List<inode_object>
        {
            public inode_object GetInodeObject(int inode)
            {
                foreach (inode_object candidate in this)
                {
                    if (candidate.m_inode == inode)
                    {
                        return candidate;
                    }
                }

                return null;
            }
        } //end inode_list

        /// <summary>
        /// One interface from `ip -o link show`, holding the sockets that ParseProcNetPacket binds
        /// to its index.
        /// </summary>
        private class interface_object
        {
            public string m_hwAddress;
            public int m_ifIndex;
            public string m_ifName;
            public inode_list m_inodeList;

            public interface_object(int ifIndex, string ifName, string hwAddress)
            {
                m_ifIndex = ifIndex;
                m_ifName = ifName;
                m_hwAddress = hwAddress;
                m_inodeList = new inode_list();
            }
        } //end interface_object

        private class interface_list : List<interface_object>
        {
            /// <summary>
            /// Linear search by interface index that returns the first match or null.
            /// ParseProcNetPacket uses the null result to drop sockets on interfaces that were
            /// filtered out earlier.
            /// </summary>
            public interface_object GetInterfaceObject(int ifIndex)
            {
                foreach (interface_object candidate in this)
                {
                    if (candidate.m_ifIndex == ifIndex)
                    {
                        return candidate;
                    }
                }

                return null;
            }
        } //end interface_list

        /// <summary>
        /// Numeric protocol values matched against the Proto column of /proc/net/packet.
        /// sm_physical_protocols gives each one a name, so the reported protocol is the constant's
        /// name rather than a number.
        /// </summary>
        private const int ETH_P_LOOP = 0x0060;
        private const int ETH_P_PUP = 0x0200;
        private const int ETH_P_PUPAT = 0x0201;
        private const int ETH_P_IP = 0x0800;
        private const int ETH_P_X25 = 0x0805;
        private const int ETH_P_ARP = 0x0806;
        private const int ETH_P_BPQ = 0x08FF;
        private const int ETH_P_IEEEPUP = 0x0a00;
        private const int ETH_P_IEEEPUPAT = 0x0a01;
        private const int ETH_P_DEC = 0x6000;
        private const int ETH_P_DNA_DL = 0x6001;
        private const int ETH_P_DNA_RC = 0x6002;
        private const int ETH_P_DNA_RT = 0x6003;
        private const int ETH_P_LAT = 0x6004;
        private const int ETH_P_DIAG = 0x6005;
        private const int ETH_P_CUST = 0x6006;
        private const int ETH_P_SCA = 0x6007;
        private const int ETH_P_TEB = 0x6558;
        private const int ETH_P_RARP = 0x8035;
        private const int ETH_P_ATALK = 0x809B;
        private const int ETH_P_AARP = 0x80F3;
        private const int ETH_P_8021Q = 0x8100;
        private const int ETH_P_IPX = 0x8137;
        private const int ETH_P_IPV6 = 0x86DD;
        private const int ETH_P_PAUSE = 0x8808;
        private const int ETH_P_SLOW = 0x8809;
        private const int ETH_P_WCCP = 0x883E;
        private const int ETH_P_PPP_DISC = 0x8863;
        private const int ETH_P_PPP_SES = 0x8864;
        private const int ETH_P_MPLS_UC = 0x8847;
        private const int ETH_P_MPLS_MC = 0x8848;
        private const int ETH_P_ATMMPOA = 0x884c;
        private const int ETH_P_ATMFATE = 0x8884;
        private const int ETH_P_PAE = 0x888E;
        private const int ETH_P_AOE = 0x88A2;
        private const int ETH_P_TIPC = 0x88CA;
        private const int ETH_P_1588 = 0x88F7;
        private const int ETH_P_FCOE = 0x8906;
        private const int ETH_P_FIP = 0x8914;
        private const int ETH_P_EDSA = 0xDADA;
        private const int ETH_P_802_3 = 0x0001;
        private const int ETH_P_AX25 = 0x0002;
        private const int ETH_P_ALL = 0x0003;
        private const int ETH_P_802_2 = 0x0004;
        private const int ETH_P_SNAP = 0x0005;
        private const int ETH_P_DDCMP = 0x0006;
        private const int ETH_P_WAN_PPP = 0x0007;
        private const int ETH_P_PPP_MP = 0x0008;
        private const int ETH_P_LOCALTALK = 0x0009;
        private const int ETH_P_CAN = 0x000C;
        private const int ETH_P_PPPTALK = 0x0010;
        private const int ETH_P_TR_802_2 = 0x0011;
        private const int ETH_P_MOBITEX = 0x0015;
        private const int ETH_P_CONTROL = 0x0016;
        private const int ETH_P_IRDA = 0x0017;
        private const int ETH_P_ECONET = 0x0018;
        private const int ETH_P_HDLC = 0x0019;
        private const int ETH_P_ARCNET = 0x001A;
        private const int ETH_P_DSA = 0x001B;
        private const int ETH_P_TRAILER = 0x001C;
        private const int ETH_P_PRONET = 0x00F5;
        private const int ETH_P_IEEE802154 = 0x00F6;

        /// <summary>
        /// Maps a protocol number to its constant's name. The static constructor fills it once, and
        /// it is only read afterwards.
        /// </summary>
        private static Dictionary<int, string> sm_physical_protocols;

        static iflisteners_object()
        {
            sm_physical_protocols = new Dictionary<int, string>
            {
                { ETH_P_LOOP, "ETH_P_LOOP" },
                { ETH_P_PUP, "ETH_P_PUP" },
                { ETH_P_PUPAT, "ETH_P_PUPAT" },
                { ETH_P_IP, "ETH_P_IP" },
                { ETH_P_X25, "ETH_P_X25" },
                { ETH_P_ARP, "ETH_P_ARP" },
                { ETH_P_BPQ, "ETH_P_BPQ" },
                { ETH_P_IEEEPUP, "ETH_P_IEEEPUP" },
                { ETH_P_IEEEPUPAT, "ETH_P_IEEEPUPAT" },
                { ETH_P_DEC, "ETH_P_DEC" },
                { ETH_P_DNA_DL, "ETH_P_DNA_DL" },
                { ETH_P_DNA_RC, "ETH_P_DNA_RC" },
                { ETH_P_DNA_RT, "ETH_P_DNA_RT" },
                { ETH_P_LAT, "ETH_P_LAT" },
                { ETH_P_DIAG, "ETH_P_DIAG" },
                { ETH_P_CUST, "ETH_P_CUST" },
                { ETH_P_SCA, "ETH_P_SCA" },
                { ETH_P_TEB, "ETH_P_TEB" },
                { ETH_P_RARP, "ETH_P_RARP" },
                { ETH_P_ATALK, "ETH_P_ATALK" },
                { ETH_P_AARP, "ETH_P_AARP" },
                { ETH_P_8021Q, "ETH_P_8021Q" },
                { ETH_P_IPX, "ETH_P_IPX" },
                { ETH_P_IPV6, "ETH_P_IPV6" },
                { ETH_P_PAUSE, "ETH_P_PAUSE" },
                { ETH_P_SLOW, "ETH_P_SLOW" },
                { ETH_P_WCCP, "ETH_P_WCCP" },
                { ETH_P_PPP_DISC, "ETH_P_PPP_DISC" },
                { ETH_P_PPP_SES, "ETH_P_PPP_SES" },
                { ETH_P_MPLS_UC, "ETH_P_MPLS_UC" },
                { ETH_P_ATMMPOA, "ETH_P_ATMMPOA" },
                { ETH_P_ATMFATE, "ETH_P_ATMFATE" },
                { ETH_P_PAE, "ETH_P_PAE" },
                { ETH_P_AOE, "ETH_P_AOE" },
                { ETH_P_TIPC, "ETH_P_TIPC" },
                { ETH_P_1588, "ETH_P_1588" },
                { ETH_P_FCOE, "ETH_P_FCOE" },
                { ETH_P_FIP, "ETH_P_FIP" },
                { ETH_P_EDSA, "ETH_P_EDSA" },
                { ETH_P_802_3, "ETH_P_802_3" },
                { ETH_P_AX25, "ETH_P_AX25" },
                { ETH_P_ALL, "ETH_P_ALL" },
                { ETH_P_802_2, "ETH_P_802_2" },
                { ETH_P_SNAP, "ETH_P_SNAP" },
                { ETH_P_DDCMP, "ETH_P_DDCMP" },
                { ETH_P_WAN_PPP, "ETH_P_WAN_PPP" },
                { ETH_P_PPP_MP, "ETH_P_PPP_MP" },
                { ETH_P_LOCALTALK, "ETH_P_LOCALTALK" },
                { ETH_P_CAN, "ETH_P_CAN" },
                { ETH_P_PPPTALK, "ETH_P_PPPTALK" },
                { ETH_P_TR_802_2, "ETH_P_TR_802_2" },
                { ETH_P_MOBITEX, "ETH_P_MOBITEX" },
                { ETH_P_CONTROL, "ETH_P_CONTROL" },
                { ETH_P_IRDA, "ETH_P_IRDA" },
                { ETH_P_ECONET, "ETH_P_ECONET" },
                { ETH_P_HDLC, "ETH_P_HDLC" },
                { ETH_P_ARCNET, "ETH_P_ARCNET" },
                { ETH_P_DSA, "ETH_P_DSA" },
                { ETH_P_TRAILER, "ETH_P_TRAILER" },
                { ETH_P_PRONET, "ETH_P_PRONET" },
                { ETH_P_IEEE802154, "ETH_P_IEEE802154" }
            };
        }

        public iflisteners_object()
        {
        }

        /// <summary>
        /// Filter applied to each interface name from `ip -o link show`. Only names for which
        /// StringValueCompare yields TRUE_RESULT under this entity's operation are collected.
        /// </summary>
        [XmlElement("interface_name", typeof(EntityObjectStringType))]
        public EntityObjectStringType interface_name
        {
            get;
            set;
        }

        /// <summary>
        /// The early returns give NOT_COLLECTED_FLAG and leave dr.result at NOT_EVALUATED_RESULT;
        /// they happen when sudo is missing, the link command fails, no interface matches or a
        /// parse pass returns false. After items are added the method returns COMPLETE_FLAG with
        /// TRUE_RESULT, and anything thrown inside the try gives ERROR_FLAG with ERROR_RESULT. The
        /// UnixTarget cast sits outside the try, so a non-Unix target throws to the caller.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag colFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            UnixTarget unixTarget = (UnixTarget)t;

            try
            {
                interface_list interfaceList = new interface_list();
                // Set before any early return, so every abort below leaves dr.result as not
                // evaluated.
                dr.result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;

                if (unixTarget.SSH_Session.CheckForSUDO() == false)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "iflisteners_object({0}): SUDO Access not available.", t.IP);
                    return colFlag;
                }

                // Output has one line per interface. The index and the name are the first two
                // space-separated tokens, each ending in a colon, and the hardware address appears
                // later as a six-part colon-separated token.
                string cmnd = "ip -o link show";
                string cmdOutput;
                uint cmndReturnValue = unixTarget.SSH_Session.DoCommand(cmnd, 3, out cmdOutput);
                if (cmndReturnValue != 0)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "iflisteners_object({0}): " + cmnd + " failed.", t.IP);
                    return colFlag;
                }

                // A single separator array is shared by both splits in this loop. It holds a space
                // for splitting tokens and is switched to ':' only for the hardware-address scan,
                // then restored before the next line.
                char[] commaDelim = { ' ' };
                StringReader sr1 = new StringReader(cmdOutput);

                while (true)
                {
                    string interfaceName = null;
                    int interfaceIndex = -1;
                    string interfaceHWAddress = null;

                    string line = sr1.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    line = line.Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    string[] items = line.Split(commaDelim, StringSplitOptions.RemoveEmptyEntries);
                    // A line with fewer than three tokens cannot hold an index, a name and an
                    // address.
                    if (items.Length < 3)
                    {
                        continue;
                    }

                    // Drops only the last character, the trailing colon, so `eth0:` becomes
                    // `eth0`. A name like `eth0.10@eth0:` keeps its `@eth0` suffix.
                    interfaceName = items[1].Substring(0, items[1].Length - 1);
                    OvalEnum.ResultEnumeration equalResult = oval_testType.StringValueCompare(interfaceName, interface_name.text, interface_name._operation);
                    if (equalResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        continue;
                    }

                    // Strips the trailing colon so `2:` parses as 2. A non-numeric token is logged
                    // and the line is skipped.
                    try
                    {
                        string ifString = items[0].Substring(0, items[0].Length - 1);
                        interfaceIndex = Convert.ToInt32(ifString);
                    }
                    catch (Exception e)
                    {
                        Log.Logger.TraceEvent(TraceEventType.Error, 0, "iflisteners_object({0}): {1}", ((Target)unixTarget).IP, e.ToString());
                        continue;
                    }

                    commaDelim[0] = ':';
                    // Takes the first token after the name that splits into exactly six colon
                    // parts, and rejoins it with colons. Tokens such as `mtu` or `1500` split into
                    // one part and are passed over. The null test in the condition stops the scan
                    // at the first hit, so a later broadcast address is not taken.
                    for (int i = 2; i < items.Length && interfaceHWAddress == null; i++)
                    {
                        string[] hwa = items[i].Split(commaDelim);
                        if (hwa.Length != 6) continue;
                        interfaceHWAddress = hwa[0];
                        for (int j = 1; j < 6; j++)
                        {
                            interfaceHWAddress += ":" + hwa[j];
                        }
                    }
                    commaDelim[0] = ' ';

                    // Interfaces without a six-part hardware address are not collected.
                    if (interfaceHWAddress == null) continue;
                    if (interfaceName == null) continue;
                    if (interfaceIndex < 0) continue;

                    interfaceList.Add(new interface_object(interfaceIndex, interfaceName, interfaceHWAddress));
                }

                // With no matching interface there is nothing to look up, so the object reports
                // not collected rather than an empty complete result.
                if (interfaceList.Count == 0)
                {
                    return colFlag;
                }

                // These calls must stay in this order. ParseLsof reads the inodes added here, and
                // ParseEtcPasswd reads the user names that ParseLsof fills in.
                if (false == ParseProcNetPacket(unixTarget, interfaceList))
                {
                    return colFlag;
                }

                if (false == ParseLsof(unixTarget, interfaceList))
                {
                    return colFlag;
                }

                if (false == ParseEtcPasswd(unixTarget, interfaceList))
                {
                    return colFlag;
                }

                // Emits one item per socket, so an interface with no packet sockets produces no
                // item.
                foreach (interface_object interfaceObject in interfaceList)
                {
                    foreach (inode_object inodeObject in interfaceObject.m_inodeList)
                    {
                        int itemID = ((Target)unixTarget).GetNextItemId();
                        iflisteners_item item = new iflisteners_item(itemID, "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
                        item.hw_address = new EntityItemStringType(interfaceObject.m_hwAddress);
                        item.interface_name = new EntityItemStringType(interfaceObject.m_ifName);

                        string protocolName = null;
                        // A protocol number missing from the map yields a null protocol name.
                        if (sm_physical_protocols.ContainsKey(inodeObject.m_protNum))
                        {
                            protocolName = sm_physical_protocols[inodeObject.m_protNum];
                        }
                        item.protocol = new EntityItemProtocolType(protocolName);

                        // pid, user_id and program_name are assigned only when ParseLsof and
                        // ParseEtcPasswd found values; otherwise this code leaves them unset.
                        if (inodeObject.m_pid >= 0)
                        {
                            item.pid = new EntityItemIntType(inodeObject.m_pid);
                        }
                        if (inodeObject.m_uid >= 0)
                        {
                            // The numeric UID is reported as text, so 0 becomes "0".
                            item.user_id = new EntityItemStringType(inodeObject.m_uid.ToString());
                        }
                        if (inodeObject.m_programName != null)
                        {
                            item.program_name = new EntityItemStringType(inodeObject.m_programName);
                        }

                        // Keyed by the item id as text; each id comes from the target's
                        // GetNextItemId.
                        CollectedItems.Add(itemID.ToString(), item);
                    }
                }

                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                colFlag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                colFlag = OvalEnum.Flag.ERROR_FLAG;

                Log.Logger.TraceEvent(TraceEventType.Error, 0, "iflisteners_object({0}): {1}",
                    ((Target)unixTarget).IP, e.ToString());
            }

            return colFlag;
        }

        /// <summary>
        /// Reads /proc/net/packet, where each data line has nine columns: Proto (hex) fourth, Iface
        /// fifth and Inode ninth. For each line it appends an inode_object to the interface with
        /// that index. It returns false only when the command fails; unparsable lines are logged
        /// and skipped.
        /// </summary>
        private bool ParseProcNetPacket(UnixTarget unixTarget, interface_list interfaceList)
        {
            string cmnd = "cat /proc/net/packet";
            string cmdOutput;
            uint cmndReturnValue = unixTarget.SSH_Session.DoCommand(cmnd, 3, out cmdOutput);
            if (cmndReturnValue != 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, string.Format("iflisteners_object({0}): " +
                    cmnd + " failed.", ((Target)unixTarget).IP));
                return false;
            }

            char[] commaDelim = { ' ' };
            StringReader sr1 = new StringReader(cmdOutput);

            while (true)
            {
                string line = sr1.ReadLine();
                if (line == null)
                {
                    break;
                }
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }

                string[] items = line.Split(commaDelim, StringSplitOptions.RemoveEmptyEntries);
                // Data lines have exactly nine tokens; any other line is ignored.
                if (items.Length != 9)
                {
                    continue;
                }
                // The column header also has nine tokens, with the word Iface in the index slot.
                // It is filtered here before the number parsing would throw on it.
                if (items[4].Equals("Iface", StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                int ifIndex, inode, protNum;
                try
                {
                    // Proto is parsed as hex, so `0800` becomes 2048, the value of ETH_P_IP, and
                    // `0003` becomes 3.
                    protNum = Convert.ToInt32(items[3], 16);
                    ifIndex = Convert.ToInt32(items[4]);
                    inode = Convert.ToInt32(items[8]);
                }
                catch (Exception e)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "iflisteners_object({0}): {1}",
                        ((Target)unixTarget).IP, e.ToString());
                    continue;
                }

                interface_object candidate = interfaceList.GetInterfaceObject(ifIndex);
                // Sockets on interfaces removed by the name filter, or lacking a hardware address,
                // are dropped here.
                if (candidate == null)
                {
                    continue;
                }

                candidate.m_inodeList.Add(new inode_object(inode, protNum));
            }

            return true;
        }

        /// <summary>
        /// Finds the owning process of each collected socket inode through lsof and records its
        /// command, PID and user name in place. It returns true without running lsof when there are
        /// no inodes, and false only when the command fails.
        /// </summary>
        private bool ParseLsof(UnixTarget unixTarget, interface_list interfaceList)
        {
            int count;
            Dictionary<int, inode_object> inodeDictionary = new Dictionary<int, inode_object>();
            foreach(interface_object candidateInterface in interfaceList)
            {
                foreach(inode_object candidateInode in candidateInterface.m_inodeList)
                {
                    // Indexed by inode. If two interfaces list the same inode, only the object
                    // stored last receives lsof data.
                    inodeDictionary[candidateInode.m_inode] = candidateInode;
                }
            }

            if (inodeDictionary.Count == 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "iflisteners_object({0}): {1}",
                    ((Target)unixTarget).IP, "There are no inodes available.");
                return true;
            }

            string cmnd = "lsof | grep -E \"(";
            {
                string cmdOutput = null;

                char[] commaDelim = { ' ' };
                count = 0;
                // Builds an alternation of the inode numbers. For example, inodes 1234 and 5678
                // give `lsof | grep -E "(1234|5678)"`. Integers contain no regex metacharacters.
                foreach (int candidateValue in inodeDictionary.Keys)
                {
                    if (count > 0)
                    {
                        cmnd += "|";
                    }
                    cmnd += candidateValue;
                    count += 1;
                }
                cmnd += ")\"";

                uint cmndReturnValue = unixTarget.SSH_Session.DoCommand(cmnd, 3, out cmdOutput);
                if (cmndReturnValue != 0)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, string.Format("iflisteners_object({0}): " +
                        cmnd + " failed.", ((Target)unixTarget).IP));
                    return false;
                }

                commaDelim[0] = ' ';
                StringReader sr1 = new StringReader(cmdOutput);

                while (true)
                {
                    string line = sr1.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    line = line.Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    string[] items = line.Split(commaDelim, StringSplitOptions.RemoveEmptyEntries);
                    // The pattern matches the digits anywhere in a line, so each line must pass
                    // more checks: at least six tokens, numeric second and sixth fields, and a
                    // sixth field that is exactly a collected inode.
                    if (items.Length < 6)
                    {
                        continue;
                    }

                    int inode, pid;
                    try
                    {
                        // The sixth field is read as the inode and the second as the PID. Lines
                        // where either is not an integer, such as lsof's header, are skipped
                        // without logging.
                        inode = Convert.ToInt32(items[5]);
                        pid = Convert.ToInt32(items[1]);
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    if (!inodeDictionary.ContainsKey(inode))
                    {
                        continue;
                    }

                    inode_object inodeObject = inodeDictionary[inode];
                    // The first token is taken as the program name and the third as the user name.
                    // A later matching line for the same inode overwrites earlier values.
                    inodeObject.m_programName = items[0];
                    inodeObject.m_pid = pid;
                    inodeObject.m_userName = items[2];
                }
            }

            return true;
        }

        /// <summary>
        /// True only when every character is a Unicode letter or digit, '_', '-' or '.'. Names that
        /// pass are the only ones placed inside the quoted grep pattern in ParseEtcPasswd, and an
        /// empty name passes. A '.' still acts as a regex wildcard there, which the exact key check
        /// after grep absorbs.
        /// </summary>
        private static bool IsSafeUserName(string userName)
        {
            foreach (char c in userName)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '-' && c != '.')
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves each user name gathered by ParseLsof to a numeric UID from /etc/passwd and
        /// writes m_uid on every socket with that name. It returns true without running the command
        /// when no names were found, and false only when the command fails.
        /// </summary>
        private bool ParseEtcPasswd(UnixTarget unixTarget, interface_list interfaceList)
        {
            int count;
            Dictionary<string, inode_object> userDictionary = new Dictionary<string, inode_object>();
            foreach (interface_object candidateInterface in interfaceList)
            {
                foreach (inode_object candidateInode in candidateInterface.m_inodeList)
                {
                    if (candidateInode.m_userName == null)
                    {
                        continue;
                    }

                    // Only the keys are used, as the set of names to look up; the stored socket is
                    // never read.
                    userDictionary[candidateInode.m_userName] = candidateInode;
                }
            }

            if (userDictionary.Count == 0)
            {
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "iflisteners_object({0}): {1}",
                    ((Target)unixTarget).IP, "There are no users available.");
                return true;
            }

            string cmnd = "cat /etc/passwd | grep -E \"^(";
            {
                string cmdOutput = null;

                // The tab value is never used for splitting; the separator is set to ':' before
                // the output is parsed.
                char[] commaDelim = { '\t' };
                count = 0;
                // Builds an anchored alternation; for example, root and www-data give `cat
                // /etc/passwd | grep -E "^(root|www-data)"`. Names rejected by IsSafeUserName are
                // left out of the pattern and so never get a UID. If every name is left out, the
                // pattern becomes `^()` and matches every line.
                foreach (string candidateValue in userDictionary.Keys)
                {
                    if (!IsSafeUserName(candidateValue))
                    {
                        continue;
                    }
                    if (count > 0)
                    {
                        cmnd += "|";
                    }
                    cmnd += candidateValue;
                    count += 1;
                }
                cmnd += ")\"";


                uint cmndReturnValue = unixTarget.SSH_Session.DoCommand(cmnd, 3, out cmdOutput);
                if (cmndReturnValue != 0)
                {
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, string.Format("iflisteners_object({0}): " +
                        cmnd + " failed.", ((Target)unixTarget).IP));
                    return false;
                }

                commaDelim[0] = ':';
                StringReader sr1 = new StringReader(cmdOutput);

                while (true)
                {
                    string line = sr1.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    line = line.Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    // Splits on ':' and keeps empty fields so positions hold: in `root:x:0:0:...`
                    // the name is index 0 and the UID is index 2.
                    string[] items = line.Split(commaDelim, StringSplitOptions.None);
                    if (items.Length < 3)
                    {
                        continue;
                    }

                    string userName = items[0];
                    // The anchored pattern also matches names that only start with a wanted name,
                    // so an exact key check follows.
                    if (!userDictionary.ContainsKey(userName))
                    {
                        continue;
                    }

                    int uid;
                    try
                    {
                        uid = Convert.ToInt32(items[2]);
                    }
                    catch (Exception e)
                    {
                        Log.Logger.TraceEvent(TraceEventType.Error, 0, "iflisteners_object({0}): {1}",
                            ((Target)unixTarget).IP, e.ToString());
                        continue;
                    }

                    // Assigns the UID to every socket with this user name. userDictionary keeps
                    // only the last socket per name, so this full scan is what reaches all of
                    // them.
                    foreach (interface_object candidateInterface in interfaceList)
                    {
                        foreach (inode_object candidateInode in candidateInterface.m_inodeList)
                        {
                            if (candidateInode.m_userName == userName)
                            {
                                candidateInode.m_uid = uid;
                            }
                        }
                    }
                }
            }

            return true;
        }
    }
}
