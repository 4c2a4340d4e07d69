/*
 * Turns the flag column of a routing table listing into typed flag entities. GetFlags walks the
 * string one character at a time, asks getFlag for the enum member, drops characters it doesn't
 * recognize and stores each member's name as the entity value. getFlag reads some letters
 * differently by target type, so the same string can give different flags on a MacTarget than on
 * other targets.
 */
using System.Collections.Generic;

using pelsaTro.Common;
using Oval5.Items;

namespace Oval5.specifics.unix.routingtable
{
    public class RoutingTableFlags
    {
        /// <summary>
        /// Members are written out by name through ToString, so renaming one changes the values
        /// stored in items; UNKNOWN marks characters to drop.
        /// </summary>
        public enum eRoutingTableFlag
        {
            UNKNOWN,
            UP,
            GATEWAY,
            HOST,
            REINSTATE,
            DYNAMIC,
            MODIFIED,
            ADDRCONF,
            CACHE,
            REJECT,
            REDUNDANT,
            SETSRC,
            BROADCAST,
            LOCAL,
            PROTOCOL_1,
            PROTOCOL_2,
            PROTOCOL_3,
            BLACK_HOLE,
            CLONING,
            PROTOCOL_CLONING,
            INTERFACE_SCOPE,
            LINK_LAYER,
            MULTICAST,
            STATIC,
            WAS_CLONED,
            XRESOLVE
        }

        /// <summary>
        /// The order and repeats of the input are kept, so "UGH" gives UP, GATEWAY, HOST. An empty
        /// string gives an empty array, and a null one throws on the foreach.
        /// </summary>
        public static EntityItemRoutingTableFlagsType[] GetFlags(global::Common.Target.Target t, string value)
        {   
            List<EntityItemRoutingTableFlagsType> flags = new List<EntityItemRoutingTableFlagsType>();
            foreach(char c in value)
            {
                RoutingTableFlags.eRoutingTableFlag flagEnum = getFlag(t, c);
                if (flagEnum != RoutingTableFlags.eRoutingTableFlag.UNKNOWN)
                {
                    EntityItemRoutingTableFlagsType flag = new EntityItemRoutingTableFlagsType();
                    flag.Value = flagEnum.ToString();
                    flags.Add(flag);
                }
            }

            return flags.ToArray();
        }

        /// <summary>
        /// Maps one flag character to a member, giving UNKNOWN for any character not listed; the
        /// only lowercase letters listed are m, b and c.
        /// </summary>
        private static eRoutingTableFlag getFlag(global::Common.Target.Target t, char value)
        {
            eRoutingTableFlag flag = eRoutingTableFlag.UNKNOWN;
            switch (value)
            {
                case 'U':
                    flag = eRoutingTableFlag.UP;
                    break;
                case 'G':
                    flag = eRoutingTableFlag.GATEWAY;
                    break;
                case 'H':
                    flag = eRoutingTableFlag.HOST;
                    break;
                case 'R':
                    // The UnixTarget test runs first, so a target that is both types gets
                    // REINSTATE. On a target of neither type, R stays unknown and is dropped.
                    if (t is global::Common.Target.UnixTarget)
                    {
                        flag = eRoutingTableFlag.REINSTATE;
                    }
                    else if (t is global::Common.Target.MacTarget)
                    {
                        flag = eRoutingTableFlag.REJECT;
                    }
                    
                    break;
                case 'D':
                    flag = eRoutingTableFlag.DYNAMIC;
                    break;
                case 'M':
                    flag = eRoutingTableFlag.MODIFIED;
                    break;
                case 'A':
                    flag = eRoutingTableFlag.ADDRCONF;
                    break;
                // C, m, S and B split the same way: a MacTarget gets CLONING, MULTICAST, STATIC or
                // BLACK_HOLE, and any other target gets CACHE, REDUNDANT, SETSRC or BROADCAST. For
                // "UGS", a MacTarget yields UP, GATEWAY, STATIC and any other target UP, GATEWAY,
                // SETSRC.
                case 'C':
                                       
                    if (t is global::Common.Target.MacTarget)
                    {
                        flag = eRoutingTableFlag.CLONING;
                    }
                    else
                    {
                        flag = eRoutingTableFlag.CACHE;
                    }
                    break;
                case '!':
                    flag = eRoutingTableFlag.REJECT;
                    break;
                case 'm':
                    if (t is global::Common.Target.MacTarget)
                    {
                        flag = eRoutingTableFlag.MULTICAST;
                    }
                    else
                    {
                        flag = eRoutingTableFlag.REDUNDANT;
                    }
                    break;
                case 'S':
                    if (t is global::Common.Target.MacTarget)
                    {
                        flag = eRoutingTableFlag.STATIC;
                    }
                    else
                    {
                        flag = eRoutingTableFlag.SETSRC;
                    }
                    break;
                case 'B':
                    if (t is global::Common.Target.MacTarget)
                    {
                        flag = eRoutingTableFlag.BLACK_HOLE;
                    }
                    else
                    {
                        flag = eRoutingTableFlag.BROADCAST;
                    }
                    break;
                // Lowercase b always means BROADCAST, so B and b differ on a MacTarget but both
                // give BROADCAST elsewhere.
                case 'b':
                    flag = eRoutingTableFlag.BROADCAST;
                    break;
                case 'c':
                    flag = eRoutingTableFlag.PROTOCOL_CLONING;
                    break;
                case 'I':
                    flag = eRoutingTableFlag.INTERFACE_SCOPE;
                    break;
                case 'L':
                    flag = eRoutingTableFlag.LINK_LAYER;
                    break;
                case 'W':
                    flag = eRoutingTableFlag.WAS_CLONED;
                    break;
                // The digits 1 to 3 map to the three protocol flags by value.
                case '1':
                    flag = eRoutingTableFlag.PROTOCOL_1;
                    break;
                case '2':
                    flag = eRoutingTableFlag.PROTOCOL_2;
                    break;
                case '3':
                    flag = eRoutingTableFlag.PROTOCOL_3;
                    break;
                case 'X':
                    flag = eRoutingTableFlag.XRESOLVE;
                    break;
                default:
                    break;                
            }

            return flag;
        }
        
    }
}
