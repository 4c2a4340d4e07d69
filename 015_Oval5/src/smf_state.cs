/*
 * Holds the expected values of an SMF state and checks a collected smf_item against them. Each
 * property is an optional entity carrying a text value and an operation. Compare checks only the
 * entities that are set, in a fixed order, through oval_testType.StringValueCompare. The state
 * matches only when every set entity compares TRUE.
 */
using System;
using System.Xml.Serialization;

using pelsaTro.Common;
using global::Common;
using global::Common.Target;



namespace Oval5
{
    public class smf_state : oval_stateType
    {
        #region Properties

        /// <summary>
        /// Backing fields start null, and a null entity means the matching item field is not
        /// checked at all.
        /// </summary>
        private EntityStateStringType m_fmri;
        private EntityStateStringType m_service_name;
        private EntityStateSmfServiceStateType m_service_state;
        private EntityStateSmfProtocolType m_protocol;
        private EntityStateStringType m_server_executable;
        private EntityStateStringType m_server_arguments;
        private EntityStateStringType m_exec_as_user;

        public EntityStateStringType fmri
        {
            get { return this.m_fmri; }
            set { this.m_fmri = value; }
        }

        public EntityStateStringType service_name
        {
            get { return this.m_service_name; }
            set { this.m_service_name = value; }
        }

        public EntityStateSmfServiceStateType service_state
        {
            get { return this.m_service_state; }
            set { this.m_service_state = value; }
        }

        public EntityStateSmfProtocolType protocol
        {
            get { return m_protocol; }
            set { m_protocol = value; }
        }

        public EntityStateStringType server_executable
        {
            get { return m_server_executable; }
            set { m_server_executable = value; }
        }

        /// <summary>
        /// The XML element name comes from this attribute rather than from the property name, so
        /// serialized content must use it exactly as spelled here.
        /// </summary>
        [XmlElement("server_arguements")]
        public EntityStateStringType server_arguments
        {
            get { return m_server_arguments; }
            set { m_server_arguments = value; }
        }

        public EntityStateStringType exec_as_user
        {
            get { return m_exec_as_user; }
            set { m_exec_as_user = value; }
        }

        #endregion

        #region Compare to Item Logic

        /// <summary>
        /// Returns TRUE when no entity is set or all set entities match, the first non-TRUE
        /// comparison result otherwise, and ERROR_RESULT for a wrong item type or any exception.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration ors = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // The exact-type test rejects subclasses of smf_item as well as unrelated item types.
            if (item.GetType() != typeof(smf_item))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            try
            {
                smf_item mItem = (smf_item)item;
                // Comparisons run in the order fmri, name, state, protocol, executable, arguments,
                // user; returning at the first non-TRUE result means later entities are never
                // evaluated.
                if (this.fmri != null)
                {
                    ors = oval_testType.StringValueCompare(mItem.fmri.Value, this.fmri.text,
                                                             this.fmri._operation);
                    if (ors != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return ors;
                }
                //-----------------------------------------------------------------------------//
                if (this.service_name != null)
                {
                    ors = oval_testType.StringValueCompare(mItem.service_name.Value, this.service_name.text,
                                                              this.service_name._operation);
                    if (ors != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return ors;
                }
                //-----------------------------------------------------------------------------//
                if (this.service_state != null)
                {
                    ors = oval_testType.StringValueCompare(mItem.service_state.Value, this.service_state.text,
                                                          this.service_state._operation);
                    if (ors != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return ors;
                }
                //-----------------------------------------------------------------------------//
                if (this.protocol != null)
                {
                    // If the item lacks a field that the state sets, reading its Value throws and
                    // the catch below turns that into ERROR_RESULT; smf_object leaves protocol,
                    // user, executable and arguments unset when svcprop yields none.
                    ors = oval_testType.StringValueCompare(mItem.protocol.Value, this.protocol.text,
                                                                    this.protocol._operation);
                    if (ors != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return ors;
                }
                //-----------------------------------------------------------------------------//
                if (this.server_executable != null)
                {
                    ors = oval_testType.StringValueCompare(mItem.server_executable.Value, this.server_executable.text,
                                                             this.server_executable._operation);
                    if (ors != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return ors;
                }
                //-----------------------------------------------------------------------------//
                if (this.server_arguments != null)
                {
                    ors = oval_testType.StringValueCompare(mItem.server_arguments.Value, this.server_arguments.text,
                                              this.server_arguments._operation);
                    if (ors != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return ors;
                }
                //-----------------------------------------------------------------------------//
                if (this.exec_as_user != null)
                {
                    ors = oval_testType.StringValueCompare(mItem.exec_as_user.Value, this.exec_as_user.text,
                                                            this.exec_as_user._operation);
                    if (ors != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return ors;
                }
            }
            catch (Exception e)
            {
                // The exception is logged with the target address and state id, and the error
                // result replaces whatever earlier comparisons returned.
                ors = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "smf_state({0}): Error Compare: StateID:{1}, Exception:{2}",
                    t.IP, this.id, e.ToString());
            }
            return ors;
        }
        #endregion
    }
}
