/*
 * Decides whether one collected package-check item satisfies a state by comparing up to fourteen
 * optional entities against the item's matching properties. Each entity is held in a private field
 * behind a plain property. Compare checks them in a fixed order: the instance and path as strings,
 * the three differs flags as booleans, then the nine user, group and other permission entries as
 * strings, all through static helpers on oval_testType. A null entity adds no constraint, the
 * first result that is not TRUE is returned at once, and any exception during comparison becomes a
 * logged ERROR result.
 */
using System;
using System.Diagnostics;
using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;

namespace Oval5
{
	/// <summary>
    /// This is a OVAL5 extended state for a Solaris system.  It is not a part of the
	/// OVAL standard, but rather, a vendor extension.
	/// </summary>
    public class packagecheck_state : oval_stateType
    {
        /// <summary>
        /// String entities. When one is set, StringValueCompare matches it against the item's Value
        /// using the entity's text and _operation.
        /// </summary>
        private EntityStateStringType m_pkginst;
        private EntityStateStringType m_filepath;
        /// <summary>
        /// Boolean entities. Compare passes the item's BoolValue and the state's Value to
        /// BooleanValueCompare with the entity's _operation.
        /// </summary>
        private EntityStateBoolType m_checksum_differs;
        private EntityStateBoolType m_size_differs;
        private EntityStateBoolType m_mtime_differs;
        /// <summary>
        /// Permission entities for user, group and other read, write and execute. Despite their own
        /// type, Compare treats them like strings, reading text and _operation from the state and
        /// Value from the item.
        /// </summary>
        private EntityStatePermissionCompareType m_uread;
        private EntityStatePermissionCompareType m_uwrite;
        private EntityStatePermissionCompareType m_uexec;
        private EntityStatePermissionCompareType m_gread;
        private EntityStatePermissionCompareType m_gwrite;
        private EntityStatePermissionCompareType m_gexec;
        private EntityStatePermissionCompareType m_oread;
        private EntityStatePermissionCompareType m_owrite;
        private EntityStatePermissionCompareType m_oexec;

