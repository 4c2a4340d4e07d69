/*
 * Compares a collected line_item against expected show_subcommand and config_line values, testing
 * each set entity with its own operation and returning the first non-TRUE result; line_test adds
 * nothing to oval_testType.
 */
using System;
using Oval5.Items;

using global::Common;
using global::Common.Target;
using OvalEnum = Oval5.OvalEnum;


namespace Oval5.specifics.ios {
    public class line_state : oval_stateType {
        private EntityStateStringType m_show_subcommand;
        private EntityStateStringType m_config_line;

        public EntityStateStringType show_subcommand {
            get { return this.m_show_subcommand; }
            set { this.m_show_subcommand = value; }
        }
        public EntityStateStringType config_line {
            get { return this.m_config_line; }
            set { this.m_config_line = value; }
        }

        /// <summary>
        /// Returns TRUE when both state entities are null; any exception, such as a null entity on
        /// the item, is logged with the target IP and state ID and becomes ERROR_RESULT.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item) {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            // Exact type check: any other item type, including a subclass, yields ERROR_RESULT
            // without logging.
            if (item.GetType() != typeof(line_item)) {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            try {
                line_item inItem = (line_item)item;
                if (this.show_subcommand != null) {
                    result = oval_testType.StringValueCompare(inItem.show_subcommand.Value, this.show_subcommand.text, this.show_subcommand._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                // Reached only when show_subcommand is unset or has matched, so a config_line
                // mismatch is reported only after the command has matched.
                if (this.config_line != null) {
                    result = oval_testType.StringValueCompare(inItem.config_line.Value, this.config_line.text, this.config_line._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (System.Exception ex) {
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, string.Format("ios_line_state({0}): Error Compare: StateID:{1}, Exception:{2}", t.IP, id, ex.ToString()));
            }
            return result;
        }
    }

    [Serializable]
    [System.Xml.Serialization.XmlType()]
    public class line_test : oval_testType {
    }
}
