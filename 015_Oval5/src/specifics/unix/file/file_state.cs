/*
 * Holds the expected values of a Unix file state and checks a collected file_item against them.
 * Each property is an optional entity, and an entity left null is simply not checked. Compare
 * visits the set entities in a fixed order (times, strings, some permission bits, owner ids, size,
 * then the remaining bits) and returns the first result that is not TRUE, so a state with nothing
 * set matches any file_item. The class is XML-serializable in the unix definitions namespace.
 */
using System;
using System.Diagnostics;
using Oval5.Common;


namespace Oval5.specifics.unix.file
{
    [Serializable]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class file_state : oval_stateType
    {
        /// <summary>
        /// Backing fields, one per property below.
        /// </summary>
        private EntityStateIntType a_timeField;
        private EntityStateIntType c_timeField;
        private EntityStateStringType filenameField;
        private EntityStateStringType filepathField;
        private EntityStateBoolType gexecField;
        private EntityStateBoolType greadField;
        private EntityStateIntType group_idField;
        private EntityStateBoolType gwriteField;
        private EntityStateBoolType has_extended_aclField;
        private EntityStateIntType m_timeField;
        private EntityStateBoolType oexecField;
        private EntityStateBoolType oreadField;
        private EntityStateBoolType owriteField;
        private EntityStateStringType pathField;
        private EntityStateBoolType sgidField;
        private EntityStateIntType sizeField;
        private EntityStateBoolType stickyField;
        private EntityStateBoolType suidField;
        private EntityStateStringType typeField;
        private EntityStateBoolType uexecField;
        private EntityStateBoolType ureadField;
        private EntityStateIntType user_idField;
        private EntityStateBoolType uwriteField;

        /// <summary>
        /// Compared as a string against the item's full filepath, using the state's operation.
        /// </summary>
        public EntityStateStringType filepath
        {
            get { return filepathField; }
            set { filepathField = value; }
        }

        /// <summary>
        /// Compared as a string against the directory part stored in the item's path.
        /// </summary>
        public EntityStateStringType path
        {
            get { return pathField; }
            set { pathField = value; }
        }

        public EntityStateStringType filename
        {
            get { return filenameField; }
            set { filenameField = value; }
        }

        /// <summary>
        /// Compared as a string against the type text that file_object derives from the mode, such
        /// as "regular" or "directory".
        /// </summary>
        public EntityStateStringType type
        {
            get { return typeField; }
            set { typeField = value; }
        }

        /// <summary>
        /// Compared as text or as an integer depending on its datatype, as set out in Compare.
        /// </summary>
        public EntityStateIntType group_id
        {
            get { return group_idField; }
            set { group_idField = value; }
        }

        public EntityStateIntType user_id
        {
            get { return user_idField; }
            set { user_idField = value; }
        }

        /// <summary>
        /// The time entities a_time, c_time and m_time are compared as integers against the item's
        /// values taken from the stat output.
        /// </summary>
        public EntityStateIntType a_time
        {
            get { return a_timeField; }
            set { a_timeField = value; }
        }

        public EntityStateIntType c_time
        {
            get { return c_timeField; }
            set { c_timeField = value; }
        }

        public EntityStateIntType m_time
        {
            get { return m_timeField; }
            set { m_timeField = value; }
        }

        /// <summary>
        /// Compared as an integer against the item's size field from the stat output.
        /// </summary>
        public EntityStateIntType size
        {
            get { return sizeField; }
            set { sizeField = value; }
        }

        /// <summary>
        /// The mode-bit entities from suid to oexec are compared as booleans against the item's
        /// flags decoded from the mode.
        /// </summary>
        public EntityStateBoolType suid
        {
            get { return suidField; }
            set { suidField = value; }
        }

        public EntityStateBoolType sgid
        {
            get { return sgidField; }
            set { sgidField = value; }
        }

        public EntityStateBoolType sticky
        {
            get { return stickyField; }
            set { stickyField = value; }
        }

        public EntityStateBoolType uread
        {
            get { return ureadField; }
            set { ureadField = value; }
        }

        public EntityStateBoolType uwrite
        {
            get { return uwriteField; }
            set { uwriteField = value; }
        }

        public EntityStateBoolType uexec
        {
            get { return uexecField; }
            set { uexecField = value; }
        }

        public EntityStateBoolType gread
        {
            get { return greadField; }
            set { greadField = value; }
        }

        public EntityStateBoolType gwrite
        {
            get { return gwriteField; }
            set { gwriteField = value; }
        }

        public EntityStateBoolType gexec
        {
            get { return gexecField; }
            set { gexecField = value; }
        }

        public EntityStateBoolType oread
        {
            get { return oreadField; }
            set { oreadField = value; }
        }

        public EntityStateBoolType owrite
        {
            get { return owriteField; }
            set { owriteField = value; }
        }

        public EntityStateBoolType oexec
        {
            get { return oexecField; }
            set { oexecField = value; }
        }

        /// <summary>
        /// Checked like the mode-bit entities, against the item's has_extended_acl entity.
        /// </summary>
        public EntityStateBoolType has_extended_acl
        {
            get { return has_extended_aclField; }
            set { has_extended_aclField = value; }
        }

        /// <summary>
        /// Compare the collected item's values to this state's values
        /// </summary>
        /// <param name="t"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
        {
            // Starts at TRUE, so a state with no entities set matches.
            OvalEnum.ResultEnumeration state_result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // An exact type test: anything other than file_item itself, including a subclass,
            // gives ERROR without logging.
            if (item.GetType() != typeof(file_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            // Any exception here, such as a state entity whose counterpart on the item is null,
            // turns into ERROR_RESULT and is logged with the target IP and the state id.
            try  // Error handling
            {
                file_item i = (file_item)item;

                // time checks
                if (this.a_time != null) 
                {
                    state_result = oval_testType.IntValueCompare(i.a_time.IntValue, this.a_time.IntValue, this.a_time._operation) ;
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.c_time != null)
                {
                    state_result = oval_testType.IntValueCompare(i.c_time.IntValue, this.c_time.IntValue, this.c_time._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.m_time != null)
                {
                    state_result = oval_testType.IntValueCompare(i.m_time.IntValue, this.m_time.IntValue, this.m_time._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }

                // String checks
                if (this.filename != null)
                {
                    // String entities compare the item's Value with the state's text.
                    state_result = oval_testType.StringValueCompare(i.filename.Value, this.filename.text, this.filename._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.filepath != null)
                {
                    state_result = oval_testType.StringValueCompare(i.filepath.Value, this.filepath.text, this.filepath._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.path != null)
                {
                    state_result = oval_testType.StringValueCompare(i.path.Value, this.path.text, this.path._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.type != null)
                {
                    state_result = oval_testType.StringValueCompare(i.type.Value, this.type.text, this.type._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }

                // Boolean checks
                if (this.gexec != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.gexec.BoolValue, this.gexec.Value, this.gexec._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.oexec != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.oexec.BoolValue, this.oexec.Value, this.oexec._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.uexec != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.uexec.BoolValue, this.uexec.Value, this.uexec._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.gread != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.gread.BoolValue, this.gread.Value, this.gread._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.oread != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.oread.BoolValue, this.oread.Value, this.oread._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.uread != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.uread.BoolValue, this.uread.Value, this.uread._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }

                // Int_or_String checks
                if (this.group_id != null)
                {
                    // A STRING datatype compares the item's id as decimal text against the state
                    // text, for example gid 0 as "0". Any other datatype compares integers.
                    if (this.group_id._datatype == OvalEnum.Datatype.STRING_TYPE)
                        state_result = oval_testType.StringValueCompare(i.group_id.IntValue.ToString(), this.group_id.text, this.group_id._operation);
                    else
                        state_result = oval_testType.IntValueCompare(i.group_id.IntValue, this.group_id.IntValue, this.group_id._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }

                if (this.user_id != null)
                {
                    // Same rule as group_id, applied to the owner's user id.
                    if (this.user_id._datatype == OvalEnum.Datatype.STRING_TYPE)
                        state_result = oval_testType.StringValueCompare(i.user_id.IntValue.ToString(), this.user_id.text, this.user_id._operation);
                    else
                        state_result = oval_testType.IntValueCompare(i.user_id.IntValue, this.user_id.IntValue, this.user_id._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }

                // int
                if (this.size != null)
                {
                    // Size is compared as an integer, with the item value first and the state's
                    // operation applied.
                    state_result = oval_testType.IntValueCompare(i.size.IntValue, this.size.IntValue, this.size._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }

                // Boolean checks
                if (this.sgid != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.sgid.BoolValue, this.sgid.Value, this.sgid._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.suid != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.suid.BoolValue, this.suid.Value, this.suid._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.gwrite != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.gwrite.BoolValue, this.gwrite.Value, this.gwrite._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.owrite != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.owrite.BoolValue, this.owrite.Value, this.owrite._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.uwrite != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.uwrite.BoolValue, this.uwrite.Value, this.uwrite._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.has_extended_acl != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.has_extended_acl.BoolValue, this.has_extended_acl.Value, this.has_extended_acl._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                if (this.sticky != null)
                {
                    state_result = oval_testType.BooleanValueCompare(i.sticky.BoolValue, this.sticky.Value, this.sticky._operation);
                    if (state_result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return state_result;
                }
                
            }
            catch (Exception e)
            {
                // Overrides whatever partial result was reached before the exception.
                state_result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
                    "file_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id, e.ToString());
            }

            // TRUE here only when every set entity matched, or when an error turned the result
            // into ERROR_RESULT.
            return state_result;
        }
    } // End of file_state class
} // End of Oval5.specifics.unix.file namespace