        /// <summary>
        /// Each property below returns or replaces its field directly, and assigning null removes
        /// that entity from the comparison.
        /// </summary>
        public EntityStateStringType pkginst
        {
            get { return m_pkginst; }
            set { m_pkginst = value; }
        }
        public EntityStateStringType filepath
        {
            get { return m_filepath; }
            set { m_filepath = value; }
        }
        public EntityStateBoolType checksum_differs
        {
            get { return m_checksum_differs; }
            set { m_checksum_differs = value; }
        }
        public EntityStateBoolType size_differs
        {
            get { return m_size_differs; }
            set { m_size_differs = value; }
        }
        public EntityStateBoolType mtime_differs
        {
            get { return m_mtime_differs; }
            set { m_mtime_differs = value; }
        }
        public EntityStatePermissionCompareType uread
        {
            get { return m_uread; }
            set { m_uread = value; }
        }
        public EntityStatePermissionCompareType uwrite
        {
            get { return m_uwrite; }
            set { m_uwrite = value; }
        }
        public EntityStatePermissionCompareType uexec
        {
            get { return m_uexec; }
            set { m_uexec = value; }
        }
        public EntityStatePermissionCompareType gread
        {
            get { return m_gread; }
            set { m_gread = value; }
        }
        public EntityStatePermissionCompareType gwrite
        {
            get { return m_gwrite; }
            set { m_gwrite = value; }
        }
        public EntityStatePermissionCompareType gexec
        {
            get { return m_gexec; }
            set { m_gexec = value; }
        }
        public EntityStatePermissionCompareType oread
        {
            get { return m_oread; }
            set { m_oread = value; }
        }
        public EntityStatePermissionCompareType owrite
        {
            get { return m_owrite; }
            set { m_owrite = value; }
        }
        public EntityStatePermissionCompareType oexec
        {
            get { return m_oexec; }
            set { m_oexec = value; }
        }
        /// <summary>
        /// Returns TRUE only when every non-null entity compares TRUE. For example, with only
        /// pkginst and uread set, a matching pkginst followed by a uread result of FALSE returns
        /// FALSE, and a state with no entities set returns TRUE. The target t is used only for its
        /// IP in the error log.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
        {
            // Starting at TRUE is what makes an all-null state succeed, since no branch below then
            // overwrites rc.
            OvalEnum.ResultEnumeration rc = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // This is an exact type check, so a subclass of packagecheck_item also yields ERROR. A
            // null item throws on GetType before the try block, so that exception reaches the
            // caller instead of becoming ERROR.
            if (item.GetType() != typeof(packagecheck_item)) return (OvalEnum.ResultEnumeration.ERROR_RESULT);

            try
            {
                // The cast cannot fail after the check above. Failures inside the try come from
                // the comparisons, such as a null item property when the state sets the matching
                // entity.
                packagecheck_item myItem = (packagecheck_item)item;

                // pkginst

                if (this.pkginst != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.pkginst.Value,
                        this.pkginst.text, this.pkginst._operation);
                    // Stopping at the first non-TRUE result leaves later entities unevaluated, so
                    // the value returned is that first FALSE, ERROR or other result rather than
                    // any combination.
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // filepath

                if (this.filepath != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.filepath.Value,
                        this.filepath.text, this.filepath._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // checksum_differs

                if (this.checksum_differs != null)
                {
                    // Booleans use a different helper and read BoolValue rather than Value on the
                    // item side.
                    rc = oval_testType.BooleanValueCompare(myItem.checksum_differs.BoolValue,
                        this.checksum_differs.Value, this.checksum_differs._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // size_differs

                if (this.size_differs != null)
                {
                    rc = oval_testType.BooleanValueCompare(myItem.size_differs.BoolValue,
                        this.size_differs.Value, this.size_differs._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // mtime_differs

                if (this.mtime_differs != null)
                {
                    rc = oval_testType.BooleanValueCompare(myItem.mtime_differs.BoolValue,
                        this.mtime_differs.Value, this.mtime_differs._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // uread

                if (this.uread != null)
                {
                    // The nine permission checks from here on all follow the same string pattern,
                    // and their order only decides which non-TRUE result is reported first.
                    rc = oval_testType.StringValueCompare(myItem.uread.Value,
                        this.uread.text, this.uread._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // uwrite

                if (this.uwrite != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.uwrite.Value,
                        this.uwrite.text, this.uwrite._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // uexec

                if (this.uexec != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.uexec.Value,
                        this.uexec.text, this.uexec._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // gread

                if (this.gread != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.gread.Value,
                        this.gread.text, this.gread._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // gwrite

                if (this.gwrite != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.gwrite.Value,
                        this.gwrite.text, this.gwrite._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // gexec

                if (this.gexec != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.gexec.Value,
                        this.gexec.text, this.gexec._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // oread

                if (this.oread != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.oread.Value,
                        this.oread.text, this.oread._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // owrite

                if (this.owrite != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.owrite.Value,
                        this.owrite.text, this.owrite._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }

                // oexec

                if (this.oexec != null)
                {
                    rc = oval_testType.StringValueCompare(myItem.oexec.Value,
                        this.oexec.text, this.oexec._operation);
                    if (rc != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return rc;
                }
            }
            catch (Exception ex)
            {
                // Any exception overrides whatever rc held, so a partly successful comparison
                // still reports ERROR.
                rc = OvalEnum.ResultEnumeration.ERROR_RESULT;
                // The log line carries the target's IP, the state id and the full exception text,
                // because the result alone does not say which entity failed.
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "packagecheck_state({0}): Error Compare: StateID:{1}, Exception:{2}",
                    t.IP, this.id, ex.ToString());
            }
            // Reached only when every set entity was TRUE, leaving TRUE, or after an exception,
            // leaving ERROR.
            return rc;
        }
    }
}
