/*
 * Holds the expected values for an iflisteners check and tests a collected iflisteners_item
 * against them. Compare walks the state entities in a fixed order: interface name, protocol,
 * hardware address, program name, PID, then user ID. It skips any entity that is null and returns
 * the first result other than TRUE_RESULT, so a state with no entities matches every item. PID is
 * compared as an integer and the rest as strings, each under its entity's operation.
 */
using System;
using global::Common.Target;
using pelsaTro.Common;
using Oval5.Items;
using System.Diagnostics;

namespace Oval5
{
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable = false)]
        public class iflisteners_state : oval_stateType
        {

            private EntityStateStringType interface_nameField;

            private EntityStateStringType hw_addressField;

            private EntityStateProtocolType protocolField;

            private EntityStateStringType program_nameField;

            private EntityStateIntType pidField;

            private EntityStateStringType user_idField;

            public EntityStateStringType interface_name
            {
                get
                {
                    return this.interface_nameField;
                }
                set
                {
                    this.interface_nameField = value;
                }
            }

            public EntityStateProtocolType protocol
            {
                get
                {
                    return this.protocolField;
                }
                set
                {
                    this.protocolField = value;
                }
            }

            public EntityStateStringType hw_address
            {
                get
                {
                    return this.hw_addressField;
                }
                set
                {
                    this.hw_addressField = value;
                }
            }

            public EntityStateStringType program_name
            {
                get
                {
                    return this.program_nameField;
                }
                set
                {
                    this.program_nameField = value;
                }
            }

            public EntityStateIntType pid
            {
                get
                {
                    return this.pidField;
                }
                set
                {
                    this.pidField = value;
                }
            }

            public EntityStateStringType user_id
            {
                get
                {
                    return this.user_idField;
                }
                set
                {
                    this.user_idField = value;
                }
            }

            /// <summary>
            /// Returns ERROR_RESULT at once for an item whose runtime type is not exactly
            /// iflisteners_item, so a subclass is rejected too. Inside the try, if a state entity
            /// is set while the item's matching field is null, the dereference throws; the
            /// exception is logged and becomes ERROR_RESULT.
            /// </summary>
            public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
            {
                // Starts as TRUE_RESULT so that a state with no entities set matches.
                OvalEnum.ResultEnumeration rslt = OvalEnum.ResultEnumeration.TRUE_RESULT;

                if(item.GetType()!=typeof(iflisteners_item))
                    return OvalEnum.ResultEnumeration.ERROR_RESULT;

                try
                {
                    iflisteners_item i = (iflisteners_item)item;

                    if (this.interface_name != null)
                    {
                        rslt = oval_testType.StringValueCompare(i.interface_name.Value, this.interface_name.text, this.interface_name._operation);
                        if (rslt != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            return rslt;
                    }
                    if (this.protocol != null)
                    {
                        rslt = oval_testType.StringValueCompare(i.protocol.Value, this.protocol.text, this.protocol._operation);
                        if (rslt != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            return rslt;
                    }
                    if (this.hw_address != null)
                    {
                        rslt = oval_testType.StringValueCompare(i.hw_address.Value, this.hw_address.text, this.hw_address._operation);
                        if (rslt != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            return rslt;
                    }
                    if (this.program_name != null)
                    {
                        rslt = oval_testType.StringValueCompare(i.program_name.Value, this.program_name.text, this.program_name._operation);
                        if (rslt != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            return rslt;
                    }
                    if (this.pid != null)
                    {
                        // PID is the only entity compared numerically rather than as text.
                        rslt = oval_testType.IntValueCompare(i.pid.IntValue, this.pid.IntValue, this.pid._operation);
                        if (rslt != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            return rslt;
                    }
                    if (this.user_id != null)
                    {
                        rslt = oval_testType.StringValueCompare(i.user_id.Value, this.user_id.text, this.user_id._operation);
                        if (rslt != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            return rslt;
                    }
                }
                catch (Exception e)
                {
                    rslt = OvalEnum.ResultEnumeration.ERROR_RESULT;
                    Log.Logger.TraceEvent(TraceEventType.Error, 0, "iflisteners_state({0}): Error Compare: StateID:{1} , Exception:{2}",t.IP,this.id,e.ToString());
                }

                return rslt;
            }
        }
}
